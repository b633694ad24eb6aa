// Stand-in for the phone platform: the console that shows the app's screens and reads input.
using System;
using System.Text;

namespace Zalvidex.Host
{
    public static class Program
    {
        /// <summary>
        /// Starts the app, prints its screen, then runs one input per line of stdin and prints
        /// the screen after each, until "quit" or the end of input.
        /// </summary>
        public static int Main()
        {
            Console.OutputEncoding = Encoding.UTF8;
            Console.InputEncoding = Encoding.UTF8;
            using (var phone = new Phone())
            {
                phone.Start();
                Console.WriteLine(phone.Screen);
                Console.WriteLine();
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                {
                    if (line.Trim().Length == 0)
                    {
                        continue;
                    }

                    if (Console.IsInputRedirected)
                    {
                        Console.WriteLine($"> {line}");
                    }

                    try
                    {
                        Console.WriteLine(phone.Do(line));
                    }
                    catch (Exception exception)
                    {
                        Console.WriteLine($"! {exception.Message}");
                        Console.WriteLine(phone.Screen);
                    }

                    Console.WriteLine();
                }
            }

            return 0;
        }
    }
}
