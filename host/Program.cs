using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Host
{
    /// <summary>
    /// Starts the game: loads its scene and plays it at 60 frames a second, applying the typed
    /// commands between frames until quit or the end of the input.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    lines.Add(line);
                }

                lines.CompleteAdding();
            }) { IsBackground = true }.Start();

            Console.WriteLine(GameHost.Usage);
            var host = new GameHost(paced: true);
            host.Start();
            while (!lines.IsCompleted)
            {
                if (!lines.TryTake(out var command))
                {
                    host.Frame();
                }
                else if (!host.Execute(command))
                {
                    return;
                }
            }
        }
    }
}
