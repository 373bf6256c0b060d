namespace ALROLIO.Common.Modules.Common
{
    /// <summary>
    /// Modes are only numbered; the same mode must be used for export and import.
    /// </summary>
    public enum UserExportImportMode{
        Mode1, Mode2, Mode3, Mode4, Mode5,
    }
}
