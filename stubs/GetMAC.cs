// Stand-in for GetMAC.exe, the tool MELVOBEX runs to print a host's MAC address, for running
// MELVOBEX under Mono on Linux. Usage: GetMAC.exe <host>. Resolves the host, looks its IPv4
// address up in the ARP table (/proc/net/arp), then among this machine's own interfaces
// (loopback gives 00-00-00-00-00-00). Prints e.g. 00-1A-2B-3C-4D-5E and exits 0; if not
// found, prints nothing to stdout, a message to stderr, and exits 1.
using System;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

class GetMAC
{
    static int Main(string[] args)
    {
        string host = args.Length > 0 ? args[0].Trim() : "";
        if (host == "")
        {
            Console.Error.WriteLine("usage: GetMAC.exe <host>");
            return 1;
        }

        IPAddress[] addresses;
        IPAddress ip;
        if (IPAddress.TryParse(host, out ip))
            addresses = new IPAddress[] { ip };
        else
        {
            try { addresses = Dns.GetHostAddresses(host); }
            catch (Exception e)
            {
                Console.Error.WriteLine("GetMAC: cannot resolve " + host + ": " + e.Message);
                return 1;
            }
        }

        foreach (IPAddress a in addresses)
        {
            if (a.AddressFamily != AddressFamily.InterNetwork) continue;
            string mac = FromArp(a) ?? FromInterfaces(a);
            if (mac != null)
            {
                Console.WriteLine(mac);
                return 0;
            }
        }
        Console.Error.WriteLine("GetMAC: no MAC address found for " + host);
        return 1;
    }

    // /proc/net/arp: IP address, HW type, Flags, HW address, Mask, Device.
    static string FromArp(IPAddress a)
    {
        string[] lines;
        try { lines = File.ReadAllLines("/proc/net/arp"); }
        catch (Exception) { return null; }
        for (int i = 1; i < lines.Length; i++)
        {
            string[] f = lines[i].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (f.Length < 4 || f[0] != a.ToString()) continue;
            string mac = f[3].Replace(':', '-').ToUpperInvariant();
            if (mac.Length == 17 && mac != "00-00-00-00-00-00") return mac;
        }
        return null;
    }

    static string FromInterfaces(IPAddress a)
    {
        if (IPAddress.IsLoopback(a)) return "00-00-00-00-00-00";  // all of 127.0.0.0/8 is lo
        foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
        {
            foreach (UnicastIPAddressInformation u in ni.GetIPProperties().UnicastAddresses)
            {
                if (!u.Address.Equals(a)) continue;
                byte[] b = ni.GetPhysicalAddress().GetAddressBytes();
                if (b.Length != 6) b = new byte[6];
                return BitConverter.ToString(b);
            }
        }
        return null;
    }
}
