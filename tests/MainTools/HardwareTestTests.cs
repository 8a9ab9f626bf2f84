using System;
using System.IO;
using System.Threading;
using Main.Classes;
using telvedor;
using Telvedor.Tests.Controller;
using Xunit;

namespace Telvedor.Tests.MainTools
{
    /// <summary>The hardware test's verdicts, read from the test report of the controller stand-in.</summary>
    [Collection("Controller")]
    public class HardwareTestTests
    {
        private readonly ControllerFixture controller;

        public HardwareTestTests(ControllerFixture controller)
        {
            this.controller = controller;
        }

        private static bool Wait(Func<CancellationToken, System.Threading.Tasks.Task> wait)
        {
            using (var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(10)))
            {
                wait(timeout.Token).Wait();
                return !timeout.IsCancellationRequested;
            }
        }

        [Fact]
        public void RunInAndAssemblyTests_AreDoneOnlyOnceStartedOrSkipped()
        {
            const string ip = ControllerFixture.ControllerIp;
            HardwareTest.RebootController(ip).Wait();
            HardwareTest.StopRunInTest(ip, eControllerType.Mk5).Wait();
            Assert.False(HardwareTest.IsRunInTestDone(ip, CancellationToken.None).Result);
            Assert.False(HardwareTest.IsAssemblyTestDone(ip).Result);

            HardwareTest.StartRunInTest(ip, eControllerType.Mk5).Wait();        // runintest_start
            Assert.True(Wait(token => HardwareTest.WaitOnRunInTestDone(ip, token)));
            HardwareTest.StopRunInTest(ip, eControllerType.Mk5s).Wait();        // runintest:"0"
            Assert.False(HardwareTest.IsRunInTestDone(ip, CancellationToken.None).Result);

            HardwareTest.StartAssemblyTest(ip, eControllerType.Mk5s).Wait();    // assemblytest:"1"
            Assert.True(Wait(token => HardwareTest.WaitOnAssemblyTestDone(ip, token)));
        }

        [Fact]
        public void SoftwareVersion_IsTheFourPartNumberAtTheEndOfTheReportsVersion()
        {
            const string ip = ControllerFixture.ControllerIp;
            string version = Path.Combine(controller.Flash, "version.dat");
            try
            {
                File.WriteAllLines(version, new[] { "", "", "", "", "Mk5 OS (1.16.12.104)" });
                Assert.Equal(new Version(1, 16, 12, 104), HardwareTest.GetSoftwareVersion(ip).Result);
                File.WriteAllLines(version, new[] { "", "", "", "", "Mk5 OS (1.2.3.4)" });
                Assert.Equal(new Version(1, 2, 3, 4), HardwareTest.GetSoftwareVersion(ip).Result);
                File.WriteAllLines(version, new[] { "", "", "", "", "Mk5 OS 3.1" });
                Assert.Equal(new Version(0, 0, 0, 0), HardwareTest.GetSoftwareVersion(ip).Result);
                Assert.Equal(new Version(0, 0, 0, 0), HardwareTest.GetSoftwareVersion("127.0.0.254").Result); // nobody answers
            }
            finally
            {
                File.Delete(version);
            }
        }
    }
}
