/*
 * Starts the game host, with the scene after the option --lobby as the lobby when one follows,
 * then reads standard input one line at a time. Each line is split into words and dispatched on
 * the first word to the host's tap, hold, wait and show. The fakespin and getspin commands send
 * admin requests, step the engine for half a second, then print the server's last admin answer.
 * Input errors are printed and the loop goes on. Both quit and the end of input stop the host.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using Sfs2X.Entities.Data;
using TaldaRio;

namespace LocoSlots.Example
{
    /// <summary>The start: boots the game and reads commands from standard input, one a line.</summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // If --lobby is the last argument, no scene name follows it, so null is passed and the
            // host keeps its own lobby setting.
            int lobby = Array.IndexOf(args, "--lobby");
            GameHost host = new GameHost(lobbyScene: lobby >= 0 && lobby + 1 < args.Length ? args[lobby + 1] : null);
            Console.WriteLine("Commands: tap <name>, hold <name> <seconds>, wait <seconds>, show, fakespin <15 symbols>, getspin, quit");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // Empty entries are dropped, so repeated spaces do not shift the arguments, and a
                // blank line is skipped.
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                // A missing word throws IndexOutOfRangeException (e.g. "hold X" with no seconds),
                // and a bad number throws FormatException. A missing object, a non-button or an
                // unknown symbol name throws ArgumentException. These are printed; any other
                // exception ends the program.
                try
                {
                    switch (words[0])
                    {
                        case "tap": host.Tap(words[1]); break;
                        case "hold": host.Hold(words[1], Seconds(words[2])); break;
                        case "wait": host.Wait(Seconds(words[1])); break;
                        case "show": Console.Write(host.Show()); break;
                        case "fakespin":
                            // Each word after the command is parsed, ignoring case, as a SlotType
                            // name. The count is not checked here.
                            var symbols = words.Skip(1).Select(w => Enum.Parse<LocoSlotsCheatManager.SlotType>(w, true)).ToArray();
                            LocoSlotsCheatManager.SendFakeSpin(new LocoSlotsCheatManager.FakeSpinDefinition(symbols, LocoSlotsCheatManager.FAKE_SPIN_ROWS));
                            // Stepping frames lets the engine and server carry the request and its
                            // answer before LastAdminResponse is read.
                            host.Wait(0.5f);
                            Console.WriteLine(AdminAnswer(host));
                            break;
                        case "getspin":
                            // Sent with an empty parameter table; its answer is printed the same
                            // way as a fake spin's.
                            GameClient.Instance.SendAdminCommand(new GameClient.AdminCommand(GameClient.AdminCommandType.GameCommand2, new Hashtable()));
                            host.Wait(0.5f);
                            Console.WriteLine(AdminAnswer(host));
                            break;
                        case "quit": host.Stop(); return;
                        default: Console.WriteLine("unknown command " + words[0]); break;
                    }
                }
                catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
                {
                    Console.WriteLine(e.Message);
                }
            }
            // Reached when standard input ends, so the host is stopped as on quit.
            host.Stop();
        }

        // The admin answer: its result, and a spin's symbols as SlotType names (ids under Slot0's value by their own name, e.g. 3 Wild).
        static string AdminAnswer(GameHost host)
        {
            // The answer must carry a "data" object. A missing "spin" gives an empty array, so
            // only the result name is printed.
            ISFSObject answer = host.Server.LastAdminResponse;
            ISFSObject data = answer.GetSFSObject("data");
            ISFSArray spin = data.ContainsKey("spin") ? data.GetSFSArray("spin") : SFSArray.NewInstance();
            // Byte values below FIRST_SYMBOL are cast straight to SlotType; the others go through
            // GetSymbolType. TrimEnd drops the trailing space left when the spin is empty.
            return ((GameClient.AdminCommandResponseType)answer.GetInt("result") + " " +
                string.Join(" ", Enumerable.Range(0, spin.Size()).Select(i => (byte)spin.GetElementAt(i))
                    .Select(b => b < (byte)LocoSlotsCheatManager.FIRST_SYMBOL ? (LocoSlotsCheatManager.SlotType)b : LocoSlotsCheatManager.GetSymbolType(b)))).TrimEnd();
        }

        /// <summary>
        /// The invariant culture makes "0.5" parse the same under any system locale.
        /// </summary>
        static float Seconds(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }
    }
}
