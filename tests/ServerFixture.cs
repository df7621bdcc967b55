/*
 * Starts the program once for every test class in the "server" collection and gives those classes
 * helpers for watching its effects. The constructor launches irunit from Stubs on a pty path in a
 * fresh temp directory, then writes the settings file FormMain reads. It then shows FormMain and
 * installs a handler that logs into Log and processes network requests. Tests observe sends by
 * parsing the unit's log file, wait for effects with WaitFor, and speak the raw network protocol
 * with Ask. Dispose closes the form and kills the unit process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MELVOBEX;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MELVOBEX.Tests
{
    /// <summary>
    /// The program started as it starts itself: FormMain loads the settings file beside the exe
    /// (here the test runner) and starts the server on port 9995; the infrared unit emulator
    /// answers on a pty.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        /// <summary>
        /// Goes four directory levels up from the test output directory, then into stubs/bin.
        /// </summary>
        public static readonly string Stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/bin"));
        /// <summary>
        /// A unique directory per run holds the pty, the unit's log and signal file, and the files
        /// that tests write.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "melvobex-" + Guid.NewGuid().ToString("N"));
        public readonly List<string> Log = new List<string>();
        public readonly ServerController Server = ServerController.GetInstance();
        public readonly FormMain Main;
        public readonly Process Unit;
        public string Port => Path.Combine(Dir, "ir");

        public ServerFixture()
        {
            Directory.CreateDirectory(Dir);
            // The unit gets the pty path, its log file, the file it returns as a received signal,
            // and -d 1500. Stdout is redirected so the next line can wait on it.
            Unit = Process.Start(new ProcessStartInfo(Path.Combine(Stubs, "irunit"), $"-p {Port} -l {Dir}/unit.log -s {Dir}/signal.bin -d 1500") { UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks until the unit prints its first line, so the unit is running before FormMain
            // loads settings that name its pty.
            Unit.StandardOutput.ReadLine();
            // The settings file is written beside the process's first command-line argument, with
            // an .xml extension. It defines the commands the other test classes send and check: TV
            // on on port 3, TV off on port 1, Touch, Play, the Living panel and the Evening macro.
            File.WriteAllText(Path.ChangeExtension(Environment.GetCommandLineArgs()[0], ".xml"), $@"<MELVOBEX><LogLevel>2</LogLevel><ModelSet>
<Infrared><Name>TV on</Name><OutPort>3</OutPort><PortName>{Port}</PortName><Data>{new string('A', 480)}</Data></Infrared>
<Infrared><Name>TV off</Name><OutPort>1</OutPort><PortName>{Port}</PortName><Data>{new string('C', 480)}</Data></Infrared>
<ExtApp><Name>Touch</Name><Path>/bin/sh</Path><Arg>-c ""echo ran >> {Dir}/touched""</Arg></ExtApp>
<KeyEvent><Name>Play</Name><Keys><CShortcutKeyConfig>P, Control</CShortcutKeyConfig><CShortcutKeyConfig>Space</CShortcutKeyConfig></Keys><WindowClass>Player</WindowClass><WindowTitle>Movie</WindowTitle><UseTitle>true</UseTitle></KeyEvent>
<Panel><Name>Living</Name><Scale>23</Scale></Panel>
<Macro><Name>Evening</Name><Commands><Command>TV on</Command><Wait /><Command>TV off</Command></Commands><Interval>1</Interval></Macro>
</ModelSet></MELVOBEX>");
            Main = new FormMain();
            Main.Show();
            // Requests are handled on the clients' threads, as the form would on its own.
            Server.SetHandler((idx, req) => Server.ProcessNetworkRequest(idx, req), Log.Add, status => { });
        }

        /// <summary>
        /// Returns empty text until the unit has written its log, so callers can count transmits
        /// before any send.
        /// </summary>
        public string UnitLog() => File.Exists(Path.Combine(Dir, "unit.log")) ? File.ReadAllText(Path.Combine(Dir, "unit.log")) : "";

        /// <summary>
        /// Takes the six characters after "transmit ", so the line "transmit port=3 data=..." gives
        /// "port=3".
        /// </summary>
        public string[] Transmits() => UnitLog().Split('\n').Where(l => l.StartsWith("transmit")).Select(l => l.Substring(9, 6)).ToArray();

        /// <summary>
        /// Searches nested controls and fails unless exactly one control has that name.
        /// </summary>
        public static T Find<T>(System.Windows.Forms.Control form, string name) where T : System.Windows.Forms.Control => (T)form.Controls.Find(name, true).Single();

        /// <summary>
        /// Polls every 50 ms until the condition holds or the time runs out, then checks once more
        /// so that a late success still counts.
        /// </summary>
        public static bool WaitFor(Func<bool> done, int ms = 10000)
        {
            for (var watch = Stopwatch.StartNew(); watch.ElapsedMilliseconds < ms; Thread.Sleep(50))
            {
                if (done()) return true;
            }
            return done();
        }

        /// <summary>
        /// One raw session: the lines the server answers to a request, up to its end-of-list line.
        /// </summary>
        public static List<string> Ask(string request)
        {
            using (var client = new TcpClient("localhost", Controller.SERVER_TCP_PORT))
            {
                var reader = new StreamReader(client.GetStream(), Encoding.UTF8);
                var writer = new StreamWriter(client.GetStream(), Encoding.UTF8) { AutoFlush = true };
                // The session must open with the server's NETREQ_READY line before the request is
                // written.
                Assert.Equal(Controller.NETREQ_READY, reader.ReadLine());
                writer.WriteLine(request);
                var lines = new List<string>();
                for (string line; (line = reader.ReadLine()) != Controller.NETREQ_END_LIST;) lines.Add(line);
                // Sends the goodbye line before the using block closes the connection.
                writer.WriteLine(Controller.NETREQ_BYE);
                return lines;
            }
        }

        public void Dispose()
        {
            Main.Close();
            Unit.Kill();
        }
    }

    /// <summary>
    /// Makes ServerFixture shared by every class tagged [Collection("server")], so they all use one
    /// server, one unit and one Log. The assembly attribute above keeps tests from running in
    /// parallel.
    /// </summary>
    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture> { }
}
