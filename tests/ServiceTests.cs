/*
 * Runs the separate service program and checks the network message type passed between client and
 * server. The first test starts MELVOBEXService.exe under mono-service in a private network
 * namespace, with its own settings file. It sends two commands over a raw TCP connection from
 * bash, then checks that the infrared command reached the shared unit and the application command
 * did not run. The second test serializes a NetworkMessage to JSON, passes it through an unmanaged
 * UTF-16 string, and rebuilds the command from it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using MELVOBEX.Model;
using MELVOBEX.Model.Val;
using MELVOBEX.Win32;
using Xunit;

namespace MELVOBEX.Tests
{
    [Collection("server")]
    public class ServiceTests
    {
        readonly ServerFixture f;
        public ServiceTests(ServerFixture fixture) { f = fixture; }

        [Fact]
        public void ServiceRunsInfraredCommandsAndRefusesApplications()
        {
            // The service program under mono-service, with a client, in a network of their own.
            var dir = Path.Combine(f.Dir, "service");
            Directory.CreateDirectory(dir);
            // Settings for the service, placed beside the copy of its exe: Fan sends on port 2
            // through the fixture's unit, and Touch would create a file.
            File.WriteAllText(Path.Combine(dir, "MELVOBEX.xml"), $@"<MELVOBEX><ModelSet>
<Infrared><Name>Fan</Name><OutPort>2</OutPort><PortName>{f.Port}</PortName><Data>{new string('B', 480)}</Data></Infrared>
<ExtApp><Name>Touch</Name><Path>/bin/touch</Path><Arg>{dir}/touched</Arg></ExtApp>
</ModelSet></MELVOBEX>");
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MELVOBEXService.exe");
            // Brings up loopback and copies the exe and libraries into dir. It starts the service
            // in the background with a lock file and tries port 9995 up to 50 times, 0.2 s apart.
            // It then reads the greeting, sends both commands, and kills the process whose id is
            // in the lock file.
            var script = $@"ip link set lo up; cd {dir}; cp {AppDomain.CurrentDomain.BaseDirectory}/*.dll {exe} .
mono-service -l:{dir}/lock --debug MELVOBEXService.exe > service.log 2>&1 &
for i in $(seq 50); do exec 3<>/dev/tcp/127.0.0.1/9995 && break; sleep 0.2; done 2>/dev/null
read -t 5 line <&3; printf 'COMMAND,Touch\r\n' >&3; sleep 0.5; printf 'COMMAND,Fan\r\n' >&3; sleep 2; kill $(cat lock)";
            // unshare -n gives the script a network of its own, so the service's port 9995 does
            // not clash with the fixture's server. The pty is a file path and stays reachable.
            var sh = Process.Start(new ProcessStartInfo("unshare", "-n bash") { UseShellExecute = false, RedirectStandardInput = true });
            sh.StandardInput.Write(script);
            sh.StandardInput.Close();
            Assert.True(sh.WaitForExit(30000));
            Assert.EndsWith("transmit port=2 data=" + string.Concat(System.Linq.Enumerable.Repeat("bb", 240)), f.UnitLog().TrimEnd());
            // Touch must not have run under the service.
            Assert.False(File.Exists(Path.Combine(dir, "touched")));
        }

        [Fact]
        public unsafe void NetworkMessageCarriesACommandThroughANativeString()
        {
            var sent = new NetworkMessage();
            Assert.True(sent.Create(new ExtApp { Name = "Lamp", Path = "/bin/true", Arg = "-x" }));
            var json = new MemoryStream();
            new DataContractJsonSerializer(typeof(NetworkMessage)).WriteObject(json, sent);
            var text = System.Text.Encoding.UTF8.GetString(json.ToArray());

            // Copies the JSON into unmanaged UTF-16 memory, with size and reserved both set to the
            // character count.
            var native = new std.wstring { pointer = (char*)Marshal.StringToHGlobalUni(text), size = (uint)text.Length, reserved = (uint)text.Length };
            var received = new NetworkMessage();
            Assert.True(received.Create(&native));
            Marshal.FreeHGlobal((IntPtr)native.pointer);
            var app = (ExtApp)received.GetObject();
            Assert.Equal(new[] { "Lamp", "/bin/true", "-x" }, new[] { app.Name, app.Path, app.Arg });
            // Only the library's model types are made from a message.
            Assert.Null(new NetworkMessage { thisType = "System.String", content = "\"Lamp\"" }.GetObject());
        }
    }
}
