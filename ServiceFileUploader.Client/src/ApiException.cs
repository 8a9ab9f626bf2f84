/*
 * Exception type with message-only and message-plus-inner constructors, both passed straight to
 * the base Exception.
 */
using System;

namespace ServiceFileUploader.Client
{
    public class ApiException : Exception
    {
        public ApiException(string message) : base(message) { }
        public ApiException(string message, Exception inner) : base(message, inner) { }
    }
}
