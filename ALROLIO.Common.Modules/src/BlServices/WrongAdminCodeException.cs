/*
 * Business-layer exception for a wrong admin code, naming the unit and serial number through a
 * localized template; the overload with inner keeps the original exception as its cause.
 */
using ALROLIO.Common.Exceptions;
using ALROLIO.Localization.LocalizationFiles.Validation;
using System;

namespace ALROLIO.Common.Modules.BlServices
{
    public class WrongAdminCodeException : BlException
    {
        public WrongAdminCodeException(string name, string sn) : base(string.Format(ValidationStrings.UnitIntercation_WrongAdminCodeMessage, name, sn)) { }

        public WrongAdminCodeException(string name, string sn, Exception inner) : base(string.Format(ValidationStrings.UnitIntercation_WrongAdminCodeMessage, name, sn), inner) { }
    }
}
