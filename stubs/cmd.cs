// Stand-in for the Windows shell cmd.exe, for running MELVOBEX under Mono on Linux, which
// calls Process.Start("cmd.exe", "/K \"arp -a\""). Usage: cmd.exe /K|/C <command line>.
// The rest of the arguments are joined with spaces, one pair of surrounding double quotes is
// stripped, and the command runs through /bin/sh -c; its stdout and stderr are printed and its
// exit code returned. Unlike the real cmd /K, no shell stays open: it runs the command and ends.
using System;
using System.Diagnostics;

class Cmd
{
    static int Main(string[] args)
    {
        int start = 0;
        if (args.Length > 0 && (args[0].ToUpperInvariant() == "/K" || args[0].ToUpperInvariant() == "/C"))
            start = 1;
        string line = string.Join(" ", args, start, args.Length - start).Trim();
        if (line.Length >= 2 && line[0] == '"' && line[line.Length - 1] == '"')
            line = line.Substring(1, line.Length - 2);
        if (line == "")
            return 0;

        // Mono splits Arguments like a POSIX shell, so the line goes in single quotes.
        ProcessStartInfo psi = new ProcessStartInfo("/bin/sh", "-c '" + line.Replace("'", "'\\''") + "'");
        psi.UseShellExecute = false;  // sh inherits this stdout and stderr
        using (Process p = Process.Start(psi))
        {
            p.WaitForExit();
            return p.ExitCode;
        }
    }
}
