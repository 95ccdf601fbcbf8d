using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the game through the host with a fresh save file, plays typed commands, and fails on any exception the
    /// game logs (Unity would log it and go on).
    /// </summary>
    public abstract class HostTest : IDisposable
    {
        readonly string prefsFile;
        protected string log = string.Empty;

        protected HostTest()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            prefsFile = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
            EngineLoop.Reset();
            UnityEngine.Random.InitState(7);
            Start();
        }

        void Start()
        {
            Commands.CaptureLog();
            HostGame.Start();
            Collect();
        }

        /// <summary>Closes the game and opens it again on the same save file.</summary>
        protected void Restart()
        {
            HostGame.Quit();
            Start();
        }

        /// <summary>Runs the command lines in order and returns the last one's output.</summary>
        protected string Do(params string[] lines)
        {
            string output = string.Empty;
            foreach (var line in lines)
            {
                Commands.Execute(line, out output);
                Collect();
            }
            return output;
        }

        protected string Screen()
        {
            return Do("screen");
        }

        void Collect()
        {
            string taken = Commands.TakeLog();
            log += taken + "\n";
            var failure = taken.Split('\n').FirstOrDefault(line => line.StartsWith("[exception]"));
            Assert.True(failure == null, failure);
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            File.Delete(prefsFile);
        }
    }
}
