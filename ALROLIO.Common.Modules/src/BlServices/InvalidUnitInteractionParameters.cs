/*
 * Business-layer exception whose message is the localized invalid-parameters template with the
 * given details inserted by string.Format.
 */
using ALROLIO.Common.Exceptions;
using ALROLIO.Localization.LocalizationFiles.Validation;

namespace ALROLIO.Common.Modules.BlServices
{
    public class InvalidUnitInteractionParameters : BlException
    {
        public InvalidUnitInteractionParameters(string details)
            : base(string.Format(ValidationStrings.InvalidUnitInteractionParameters_Message, details))
        {

        }
    }
}
