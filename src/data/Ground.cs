namespace sopcs.data
{
    public static class Ground
    {
        /// <summary>
        /// (x, height) points of the undamaged ground; the heights between two points lie on
        /// the straight line that joins them. The four runways (588, 1270, 1720, 2456) are flat,
        /// and so is the ground under the two oxen (1376 and 1608).
        /// </summary>
        private static readonly int[,] outline = {
            { 0, 70 }, { 60, 80 }, { 130, 55 }, { 180, 45 }, { 240, 50 }, { 300, 40 },
            { 360, 60 }, { 420, 50 }, { 480, 60 }, { 530, 40 }, { 660, 40 }, { 720, 55 },
            { 780, 45 }, { 860, 60 }, { 920, 50 }, { 1000, 75 }, { 1080, 60 }, { 1180, 40 },
            { 1345, 40 }, { 1360, 64 }, { 1400, 64 }, { 1460, 50 }, { 1520, 60 }, { 1590, 75 },
            { 1630, 75 }, { 1650, 45 }, { 1790, 45 }, { 1840, 60 }, { 1900, 50 }, { 1980, 70 },
            { 2060, 55 }, { 2140, 45 }, { 2220, 60 }, { 2300, 45 }, { 2360, 40 }, { 2530, 40 },
            { 2580, 60 }, { 2640, 50 }, { 2720, 65 }, { 2800, 50 }, { 2900, 75 }, { 2999, 70 }
        };

        public static readonly int[] originalground = Join();

        private static int[] Join()
        {
            int[] ground = new int[Defs.Misc.MAX_X];
            for (int i = 0; i + 1 < outline.GetLength(0); i++)
            {
                int x0 = outline[i, 0], h0 = outline[i, 1], x1 = outline[i + 1, 0], h1 = outline[i + 1, 1];
                for (int x = x0; x <= x1; x++)
                    ground[x] = h0 + (h1 - h0) * (x - x0) / (x1 - x0);
            }
            return ground;
        }
    }
}
