// The start's console: boots the game (Scenes.Boot) and plays it on commands read from standard
// input, one a line, as a player's input and the device would give them.
using System;
using System.Globalization;
using UnityEngine;
using UnityStandIn;

namespace GameHost
{
    static class Program
    {
        const string Help = "commands: click NAME (or a/b path) | tap X Y | type NAME TEXT | wait SECONDS | sleep SECONDS | show | back | "
            + "screen WIDTH HEIGHT | hold ctrl | release ctrl | pause | resume | network off | network on | quit";

        static void Main()
        {
            Scenes.Boot();
            Console.WriteLine("MainScene started. " + Help);
            string line;
            bool quit = false;
            // The loop ends on the quit command, on the game's own quit request, or when standard
            // input runs out (ReadLine returns null).
            while (!quit && !Player.QuitRequested && (line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                // Trim removes the leading spaces, so the first word starts the trimmed line; for
                // "type name hello world" rest is "name hello world".
                string rest = line.Trim().Substring(words[0].Length).Trim();
                switch (words[0])
                {
                    case "click":
                        Console.WriteLine(Player.Click(rest) ? "clicked " + rest : "nothing to click: " + rest);
                        // One frame is played after the input, so its effects are shown before the
                        // next command is read.
                        Player.Frames(1);
                        break;
                    case "tap":
                        // the piece now in cell (X,Y), as the game finds it
                        FieldObject piece = Globals.field == null ? null : GameCell.GetCell(int.Parse(words[1]), int.Parse(words[2]))?.GetMain();
                        // The piece's object is clicked as a player would click it; an empty cell
                        // or no field at all gives "nothing to tap".
                        Console.WriteLine(piece != null && Player.Click(piece.gameObject) ? "tapped " + rest : "nothing to tap: " + rest);
                        Player.Frames(1);
                        break;
                    case "type":
                        // The text is what follows NAME, spaces kept: "name hello world" gives
                        // "hello world".
                        string text = rest.Substring(words[1].Length).Trim();
                        Console.WriteLine(Player.Type(words[1], text) ? "typed " + text : "no input field: " + words[1]);
                        break;
                    case "wait":
                        // The invariant culture makes "0.5" parse the same whatever the machine's
                        // locale is.
                        Player.Seconds(float.Parse(rest, CultureInfo.InvariantCulture));
                        break;
                    case "sleep":
                        Player.Sleep(float.Parse(rest, CultureInfo.InvariantCulture));
                        break;
                    case "show":
                        Console.Write(Player.Show());
                        break;
                    case "back":
                        Player.PressKey(KeyCode.Escape);
                        Player.Frames(1);
                        break;
                    case "screen":
                        Player.SetScreen(int.Parse(words[1]), int.Parse(words[2]));
                        Player.Frames(1);
                        break;
                    case "pause":
                    case "resume":
                        // Both words share one call: pause passes true and resume passes false.
                        Player.Pause(words[0] == "pause");
                        Player.Frames(1);
                        break;
                    case "network":
                        // Only the exact word "off" cuts the network; any other value, or none,
                        // makes it reachable over the local network.
                        Player.Reachability = rest == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                        break;
                    case "hold":
                    case "release":
                        // Left Control is the only key handled here; the word after hold or
                        // release is not read.
                        Player.HoldKey(KeyCode.LeftControl, words[0] == "hold");
                        break;
                    case "quit":
                        quit = true;
                        break;
                    default:
                        // An unknown command prints the help and changes nothing.
                        Console.WriteLine(Help);
                        break;
                }
            }
            // quit, or the game's own Application.Quit: OnApplicationQuit and PlayerPrefs saved; the
            // end of the input leaves the program as if it were killed
            if (quit || Player.QuitRequested) Player.Quit();
        }
    }
}
