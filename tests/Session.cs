// A player's session with the game, as the start command runs it but without sleeping: a fresh data
// folder per test (kept over restarts within the test), the commands of the start, and the screen as text.
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Nordedor.Framework.TutorialManager;
using Start;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public sealed class Session : IDisposable
    {
        // The user's data folder as the start finds it under XDG_DATA_HOME.
        public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"), "HeroesGame");
        public Host Host { get; private set; }
        private int exceptionsBeforeRestarts;

        /// <summary>
        /// The exceptions the game's code has thrown (and the engine logged) in this session; the engine counts
        /// from each start.
        /// </summary>
        public int Exceptions => exceptionsBeforeRestarts + Engine.ExceptionCount;

        private readonly Action beforeScene;

        /// <summary>
        /// beforeScene changes the loaded assets before each start (the test's own data, e.g. short timers).
        /// A new player is led by the tutorials, whose overlay takes the taps; a test of another job starts
        /// without them unless it asks for them.
        /// </summary>
        public Session(Action beforeScene = null, bool tutorials = false)
        {
            this.beforeScene = () =>
            {
                if (!tutorials)
                    Resources.Load<GameObject>("Installers/TutorialManager").GetComponent<TutorialManager>().Tutorials.Clear();
                beforeScene?.Invoke();
            };
            Directory.CreateDirectory(DataPath);
            Host = new Host(DataPath, this.beforeScene);
            Host.Wait(1);
        }

        public string Screen => Host.ScreenText();

        public string Do(string command)
        {
            return Host.Execute(command);
        }

        /// <summary>
        /// Quits as the device does and starts the game again over the same saves; wait is the time let pass
        /// after the start (0: a frame).
        /// </summary>
        public void Restart(float wait = 1)
        {
            Host.Quit();
            exceptionsBeforeRestarts += Engine.ExceptionCount;
            Host = new Host(DataPath, this.beforeScene);
            Host.Wait(wait);
        }

        /// <summary>
        /// Quits, then runs the start command itself over the saves, a process of its own as a start on the device
        /// is (a string's hash, for one, differs from the last process's), with the commands and a quit; gives what
        /// it prints and counts its log's exceptions. The session then starts again, as Restart does.
        /// </summary>
        public string StartProcess(string commands)
        {
            Host.Quit();
            var start = new ProcessStartInfo("dotnet", typeof(Host).Assembly.Location)
                {RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true};
            start.Environment["XDG_DATA_HOME"] = Path.GetDirectoryName(DataPath);
            string output;
            using (var process = Process.Start(start))
            {
                var log = process.StandardError.ReadToEndAsync();
                process.StandardInput.Write(commands + "\nquit\n");
                process.StandardInput.Close();
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                exceptionsBeforeRestarts += Regex.Matches(log.Result, "Exception").Count;
            }
            Restart();
            return output;
        }

        public void Dispose()
        {
            Host.Quit();
            Engine.Reset();
            try { Directory.Delete(Path.GetDirectoryName(DataPath), true); } catch (IOException) { }
        }
    }
}
