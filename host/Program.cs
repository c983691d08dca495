// The start: does Unity's part and no more. It loads the splash scene, builds in code the objects of
// each scene that the game's code needs (Scenes.cs), runs the player loop, prints what the program logs,
// and passes typed words to the scene that is up as its buttons would. `quit` ends.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Program
    {
        // A typed word waits until the scene has been up this many frames, and the next one this
        // many frames after it, so that a piped list of words plays out as a person would type it.
        private const int SettleFrames = 60;

        public static int Main(string[] args)
        {
            var typed = new ConcurrentQueue<string>();
            var inputEnded = false;
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    // Blank lines are skipped.
                    if (line.Trim().Length > 0)
                    {
                        typed.Enqueue(line.Trim());
                    }
                }
                inputEnded = true;
            }) { IsBackground = true }.Start();

            Scenes.Register();
            SceneManager.LoadScene(args.Length > 0 && args[0] == "test-scene" ? "TestScene" : "SplashScreen");

            var quiet = 0;
            while (!Player.QuitRequested && !Scenes.Ended)
            {
                Player.Frame();
                Thread.Sleep(1);
                // Only the frames in which the scene takes words count (a scene without words answers
                // any), so that a word waits for what a spin opened to be up.
                var takes = Scenes.HasButtons || Scenes.Buttons.Count == 0;
                if (takes)
                {
                    quiet++;
                }
                string word;
                if (quiet >= SettleFrames && Scenes.FramesUp >= SettleFrames && (takes || typed.TryPeek(out word) && word == "quit") && typed.TryDequeue(out word))
                {
                    quiet = 0;
                    if (word == "quit")
                    {
                        break;
                    }
                    Console.WriteLine("> " + word);
                    Scenes.Press(word);
                }
                // Without a person at the keyboard the run ends once the words are used up and the
                // game has had time to finish what they started.
                if (inputEnded && typed.IsEmpty && quiet > 2000)
                {
                    break;
                }
            }
            Console.WriteLine("[Host] Ended in scene " + SceneManager.GetActiveScene().name + ".");
            return 0;
        }
    }
}
