using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Main;
using Main.Classes;
using telvedor;
using telvedor.sql;
using Telvedor.Tests.Storage;
using Xunit;

namespace Telvedor.Tests.Main
{
    /// <summary>
    /// The program's start, as Program.Main makes it: the form loads the cores (005's minimal ones,
    /// copied beside the tests) from a temp LocalApplicationData, opens the databases of the command
    /// line and meets the licence check, which refuses them, says so at start and then closes the form.
    /// </summary>
    [Collection("Storage")]
    public class StartTests
    {
        private class LineCollector : TraceListener
        {
            public readonly List<string> Lines = new List<string>();
            public override void Write(string message) { }
            public override void WriteLine(string message) { lock (Lines) Lines.Add(message); }
        }

        [Fact]
        public void Start_WhileTheProgramListens_HandsTheDatabasesThroughThePipeAndEnds()
        {
            List<string> received = null;
            var listener = new Thread(() => received = DatabasesPipe.Receive()) { IsBackground = true };
            listener.Start();

            Program.Main(new[] { "/pdp", "/data/first.ds5", "/data/second.ds5" });

            Assert.True(listener.Join(5000));
            Assert.Equal(new[] { "/data/first.ds5", "/data/second.ds5" }, received);
            Assert.Empty(Application.OpenForms.OfType<FrmApp>());
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Start_CommandLineDatabasesReachTheFormAndTheLicenceCheckRefusesThemAndClosesIt(bool isPdp)
        {
            string savedData = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            var trace = new LineCollector();
            using (var temp = new TempFolder())
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", temp.Path);
                Trace.Listeners.Add(trace);
                try
                {
                    Directory.CreateDirectory(Paths.DefaultObriTiaPath);
                    string cores = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cores");
                    File.Copy(Path.Combine(cores, "Data_Core.dc5"), Cte.Dc5PathObriTia);
                    File.Copy(Path.Combine(cores, "Text_Core.tc5"), Cte.Tc5PathObriTia);
                    string variant = Path.Combine(temp.Path, isPdp ? "PDP" : "Speci5");
                    Directory.CreateDirectory(variant);
                    File.WriteAllText(Path.Combine(variant, "default.set"),
                        "<PDP_Settings><SettingsVersion>1</SettingsVersion><ContAddr>127.0.0.1</ContAddr></PDP_Settings>");

                    var databases = new[] { temp.File("first.ds5"), temp.File("second.ds5") };
                    foreach (string database in databases)
                    {
                        var ds5 = new ClsDs5((ClsTc5)null, Path.GetFileNameWithoutExtension(database));
                        Assert.True(ds5.SaveToSql(database, 0, Cte.Ds5Format));
                        ds5.Close();
                    }

                    var args = isPdp ? new[] { "/pdp" }.Concat(databases).ToArray() : databases;
                    bool timedOut = false;
                    var messages = new List<string>();
                    DateTime deadline = DateTime.Now.AddMinutes(2);
                    using (FrmApp form = Program.CreateMainForm(args))
                    using (var closer = new System.Windows.Forms.Timer { Interval = 200 })
                    {
                        // The refusals are told in message boxes; they are answered as they come.
                        closer.Tick += (s, e) =>
                        {
                            foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                            {
                                messages.AddRange(open.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(open)));
                                open.Close();
                            }
                            if (DateTime.Now > deadline) { timedOut = true; Application.ExitThread(); }
                        };
                        closer.Start();
                        Application.Run(form);
                        Assert.False(timedOut);
                        Assert.False(form.Visible);
                        Assert.True(form.CoresAreLoaded);
                        Assert.Contains("There is no valid program licence.", messages);
                    }

                    foreach (string database in databases)
                        Assert.Contains(trace.Lines, line => line.EndsWith("Unable to add database " + database + ": License is invalid."));
                }
                finally
                {
                    Trace.Listeners.Remove(trace);
                    Environment.SetEnvironmentVariable("XDG_DATA_HOME", savedData);
                }
            }
        }
    }
}
