/*
 * Installs the custom message-box localizer as the active DevExpress provider for message-box
 * strings, so message boxes shown afterward use the localized captions.
 */
using DevExpress.Utils.Localization;
using DevExpress.Utils.Localization.Internal;
using DevExpress.Xpf.Core;

namespace ALROLIO.DXLocalization
{
    public static class DXLocalizer
    {
        public static void Localize()
        {
            XtraLocalizer<DXMessageBoxStringId>.SetActiveLocalizerProvider(new DefaultActiveLocalizerProvider<DXMessageBoxStringId>(new AlrolioDXMessageBoxLocalizer()));
        }
    }
}
