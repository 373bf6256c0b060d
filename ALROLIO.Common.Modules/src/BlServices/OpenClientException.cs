/*
 * Defines a BlException subtype that callers create from a message, optionally with the inner
 * exception that caused it.
 */
using System;
using ALROLIO.Common.Exceptions;

namespace ALROLIO.Common.Modules.BlServices {
    public class OpenClientException : BlException {
        /// <summary>
        /// Both constructors pass their arguments unchanged to the BlException base and add no
        /// state.
        /// </summary>
        public OpenClientException(string message, Exception innerException) : base(message, innerException) {
        }

        public OpenClientException(string message) : base(message) {
        }
    }
}
