namespace ServiceFileUploader.Client
{
    /// <summary>
    /// Raised when creating a location whose identity is already taken.
    /// </summary>
    public class LocationAlreadyExistsException : ApiException
    {
        public LocationAlreadyExistsException(string message) : base(message)
        {
        }
    }
}
