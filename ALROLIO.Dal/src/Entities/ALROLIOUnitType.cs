using System.ComponentModel;

namespace ALROLIO.Dal.Entities
{
    /// <summary>
    /// Description attributes give the display text for each type; 0 means not determined.
    /// </summary>
    public enum ALROLIOUnitType
    {
        /// <summary>
        /// не определен
        /// </summary>
        [Description("не определен")]
        UnspecifiedType = 0,

        /// <summary>
        /// Дверной замок STE1 или STE2
        /// </summary>
        [Description("дверной замок")]
        STE = 1,

        [Description("электронное реле")]
        AWE = 2,

        /// <summary>
        /// FpKeyPad (7) is the fingerprint-sensor counterpart of KeyPad.
        /// </summary>
        [Description("клавиатура для STE1,STE2,SAFE")]
        KeyPad = 3,

        [Description("считыватель")]
        ReadUnit = 4,

        [Description("cейф")]
        SafeUnit = 5,

        [Description("FaceUnit")]
        FaceRecognition = 6,

        /// <summary>Клавиатура с сенсором отпечатка пальца</summary>
        [Description("клавиатура с дактилоскавным сенсором")]
        FpKeyPad = 7
    }
}
