// STAND-IN for the phone: starts VelnoLin on the stand-in platform and reads the host commands
// from standard input, printing the screen after each.
using System;

namespace PlatformHost
{
    public static class Program
    {
        public static void Main()
        {
            Platform.Install();
            var host = new Host(new VelnoLin.App());
            Console.Write(host.Screen());
            string command;
            while ((command = Console.ReadLine()) != null && command.Trim() != "quit")
            {
                if (command.Trim().Length == 0) continue;
                try
                {
                    Console.Write(host.Run(command));
                }
                catch (Exception e)
                {
                    Console.WriteLine("(error) " + e.GetBaseException().Message);
                }
            }
        }
    }
}
