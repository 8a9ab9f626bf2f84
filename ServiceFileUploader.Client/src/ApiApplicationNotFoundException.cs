/*
 * An ApiException subtype that carries only a message, passed to the base constructor.
 */
namespace ServiceFileUploader.Client
{
    public class ApiApplicationNotFoundException : ApiException
    {
        public ApiApplicationNotFoundException(string message) : base(message)
        {
        }
    }
}
