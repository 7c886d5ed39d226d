using System;
using System.IO;

namespace sopcs
{
    public static class Font
    {
        /// <summary>
        /// Eight rows of eight pixels for each of the 256 characters, bit 0 the leftmost pixel.
        /// </summary>
        public static readonly byte[,] s_font = Load();

        /// <summary>
        /// Reads the 8x8 PSF console font beside the program; it stores the leftmost pixel in
        /// the high bit, so each row is mirrored.
        /// </summary>
        private static byte[,] Load()
        {
            byte[] psf = File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "font.psf"));
            int header = 4;
            byte[,] font = new byte[256, 8];
            for (int c = 0; c < 256; c++)
            {
                for (int row = 0; row < 8; row++)
                {
                    byte pattern = psf[header + c * 8 + row];
                    byte mirrored = 0;
                    for (int bit = 0; bit < 8; bit++)
                        if ((pattern & (0x80 >> bit)) != 0)
                            mirrored |= (byte)(1 << bit);
                    font[c, row] = mirrored;
                }
            }
            return font;
        }
    }
}
