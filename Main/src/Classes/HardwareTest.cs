/*
 * Drives tests on a networked controller over plain HTTP. Set commands post a "data=..." body to
 * the controller's cgi-bin/mkv.cgi, and get commands download report.xml and pick the info element
 * whose description attribute matches a fixed text. Callers start a run-in or assembly test and
 * then poll with the matching WaitOn method, which rereads the report every 100 ms until that
 * element's data is "yes" or the token is cancelled. Network and parse errors are swallowed:
 * commands fail silently, and getters return an empty string, false or version 0.0.0.0. Each
 * request creates and disposes its own HttpClient.
 */
using telvedor;
using System;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Main.Classes
{
    public static class HardwareTest
    {
        /// <summary>
        /// Milliseconds slept between report polls in the WaitOn methods.
        /// </summary>
        private const int delay = 100;

        #region Set Commands
        /// <summary>
        /// Only Mk5 and Mk5s are handled; any other controller type sends nothing.
        /// </summary>
        public static async Task StartRunInTest(string ip, eControllerType type)
        {
            switch (type)
            {
                case eControllerType.Mk5:
                    await SendCommand(ip, "data=runintest_start");
                    break;

                case eControllerType.Mk5s:
                    // The percent-encoded quotes wrap the flag value, so an Mk5s receives
                    // runintest:"1".
                    await SendCommand(ip, "data=runintest:%221%22");
                    break;
            }
        }

        /// <summary>
        /// Mirrors StartRunInTest: Mk5 gets runintest_stop, Mk5s gets runintest:"0", and other
        /// types send nothing.
        /// </summary>
        public static async Task StopRunInTest(string ip, eControllerType type)
        {
            switch (type)
            {
                case eControllerType.Mk5:
                    await SendCommand(ip, "data=runintest_stop");
                    break;

                case eControllerType.Mk5s:
                    await SendCommand(ip, "data=runintest:%220%22");
                    break;
            }
        }

        public static async Task WaitOnRunInTestDone(string ip, CancellationToken cancellationToken)
        {
            bool status = false;

            // The do-while fetches the report at least once, even with a token that is already
            // cancelled. On cancel the method returns normally, so the caller cannot tell a
            // finished test from a cancelled wait by the result.
            do
            {
                status = await IsRunInTestDone(ip, cancellationToken);

                await Task.Delay(delay);
            }
            while (status == false && !cancellationToken.IsCancellationRequested);
        }

        /// <summary>
        /// Same type rule as StartRunInTest: only Mk5 and Mk5s receive a command.
        /// </summary>
        public static async Task StartAssemblyTest(string ip, eControllerType type)
        {
            switch (type)
            {
                case eControllerType.Mk5:                
                    await SendCommand(ip, "data=assemblytest_start");
                    break;

                case eControllerType.Mk5s:
                    await SendCommand(ip, "data=assemblytest:%221%22");
                    break;
            }
        }

        /// <summary>
        /// Has no type switch; every controller type gets the same command.
        /// </summary>
        public static async Task SkipAssemblyTest(string ip)
        {
            await SendCommand(ip, "data=assembly_skip_test");
        }

        public static async Task WaitOnAssemblyTestDone(string ip, CancellationToken cancellationToken)
        {
            bool status = false;

            do
            {
                status = await IsAssemblyTestDone(ip, cancellationToken);

                await Task.Delay(delay);
            }
            while (status == false && !cancellationToken.IsCancellationRequested);
        }

        public static async Task RebootController(string ip)
        {
            await SendCommand(ip, "data=reset");
        }

        public static async Task SetTestMode(string ip, GraphicTestMode testMode)
        {
            // The enum name is lowercased and wrapped in literal quotes, not the %22 used by the
            // other flags.
            await SendCommand(ip, $"data=set_goldenboard_mode:\"{testMode.ToString().ToLower()}\"");
        }

        public static async Task SetHWCheckerMode(string ip, bool enable)
        {
            // Convert.ToInt32 maps true to 1 and false to 0, so enabling sends
            // hardware_checker_mode_enabled:%221%22.
            await SendCommand(ip, $"data=hardware_checker_mode_enabled:%22{Convert.ToInt32(enable)}%22");
        }

        public static async Task SetCyberSecurityMode(string ip, bool enable)
        {
            await SendCommand(ip, $"data=cyber_security_enabled:%22{Convert.ToInt32(enable)}%22");
        }
        #endregion

        #region Get Commands
        public static async Task<bool> IsRunInTestDone(string ip, CancellationToken cancellationToken)
        {
            try
            {
                // Get controller test report
                var xml = await GetTestReport(ip, cancellationToken);

                // An empty string means the fetch failed, so the test counts as not done.
                if (!string.IsNullOrEmpty(xml))
                {
                    // Parse test report
                    XDocument result = XDocument.Parse(xml);

                    // Find element containing minimum run status
                    XElement el = result?.Descendants("info")
                        .FirstOrDefault(x => x.Attribute("description").Value == "Run-in test minimum run completed");

                    // Only the exact text "yes" counts as done; a missing element yields null,
                    // which compares unequal and gives false.
                    return el?.Attribute("data").Value == "yes" ? true : false;
                }

                return false;
            }
            catch (Exception ex)
            {
                // Any exception, including one from an info element without a description
                // attribute, is reported as not done.
                return false;
            }
        }

        /// <summary>
        /// A default token is never cancelled, so this overload cannot be stopped early.
        /// </summary>
        public static async Task<bool> IsAssemblyTestDone(string ip)
        {
            return await IsAssemblyTestDone(ip, new CancellationToken());
        }

        public static async Task<bool> IsAssemblyTestDone(string ip, CancellationToken cancellationToken)
        {
            try
            {
                // Get controller test report
                var xml = await GetTestReport(ip, cancellationToken);

                if (!string.IsNullOrEmpty(xml))
                {
                    // Parse test report
                    XDocument result = XDocument.Parse(xml);

                    // Find element containing assembly test result
                    XElement el = result?.Descendants("info")
                                                          .FirstOrDefault(x => x.Attribute("description").Value == "Assembly test completed");

                    return el?.Attribute("data").Value == "yes" ? true : false;
                }

                return false;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the controller's raw reply to get_first_connected_slave, or "" when the request
        /// fails.
        /// </summary>
        public static async Task<string> GetConnectedSlave(string ip)
        {
            string slave = "";

            try
            {
                using (var client = new HttpClient())
                {
                    slave = await client.GetStringAsync("http://" + ip + "/cgi-bin/mkv.cgi?data=get_first_connected_slave");
                }
            }
            catch (Exception ex)
            {
            }

            return slave;
        }

        public static async Task<string> GetTestReport(string ip)
        {
            return await GetTestReport(ip, new CancellationToken());
        }

        /// <summary>
        /// GetAsync does not throw on an error status, so an error page body is returned as the
        /// report. XDocument.Parse in the callers may then throw, which their catch blocks turn
        /// into false or 0.0.0.0. Only the GetAsync call observes the token.
        /// </summary>
        public static async Task<string> GetTestReport(string ip, CancellationToken cancellationToken)
        {
            string report = "";

            try
            {
                using (var client = new HttpClient())
                {
                    var res = await client.GetAsync($"http://{ip}/report.xml", cancellationToken);
                    report = await res.Content.ReadAsStringAsync();
                }
            }
            catch (Exception ex)
            {
            }

            return report;
        }

        /// <summary>
        /// Calls GetTestReport without a token, so this lookup cannot be cancelled.
        /// </summary>
        public static async Task<Version> GetSoftwareVersion(string ip)
        {
            try
            {
                // Get controller test report
                var xml = await GetTestReport(ip);

                if (!string.IsNullOrEmpty(xml))
                {
                    // Parse test report
                    XDocument result = XDocument.Parse(xml);

                    // Find element containing software version
                    XElement el = result?.Descendants("info")
                                                          .FirstOrDefault(x => x.Attribute("description").Value == "Software version");

                    if (el != null)
                    {
                        var value = el?.Attribute("data").Value;

                        if (!string.IsNullOrEmpty(value))
                        {
                            var regex = new Regex("\\((\\d+\\.){3}\\d+\\)$");
                            
                            var match = regex.Match(value);
                            if (match.Success)
                            {
                                // A part too large for an int makes Version throw, which is caught
                                // below.
                                return new System.Version(match.Value.Trim(new char[] { '(', ')' }));
                            }
                        }
                    }
                }

                return new System.Version("0.0.0.0");
            }
            catch (Exception ex)
            {
                return new System.Version("0.0.0.0");
            }
        }
        #endregion

        #region Local Commands
        public static async Task ShowTestButtons(string ip, bool show)
        {
            await SendCommand(ip, $"data=showtestbuttons:%22{Convert.ToInt32(show)}%22");
        }
        #endregion

        /// <summary>
        /// Posts the body as StringContent without reading the response, so a command counts as
        /// sent even if the controller rejected it. Every exception, including HttpClient's
        /// timeout, is discarded.
        /// </summary>
        private static async Task SendCommand(string ip, string question)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    await client.PostAsync("http://" + ip + "/cgi-bin/mkv.cgi", new StringContent(question));
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
