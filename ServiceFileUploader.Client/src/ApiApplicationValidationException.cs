/*
 * An ApiException subtype that carries only a message, passed to the base constructor.
 */
namespace ServiceFileUploader.Client
{
    public class ApiApplicationValidationException : ApiException
    {
        public ApiApplicationValidationException(string message) : base(message)
        {
        }
    }
}
