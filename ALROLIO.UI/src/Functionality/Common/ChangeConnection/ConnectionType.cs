/*
 * Connection choices, server or local and new or existing, each on its own bit; None is zero.
 */
using System;

namespace ALROLIO.UI.Functionality.Common.ChangeConnection
{
    [Flags]
    public enum ConnectionType
    {
        None = 0,

        SqlServerNew = 1,
        SqlServerExist = 2,

        LocalNew = 4,
        LocalExist = 8,
    }
}
