using System;
using System.IO;
using System.Linq;
using System.Threading;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// One run of the start program on a new PlayerPrefs file, its answers and the game's log kept.
    /// </summary>
    public sealed class Play : IDisposable
    {
        readonly StringWriter output = new StringWriter(), log = new StringWriter();
        readonly TextWriter oldOut = Console.Out, oldError = Console.Error;
        readonly string prefs = Path.GetTempFileName();
        public readonly Game Game;

        public Play()
        {
            Console.SetOut(output);
            Console.SetError(log);
            Game = new Game(prefs);
        }

        public string Log => log.ToString();

        public string Do(params string[] commands)
        {
            int start = output.GetStringBuilder().Length;
            foreach (string command in commands)
                Game.Run(command);
            return output.ToString().Substring(start);
        }

        /// <summary>
        /// From the menu through the level select into the level, past its countdown.
        /// </summary>
        public void Level(int number = 1) => Do("click Play", "wait 2.1", "click " + number, "wait 4.1");

        public void Drown() => Do("tilt 0 -1", "wait 1", "tilt 0 0");

        public void Win() => Do("tilt 1 0", "wait 3.5", "tilt 0 0");

        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        /// <summary>
        /// Runs frames until the loopback echo has come back and the panel says so.
        /// </summary>
        public void AwaitConnection()
        {
            for (int i = 0; i < 100 && !Do("show ConnectionResult").Contains("text CONNECTED"); i++)
            {
                Thread.Sleep(20);
                Do("wait 0.02");
            }
        }

        public static void EndRefillWait() => PlayerPrefs.SetString("PlayerTimeofDeath", DateTime.Now.AddMinutes(-1).ToString());

        public void Dispose()
        {
            Console.SetOut(oldOut);
            Console.SetError(oldError);
            File.Delete(prefs);
        }
    }
}
