using ALROLIO.HW.Data;
using ALROLIO.Localization.LocalizationFiles.UI;

namespace ALROLIO.UI.Functionality.Locks.EditProxies
{
    /// <summary>
    /// The "use predefined adapters" entry of the adapter list. It passes no concrete adapter to
    /// the base class.
    /// </summary>
    public class PredefinedNetworkAdapterProxy : NetworkAdapterProxy
    {

        #region ctor

        public PredefinedNetworkAdapterProxy()
            : base(null, true)
        {
        }

        #endregion ctor

        /// <summary>
        /// Заголовок параметра
        /// </summary>
        public override string Caption
        {
            get { return LocksViewStrings.StartLockPrgDlg_UsePredefinedAdaptersItemText; }
        }

        /// <summary>
        /// Сравнить серийный номер адаптера с эталонным
        /// </summary>
        /// <param name="number">Эталонный серийный номер</param>
        /// <returns>Результат сравнения серийного номера</returns>
        public override bool CompareSerialNumber(byte[] number)
        {
            // Never matches any serial number, so this entry is never chosen by serial comparison.
            return false;
        }
    }
}
