using System;

namespace Mk5LibCom.Controller_Data
{
    /// <summary>
    /// The controller holds no screen capture to read.
    /// </summary>
    public class ScreenCaptureException : Exception
    {
        public ScreenCaptureException(string message, Exception innerException) : base(message, innerException) { }
    }
}
