// The start: runs the game's scripts on the engine stand-in, one player command a line from standard input.
using System;

public static class Program
{
    public static void Main()
    {
        Host.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string output = Host.Run(line);
            if (output.Length > 0) Console.WriteLine(output);
            if (Host.Quitting) return;
        }
        Host.Run("quit");
    }
}
