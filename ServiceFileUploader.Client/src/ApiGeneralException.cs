/*
 * An ApiException subtype that carries only a message, passed to the base constructor.
 */
namespace ServiceFileUploader.Client
{
    public class ApiGeneralException : ApiException
    {
        public ApiGeneralException(string message) : base(message)
        {
        }
    }
}
