/*
 * Wraps an application object so an ODHelper, built over a new source holding that application,
 * can write SDO version data into a caller-supplied stream.
 */
using telvedor.Ixnera;
using System.IO;

namespace telvedor.Helpers
{

    public class ApplicationHelper
    {
        private ClsApp _application;

        public ApplicationHelper(ClsApp application)
        {
            _application = application;
        }

        public void SdoVersionsToStream(MemoryStream stream)
        {
            var odHelper = new ODHelper(new aClsMk5Source { App = _application });
            odHelper.SDOVersions(stream);
        }
    }
}
