/*
 * Business-layer exception reporting a unit by name and serial number through a localized
 * template. The second constructor also keeps the underlying exception as the inner cause.
 */
using ALROLIO.Common.Exceptions;
using ALROLIO.Localization.LocalizationFiles.Validation;
using System;

namespace ALROLIO.Common.Modules.BlServices
{
    public class UnitNotFoundException : BlException
    {
        public UnitNotFoundException(string name, string sn) : base(string.Format(ValidationStrings.UnitInteraction_UnitNotFoundMessage, name, sn)) { }

        public UnitNotFoundException(string name, string sn, Exception inner) : base(string.Format(ValidationStrings.UnitInteraction_UnitNotFoundMessage, name, sn), inner) { }
    }
}
