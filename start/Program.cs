// The program's start: it does Unity's part for the game's one scene (see README.md, "Commands").
// Frames run in real time; commands come from standard input, the game's log goes to standard error.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;

namespace Start
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Filled by the reader thread and drained here with TryTake, which never blocks, so
            // frames keep running while no input arrives.
            var lines = new BlockingCollection<string>();
            // A background thread, so a ReadLine still blocked on open input does not keep the
            // process alive once Main returns.
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    lines.Add(line);
                // Marking the end of input lets the loop below see IsCompleted and quit after the
                // last command.
                lines.CompleteAdding();
            }) {IsBackground = true};

            var host = new Host();
            reader.Start();
            var clock = Stopwatch.StartNew();
            var frames = 0L;
            var waitUntil = 0.0;
            while (host.Running)
            {
                string line;
                // A command is taken only once any wait is over: after "wait 0.5" is read at 2.0
                // s, later commands stay queued until 2.5 s while frames go on.
                if (clock.Elapsed.TotalSeconds >= waitUntil && lines.TryTake(out line))
                {
                    var words = line.Trim().Split(new[] {' '}, 2, StringSplitOptions.RemoveEmptyEntries);
                    double seconds;
                    if (words.Length == 2 && words[0] == "wait" && double.TryParse(words[1],
                            System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
                        waitUntil = clock.Elapsed.TotalSeconds + seconds;
                    else
                        Console.Write(host.Execute(line));
                    Console.Out.Flush();
                    // Goes back to the top without running a frame, so every command already
                    // queued runs before the next frame.
                    continue;
                }
                // Input is finished and no wait is pending, so the game quits; a trailing wait
                // still gets its frames first.
                if (lines.IsCompleted && clock.Elapsed.TotalSeconds >= waitUntil)
                {
                    host.Quit();
                    break;
                }

                host.Frame();
                frames++;
                // Each frame has a fixed slot of Host.FrameTime seconds counted from the start; if
                // FrameTime were 0.02 and 50 frames ended at 0.9 s, it sleeps 0.1 s, and when
                // behind it skips the sleep so frames catch up.
                var ahead = frames * Host.FrameTime - clock.Elapsed.TotalSeconds;
                if (ahead > 0)
                    Thread.Sleep(TimeSpan.FromSeconds(ahead));
            }
            return 0;
        }
    }
}
