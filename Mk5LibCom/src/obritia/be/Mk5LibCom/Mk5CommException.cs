using System;

namespace obritia.be.Mk5LibCom
{
    /// <summary>
    /// A transfer to or from the controller that did not complete.
    /// </summary>
    public class Mk5CommException : Exception
    {
        public Mk5CommException(string message) : base(message) { }
    }
}
