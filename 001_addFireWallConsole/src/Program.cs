/*
 * Adds an inbound allow firewall rule by launching netsh, with the first argument as the rule name
 * and the second as the program path.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace addFireWallConsole {
    class Program {
        static void Main(string[] args) {
            // Any argument count other than two is printed, then waits for a key.
            if (args.Count<string>() != 2) {
                Console.WriteLine("1引数がおかしい[" + args.Count<string>() + "]");
                Console.ReadKey();
            } else {
                ProcessStartInfo ps = new ProcessStartInfo();
                ps.FileName = "netsh";
                ps.Arguments= "advfirewall firewall add rule name=\"" +
                    StripQuotes(args[0])
                    +
                     "\" dir=in action=allow program=\"" +
                    StripQuotes(args[1])
                    + "\" enable=yes";

                Process.Start(ps);
            }
        }

        static string StripQuotes(string value) {
            // Stripping quotes stops a value closing its quoted netsh field early.
            return value == null ? value : value.Replace("\"", "");
        }
    }
}
