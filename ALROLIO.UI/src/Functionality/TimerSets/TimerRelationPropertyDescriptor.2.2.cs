/*
 * A delegate for void callbacks that receive a TimerRelationPropertyDescriptor.
 */
using ALROLIO.Dal.Entities;

namespace ALROLIO.UI.Functionality.TimerSets
{
    delegate void TimerNotifyDlg(TimerRelationPropertyDescriptor propDescr);
}
