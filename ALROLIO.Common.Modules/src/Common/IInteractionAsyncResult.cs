/*
 * Combines the hardware transmission and verification async results, adding a hook for when a
 * related unit starts, a cancellation check and a delta-mode setter.
 */
using System;

using ALROLIO.HW;

namespace ALROLIO.Common.Modules.Common
{
    public interface IInteractionAsyncResult : IHardwareTransmissionAsyncResult, IHardwareVerificationAsyncResult
    {
        Action<int> RelatedUnitTransmissionStartedAction { get; set; }
        Func<bool> TransmissionCancelledFunc { get; set; }

        void SetIsDeltaProgrammingMode(bool isDelta);
    }
}
