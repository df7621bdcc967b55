// Stand-in for the Wake-on-LAN tool MagicPacket.exe, for running MELVOBEX under Mono on Linux.
// Usage: MagicPacket.exe <MAC>  (12 hex digits, optionally separated by - or :).
// Builds the real magic packet (6 x 0xFF, then the MAC 16 times: 102 bytes) and sends it by
// UDP only to MELVOBEX_MAGICPACKET_ADDRESS:MELVOBEX_MAGICPACKET_PORT (default 127.0.0.1:9).
using System;
using System.Net;
using System.Net.Sockets;

class MagicPacket
{
    static int Main(string[] args)
    {
        string hex = args.Length == 1 ? args[0].Replace("-", "").Replace(":", "") : "";
        byte[] mac = new byte[6];
        bool ok = hex.Length == 12;
        for (int i = 0; ok && i < 6; i++)
            ok = byte.TryParse(hex.Substring(i * 2, 2), System.Globalization.NumberStyles.AllowHexSpecifier, null, out mac[i]);
        if (!ok)
        {
            Console.Error.WriteLine("MagicPacket: bad MAC address: " + (args.Length > 0 ? string.Join(" ", args) : "(none)"));
            Console.Error.WriteLine("usage: MagicPacket.exe <MAC>   e.g. 00-1A-2B-3C-4D-5E");
            return 1;
        }

        string address = Environment.GetEnvironmentVariable("MELVOBEX_MAGICPACKET_ADDRESS");
        if (string.IsNullOrEmpty(address)) address = "127.0.0.1";
        string portText = Environment.GetEnvironmentVariable("MELVOBEX_MAGICPACKET_PORT");
        int port = 9;
        if (!string.IsNullOrEmpty(portText) && !int.TryParse(portText, out port))
        {
            Console.Error.WriteLine("MagicPacket: bad MELVOBEX_MAGICPACKET_PORT: " + portText);
            return 1;
        }

        byte[] packet = new byte[102];
        for (int i = 0; i < 6; i++) packet[i] = 0xFF;
        for (int i = 6; i < 102; i++) packet[i] = mac[(i - 6) % 6];

        string text = BitConverter.ToString(mac);
        try
        {
            using (UdpClient udp = new UdpClient())
            {
                udp.EnableBroadcast = true;  // so a broadcast address in the setting works too
                udp.Send(packet, packet.Length, address, port);
            }
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("MagicPacket: sending to " + address + ":" + port + " failed: " + e.Message);
            return 1;
        }
        Console.WriteLine("Magic packet sent to " + text + " via " + address + ":" + port);
        return 0;
    }
}
