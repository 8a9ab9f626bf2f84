using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

namespace Telvedor.Tests.MainTools
{
    /// <summary>
    /// Runs a test on a thread of its own in a new network namespace: loopback up, and a network
    /// card (Mono lists no loopback card) named Card with address CardIp in 127.0.0.0/8, one end of a veth pair.
    /// Sockets and processes that the thread makes live in the namespace. Mono's forms and thread
    /// pool keep to the threads that first used them, so tests that use it carry the trait
    /// Network=namespace and run in a test process of their own (.ci/run).
    /// </summary>
    public static class NetworkNamespace
    {
        public const string Card = "card0", CardIp = "127.0.0.5";

        [DllImport("libc", SetLastError = true)]
        private static extern int unshare(int flags);

        /// <summary>Makes something while every modal dialog it opens is answered OK (as the data core's upgrade warning when a database opens).</summary>
        public static T Answered<T>(Func<T> make)
        {
            using (var answer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                answer.Tick += (s, e) =>
                {
                    foreach (var open in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.Modal).ToList())
                        open.DialogResult = System.Windows.Forms.DialogResult.OK;
                };
                answer.Start();
                return make();
            }
        }

        /// <summary>The main form behind its licence check (MainJobsFixture) on the namespace's card, with the other program settings given.</summary>
        public static void WithForm(Action<MainJobs.MainJobsFixture> test, Action<global::Main.ClsSettings> settings = null) => Run(() =>
        {
            using (var f = Answered(() => new MainJobs.MainJobsFixture()))
            {
                f.Prepare(s => { s.CardName = Card; settings?.Invoke(s); });
                test(f);
            }
        });

        /// <summary>
        /// Set (TESTS_NETWORK_NAMESPACE=process) where the whole test process runs in a namespace of its
        /// own (unshare -n): the card is made there once, and the thread pool's sockets (async UDP) see it too.
        /// </summary>
        private static readonly bool InProcessNamespace = Environment.GetEnvironmentVariable("TESTS_NETWORK_NAMESPACE") == "process";

        /// <summary>
        /// There, every test runs on one thread: Mono posts the forms' async continuations to the
        /// thread that first used the forms.
        /// </summary>
        private static readonly System.Collections.Concurrent.BlockingCollection<Action> Tests = new System.Collections.Concurrent.BlockingCollection<Action>();
        private static Thread worker;

        public static void Run(Action action)
        {
            Exception failure = null;
            var done = new ManualResetEventSlim();
            Action test = () =>
            {
                try
                {
                    if (!InProcessNamespace)
                        Assert.Equal(0, unshare(0x40000000)); // CLONE_NEWNET
                    if (!InProcessNamespace || !System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces().Any(n => n.Name == Card))
                    {
                        var ip = Process.Start(new ProcessStartInfo("sh", "-c \"ip link set lo up && ip link add " + Card + " type veth peer name peer0"
                            + " && ip link set " + Card + " addrgenmode none && ip addr add " + CardIp + "/8 dev " + Card + " && ip link set " + Card + " up && ip link set peer0 up"
                            // the card's loopback address may go out on it, so its broadcasts are heard here
                            + " && echo 1 > /proc/sys/net/ipv4/conf/all/route_localnet && echo 1 > /proc/sys/net/ipv4/conf/" + Card + "/route_localnet\"") { UseShellExecute = false });
                        ip.WaitForExit();
                        Assert.Equal(0, ip.ExitCode);
                    }
                    action();
                }
                catch (Exception e) { failure = e; }
                done.Set();
            };
            if (!InProcessNamespace)
                new Thread(() => test()).Start();
            else
            {
                if (worker == null)
                    (worker = new Thread(() => { foreach (Action next in Tests.GetConsumingEnumerable()) next(); }) { IsBackground = true }).Start();
                Tests.Add(test);
            }
            Assert.True(done.Wait(TimeSpan.FromMinutes(2)), "timed out");
            if (failure != null) throw new Exception("in the network namespace: " + failure.Message, failure);
        }
    }
}
