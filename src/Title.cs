using System;
using System.IO;

namespace sopcs
{
    public static class Title
    {
        /// <summary>
        /// The run-length CGA picture of the title screen (see Program.displaytitlescreen).
        /// </summary>
        public static readonly byte[] titlescreen = File.ReadAllBytes(Path.Combine(GetTitlePath(), "titlescreen.bin"));

        /// <summary>
        /// The title tune in Tune's notation, and its tempo.
        /// </summary>
        public const string titlemusic = "C4/E4/G4/>C2/<R4/G4/>C1/";
        public const uint titletempo = 1440;

        /// <summary>
        /// The folder of titleAddition.bmp and icon.ico, beside the program.
        /// </summary>
        public static string GetTitlePath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "title");
        }
    }
}
