// Stands in for the licence service that VSD licences are fetched from after a download, and for
// the sign-in service that gives its bearer token: the token is handed out so that the program's
// code runs on, and every licence request is refused.
using System.Net;

namespace ServiceStandIns
{
    public class LicenceServer : StandInHost
    {
        public LicenceServer(string url) : base(url) { }

        protected override (HttpStatusCode, string) Answer(HttpListenerRequest request, string body)
        {
            if (request.Url.AbsolutePath.EndsWith("/token"))
            {
                return (HttpStatusCode.OK, "{\"token_type\":\"Bearer\",\"access_token\":\"stand-in\"}");
            }
            return (HttpStatusCode.Forbidden, "This stand-in issues no licences.");
        }
    }
}
