/*
 * Exception for a field that cannot be found. Its constructors only pass their arguments to
 * Exception, and the protected one, with the Serializable attribute, supports serialization.
 */
using System;

namespace telvedor
{
    [Serializable()]
    public class ClsFieldNotFoundException : Exception
    {
        public ClsFieldNotFoundException() : base() { }
        public ClsFieldNotFoundException(string message) : base(message) { }
        public ClsFieldNotFoundException(string message, Exception innerException) : base(message, innerException) { }

        protected ClsFieldNotFoundException(
         System.Runtime.Serialization.SerializationInfo info,
         System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }
}
