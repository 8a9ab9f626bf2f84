namespace VelvaZo.Com.Network.Servers
{
    using System;

    /// <summary>
    /// A TFTP Exception.
    /// </summary>
    public class TFTPException : Exception
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TFTPException"/> class. 
        /// Create a TFTP (Trivial File Transfer Protocol) Exception.
        /// </summary>
        /// <param name="message">
        /// The message.
        /// </param>
        public TFTPException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TFTPException"/> class.
        /// Create a TFTP (Trivial File Transfer Protocol) Exception.
        /// </summary>
        /// <param name="message">
        /// The message.
        /// </param>
        /// <param name="innerException">
        /// The inner exception.
        /// </param>
        public TFTPException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        #endregion
    }
}
