/*
 * Reads the command-line switches in one pass from left to right. It writes what they choose into
 * the fields here and into SopDefs.AdditionalOptions, NetworkHelper and Defs.Defs. A switch that
 * takes values moves the index past them through Value and Number, so its values are never read as
 * switches. A later switch overrides an earlier one of the same kind. Any unknown switch or bad
 * value stops parsing with an ArgumentException.
 */
using System;
using sopcs.Defs;

namespace sopcs
{
    /// <summary>
    /// The command-line switches.
    /// </summary>
    public static class Options
    {
        public static Gamemode gameMode = Gamemode.UNDEFINED;
        public static Input input = Input.NOINPUT;
        public static bool debugGround = false;
        public static bool debugDisplay = false;

        /// <summary>
        /// -h does not stop the loop, so later switches are still parsed and can still throw.
        /// </summary>
        public static void GetOptions(string[] args, out bool showHelp)
        {
            showHelp = false;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "-h": showHelp = true; break;
                    case "-s": gameMode = Gamemode.SINGLE; break;
                    case "-c": gameMode = Gamemode.COMPUTER; break;
                    case "-m": gameMode = Gamemode.MULTIPLE; break;
                    case "-n": gameMode = Gamemode.NOVICE; break;
                    case "-1": input = Input.IBMKeyboardAndJoystick; break;
                    case "-2": input = Input.KeyboardAndJoystick; break;
                    case "-3": input = Input.IBMKeyboard; break;
                    case "-4": input = Input.Keyboard; break;
                    case "-q": SopDefs.AdditionalOptions.soundflag = false; break;
                    // ++i moves to the value before it is read, and the loop's own i++ then steps
                    // past it: with "-l 3" the level is 3 and parsing goes on after the 3.
                    case "-l": SopDefs.AdditionalOptions.level = Number(args, ++i, "-l", 0, 6); break;
                    case "-latency": SopDefs.AdditionalOptions.latency = Number(args, ++i, "-latency", 1, 100); break;
                    // -listen and -join both write host, so whichever comes last decides this
                    // side's role; a null host means this side waits for the peer.
                    case "-listen":
                        NetworkHelper.port = Number(args, ++i, "-listen", 1, 65535);
                        NetworkHelper.host = null;
                        Defs.Defs.networkAvailable = true;
                        break;
                    case "-join":
                        NetworkHelper.host = Value(args, ++i, "-join");
                        NetworkHelper.port = Number(args, ++i, "-join", 1, 65535);
                        Defs.Defs.networkAvailable = true;
                        break;
                    case "-ground": debugGround = true; break;
                    case "-sprites": debugDisplay = true; break;
                    default: throw new ArgumentException("unknown switch " + args[i]);
                }
            }
            // This is checked only after every switch is read, so -m may come before or after
            // -listen or -join.
            if (gameMode == Gamemode.MULTIPLE && !Defs.Defs.networkAvailable)
                throw new ArgumentException("-m needs -listen or -join");
        }

        /// <summary>
        /// i is already the index after the switch, so it equals args.Length when the switch is the
        /// last argument.
        /// </summary>
        private static string Value(string[] args, int i, string name)
        {
            if (i >= args.Length)
                throw new ArgumentException(name + " needs a value");
            return args[i];
        }

        private static int Number(string[] args, int i, string name, int min, int max)
        {
            int n;
            // A value that is not an integer and one outside min to max give the same message; "-l
            // 7" gives "-l takes a number from 0 to 6".
            if (!int.TryParse(Value(args, i, name), out n) || n < min || n > max)
                throw new ArgumentException(name + " takes a number from " + min + " to " + max);
            return n;
        }

        public static void ShowHelp()
        {
            Console.WriteLine("sopcs [switches]");
            Console.WriteLine("  -s  single player          -c  single player against the computer");
            Console.WriteLine("  -n  novice (single player with endless bullets and bombs, no birds or oxen)");
            Console.WriteLine("  -m  network play (needs -listen or -join)");
            Console.WriteLine("  -1  joystick with IBM keyboard   -2  joystick with non-IBM keyboard");
            Console.WriteLine("  -3  IBM keyboard only            -4  non-IBM keyboard only");
            Console.WriteLine("  -q  no sound");
            Console.WriteLine("  -l LEVEL           starting level, 0 to 6");
            Console.WriteLine("  -latency N         frames between two key exchanges in network play");
            Console.WriteLine("  -listen PORT       network play: wait for the peer on PORT (cyan)");
            Console.WriteLine("  -join HOST PORT    network play: join the peer at HOST and PORT (magenta)");
            Console.WriteLine("  -ground            ground viewer ('<' and '>' move, Escape leaves)");
            Console.WriteLine("  -sprites           sprite viewer (',' and '.' step, Escape leaves)");
            Console.WriteLine("  -h  this help");
        }

        /// <summary>
        /// True for -1 and -2 only. Without an input switch, input stays NOINPUT, and this and
        /// UseIbmKeyboard are both false.
        /// </summary>
        public static bool UseJoystick()
        {
            return input == Input.IBMKeyboardAndJoystick || input == Input.KeyboardAndJoystick;
        }

        public static bool UseIbmKeyboard()
        {
            return input == Input.IBMKeyboardAndJoystick || input == Input.IBMKeyboard;
        }

        public static bool IsMultiplayer()
        {
            return gameMode == Gamemode.MULTIPLE;
        }
    }
}
