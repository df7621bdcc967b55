using System;
using System.Linq;
using MELVOBEX;
using MELVOBEX.Model.Val;

/// <summary>
/// A remote client of a running MELVOBEX: ClientExample.exe [address [command]] loads the
/// program's commands, lists them and has it send the named one.
/// </summary>
static class Program
{
    static int Main(string[] args)
    {
        string address = 0 < args.Length ? args[0] : "localhost";
        ClientController client = new ClientController();
        client.Init(null);
        if (!client.Reload(address))
        {
            Console.WriteLine("No MELVOBEX answers at " + address);
            return 1;
        }
        foreach (Command command in client.GetCommandSet())
        {
            Console.WriteLine("{0}\t{1}", command.Name, command.Type);
        }
        if (1 < args.Length)
        {
            client.Send(client.GetCommandSet().First(command => command.Name == args[1]));
            Console.WriteLine("Sent " + args[1]);
        }
        client.Fin();
        return 0;
    }
}
