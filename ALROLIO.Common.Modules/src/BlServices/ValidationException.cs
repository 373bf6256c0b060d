/*
 * Business-layer exception carrying a caller-supplied message unchanged.
 */
using ALROLIO.Common.Exceptions;

namespace ALROLIO.Common.Modules.BlServices
{
    public class ValidationException : BlException
    {
        public ValidationException(string message)
            : base(message)
        {

        }
    }
}
