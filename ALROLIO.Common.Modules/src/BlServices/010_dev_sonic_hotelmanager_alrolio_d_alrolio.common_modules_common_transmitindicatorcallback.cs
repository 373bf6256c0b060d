namespace ALROLIO.Common.Modules.BlServices
{
    /// <summary>
    /// Callback used to exchange RSSI and LQI data.
    /// </summary>
    public delegate void TransmitIndicatorsCallback(TransmitIndicatorsCallbackArgs args);

    /// <summary>
    /// Reports a percentage with a message, as used for Bluetooth lock programming.
    /// </summary>
    public delegate void PercentageWithMessageCallback(TransmissionStateArg arg);
}
