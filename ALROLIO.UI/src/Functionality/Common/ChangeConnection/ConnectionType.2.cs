/*
 * A Flags enum of connection choices: each value is its own bit, and None is zero.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;

namespace ALROLIO.UI.Functionality.Common.ChangeConnection
{
    [Flags]
    public enum ConnectionType
    {
        None = 0,
        SqlServerNew = 1,
        SqlServerExist = 2,
        LocalNew = 4,
        LocalExist = 8
    }
}
