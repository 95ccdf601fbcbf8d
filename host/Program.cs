using System;

namespace Host
{
    /// <summary>
    /// Starts the game and plays it from typed commands, one a line (a file can be piped in).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Commands.CaptureLog();
            HostGame.Start();
            Console.WriteLine(ScreenView.Render());
            Console.WriteLine("Type help for the commands.");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string output;
                bool goOn = Commands.Execute(line, out output);
                if (output.Length > 0)
                {
                    Console.WriteLine(output);
                }
                if (!goOn)
                {
                    break;
                }
            }
            HostGame.Quit();
            return 0;
        }
    }
}
