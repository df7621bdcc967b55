/*
 * Exercises the running server from the shared fixture through its network interface, its public
 * methods and the native stubs it calls. Effects are observed outside the server in four places:
 * lines the Touch command appends to a file, transmit lines in the unit log, messages in the
 * fixture's Log, and a log written by the user32 stub. Counts are taken relative to what is
 * already there, since all the tests share one server and one unit.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MELVOBEX;
using MELVOBEX.Model.Val;
using Xunit;

namespace MELVOBEX.Tests
{
    [Collection("server")]
    public class ServerTests
    {
        readonly ServerFixture f;
        public ServerTests(ServerFixture fixture) { f = fixture; }

        /// <summary>
        /// The fixture's Touch command appends one line to this file each time it runs, so the
        /// file's line count is the number of runs.
        /// </summary>
        string Touched => Path.Combine(f.Dir, "touched");
        int TouchCount => File.Exists(Touched) ? File.ReadAllLines(Touched).Length : 0;

        [Fact]
        public void CommandOverTheNetworkRunsTheExternalApplication()
        {
            int before = TouchCount;
            var requester = new NetworkRequester("localhost");
            // Send names a command; Write, used in the next test, passes a raw request such as
            // "MACRO,Evening".
            Assert.True(requester.Send("Touch"));
            requester.CloseConnection();
            Assert.True(ServerFixture.WaitFor(() => TouchCount == before + 1));
        }

        [Fact]
        public void MacroOverTheNetworkSendsItsStepsInOrder()
        {
            int sent = f.Transmits().Length;
            var requester = new NetworkRequester("localhost");
            Assert.True(requester.Write(Controller.NETREQ_MACRO + ",Evening"));
            requester.CloseConnection();
            Assert.True(ServerFixture.WaitFor(() => f.Transmits().Length == sent + 2));
            // Evening's steps run in order: TV on on port 3, then TV off on port 1, whose data
            // ends the log.
            Assert.Equal(new[] { "port=3", "port=1" }, f.Transmits().Skip(sent));
            Assert.EndsWith(string.Concat(Enumerable.Repeat("cc", 240)), f.UnitLog().TrimEnd());
        }

        [Fact]
        public void ListAnswersTheSettingsAndJsonTheCommands()
        {
            var stream = new MemoryStream();
            var requester = new NetworkRequester("localhost");
            // Reload copies the server's settings document into the stream; the text read from it
            // must hold the fixture's LogLevel and macro.
            Assert.True(requester.Reload(stream));
            requester.CloseConnection();
            var xml = new StreamReader(stream).ReadToEnd();
            Assert.Contains("<LogLevel>2</LogLevel>", xml);
            Assert.Contains("<Name>Evening</Name>", xml);

            // Ask collects every line up to the end-of-list marker; joined together, they form one
            // JSON array of commands.
            var json = string.Join("", ServerFixture.Ask("List"));
            Assert.StartsWith("[", json);
            Assert.Contains("\"Name\":\"TV on\"", json);
            Assert.Contains("\"Name\":\"Play\"", json);
        }

        [Fact]
        public void UnknownNamesAndRequestTypesAreRefused()
        {
            // Called directly with client index 0, skipping the network. An unknown name, a
            // request with no name, and an unknown request type each return false.
            Assert.False(f.Server.ProcessNetworkRequest(0, "COMMAND,No such"));
            Assert.False(f.Server.ProcessNetworkRequest(0, "COMMAND"));
            Assert.False(f.Server.ProcessNetworkRequest(0, "EJECT,TV on"));
            // The log prefixes show which refusal case was hit.
            Assert.Contains(f.Log, l => l.StartsWith("Unknown command : No such"));
            Assert.Contains(f.Log, l => l.StartsWith("Unknown network command type : EJECT"));
        }

        [Fact]
        public void ImportMendsADuplicatedCommandName()
        {
            var file = Path.Combine(f.Dir, "import.xml");
            // Two ExtApp commands share the name Twin.
            File.WriteAllText(file, "<MELVOBEX><ModelSet><ExtApp><Name>Twin</Name><Path>a</Path></ExtApp><ExtApp><Name>Twin</Name><Path>b</Path></ExtApp></ModelSet></MELVOBEX>");
            // The server tells of the renaming in a message box: close it when it shows.
            var closer = new System.Windows.Forms.Timer { Interval = 200 };
            // Closes every open form on each tick so a modal box cannot keep Import waiting.
            closer.Tick += (s, e) => { foreach (Form form in Application.OpenForms.Cast<Form>().ToList()) form.Close(); };
            closer.Start();
            Assert.True(f.Server.Import(file));
            closer.Dispose();
            var names = f.Server.GetCommandSet().Where(c => c.Name.StartsWith("Twin")).ToList();
            Assert.Equal(2, names.Count);
            // The first Twin keeps its name and path, while the second gets a different name.
            Assert.Equal("a", ((ExtApp)names.Single(c => c.Name == "Twin")).Path);
            Assert.NotEqual("Twin", names[1].Name);
            // Removes both commands so later tests on the shared server do not see them.
            f.Server.GetCommandSet().Remove(names[0]);
            f.Server.GetCommandSet().Remove(names[1]);
        }

        [Fact]
        public void InfraredSendReachesTheUnitOnItsOutPort()
        {
            Assert.True(f.Server.Send("TV on"));
            // The last unit log line must be the transmit for TV on, on its out port 3, with its
            // data.
            Assert.EndsWith("transmit port=3 data=" + string.Concat(Enumerable.Repeat("aa", 240)), f.UnitLog().TrimEnd());
            // A JSON infrared object sends the command of that name.
            Assert.True(f.Server.ProcessNetworkRequest(0, "{\"Name\":\"TV on\"}"));
        }

        [Fact]
        public void ReceiveStoresTheUnitsSignalAndCancelEndsAWait()
        {
            // The unit returns this file's bytes as the received signal: 240 values counting down
            // from 255.
            File.WriteAllBytes(Path.Combine(f.Dir, "signal.bin"), Enumerable.Range(0, 240).Select(i => (byte)(255 - i)).ToArray());
            var learned = new Infrared { PortName = f.Port };
            Assert.True(f.Server.ReceiveStart(learned));
            Assert.True(ServerFixture.WaitFor(() => f.Log.Any(l => l.StartsWith("Receive done"))));
            // The learned command must hold exactly those bytes.
            Assert.Equal(Enumerable.Range(0, 240).Select(i => (byte)(255 - i)).ToArray(), learned.Get());

            // With an empty signal file, the test expects the receive to still be waiting when it
            // is canceled 100 ms later.
            File.WriteAllBytes(Path.Combine(f.Dir, "signal.bin"), new byte[0]);
            Assert.True(f.Server.ReceiveStart(new Infrared { PortName = f.Port }));
            Thread.Sleep(100);
            Assert.True(f.Server.ReceiveCancel());
            Assert.True(ServerFixture.WaitFor(() => f.Log.Any(l => l == "Receive canceled")));
        }

        [Fact]
        public void TestSerialPortFindsOnlyAnAnsweringUnit()
        {
            // The pty answers, while a path with no unit behind it is refused.
            Assert.True(f.Server.TestSerialPort(f.Port));
            Assert.False(f.Server.TestSerialPort(Path.Combine(f.Dir, "no-unit")));
        }

        [Fact]
        public void KeyboardCommandBringsTheWindowForwardAndPressesTheKeys()
        {
            var windows = Path.Combine(f.Dir, "windows.txt");
            var log = Path.Combine(f.Dir, "user32.log");
            File.WriteAllText(windows, "7\t0\t0\t100\t100\tPlayer\tMovie\n");
            // These variables point the user32 stub at a window list holding one window, with
            // class Player and title Movie, and at a log of the calls it gets.
            Environment.SetEnvironmentVariable("MELVOBEX_USER32_WINDOWS", windows);
            Environment.SetEnvironmentVariable("MELVOBEX_USER32_LOG", log);
            Assert.True(f.Server.Send("Play"));
            var lines = File.ReadAllLines(log).Where(l => !l.StartsWith("FindWindow")).ToArray();
            // Play's two shortcuts are pressed in turn after the window comes forward. The Windows
            // virtual-key codes give Control down, P down, P up, Control up, then Space down and
            // up; FindWindow lines are filtered out first.
            Assert.Equal(new[] {
                "SetForegroundWindow 7 class=Player title=Movie",
                "key 0x11 down to 7", "key 0x50 down to 7", "key 0x50 up to 7", "key 0x11 up to 7",
                "key 0x20 down to 7", "key 0x20 up to 7" }, lines);
        }

        [Fact]
        public void ClientReloadsTheServersModelAndSendsThroughIt()
        {
            var client = new ClientController();
            // The client fetches the server's model over the network and keeps the address in its
            // history.
            Assert.True(client.Reload("localhost"));
            Assert.Contains(client.GetCommandSet(), c => c.Name == "Touch");
            Assert.Contains(client.GetRSPanelSet(), p => p.Name == "Living");
            int before = TouchCount;
            // Sending through the client goes back to the server, which runs Touch.
            client.Send(client.GetCommandSet().First(c => c.Name == "Touch"));
            Assert.True(ServerFixture.WaitFor(() => TouchCount == before + 1));
            Assert.Contains("localhost", client.GetAddressHistory());
        }
    }
}
