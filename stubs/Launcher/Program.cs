// The device's part (stand-in for the phone and its user): `dotnet run --project stubs/Launcher
// -- [Home|Files|Settings]` starts the app, then reads one action a line from standard input
// until EOF or `quit`, and prints the screen after each.
using System;

namespace Stubs.Launcher
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var phone = new Phone();
            Console.WriteLine(phone.Start(args.Length > 0 ? args[0] : null));
            string strLine;
            while ((strLine = Console.ReadLine()) != null)
            {
                strLine = strLine.Trim();
                if (strLine.Length == 0) continue;
                if (strLine == "quit") break;
                Console.WriteLine("> " + strLine);
                Console.WriteLine(phone.Do(strLine));
            }
            return 0;
        }
    }
}
