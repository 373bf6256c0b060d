/*
 * Declares a delegate that takes a TimerRelationPropertyDescriptor and returns nothing; the
 * namespace holds only this declaration.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.UI;
using ALROLIO.Dal.Entities;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.TimerSets.TimerScheduleTemplates;

namespace ALROLIO.UI.Functionality.TimerSets
{
    internal delegate void TimerNotifyDlg(TimerRelationPropertyDescriptor propDescr);

}
