// Starts the host: `dotnet run --project host [-- SCENE [THROW]]`, then reads commands from
// standard input, one a line, until the input ends or the game quits.
using System;

namespace GameHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Host host = new Host(args.Length > 1 ? args[1] : "touch4");
            host.Echo = Console.WriteLine;
            if (!host.Start(args.Length > 0 ? args[0] : "00_top")) return 1;
            string line;
            while (!host.Quit && (line = Console.ReadLine()) != null)
            {
                try { host.Do(line); }
                catch (FormatException e) { Console.WriteLine("bad command: " + e.Message); }
                catch (ArgumentException e) { Console.WriteLine("bad command: " + e.Message); }
            }
            if (host.Quit) Console.WriteLine("quit");
            return 0;
        }
    }
}
