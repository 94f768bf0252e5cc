// The host's console: dotnet AndroidHost.dll <app assembly> — starts the app's MainLauncher activity, then
// reads one command per line from stdin and prints the top window after each (see AndroidStub.Host.AppRunner).
using System;

namespace AndroidStub.Host
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: AndroidHost <app assembly.dll>\ncommands: screen | click ID | longclick ID | type ID TEXT | item ID N | menu ID | dialog BUTTON | back | wait MS | quit");
                return 2;
            }
            using var runner = AppRunner.Load(args[0]);
            Console.Write(runner.Start());
            string line;
            while (!runner.Ended && (line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit") break;
                Console.WriteLine("> " + line);
                Console.Write(runner.Send(line));
            }
            return 0;
        }
    }
}
