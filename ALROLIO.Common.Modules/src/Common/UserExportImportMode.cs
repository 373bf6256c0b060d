namespace ALROLIO.Common.Modules.Common
{
    /// <summary>
    /// Each mode includes the columns of the modes before it (they are compared with &gt;=); the same
    /// mode must be used for export and import.
    /// </summary>
    public enum UserExportImportMode{
        NamesOnly, IncludingTimer, IncludingAccessRights, IncludingCode, IncludingKeyName,
    }
}
