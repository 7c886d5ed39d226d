using System;
using System.IO;

namespace sopcs
{
    public static class Sprites
    {
        /// <summary>
        /// The folder of the sprite files, beside the program.
        /// </summary>
        public static string GetSpritePath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "sprites");
        }
    }
}
