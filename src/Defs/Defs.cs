namespace sopcs.Defs
{
    /// <summary>
    /// Layout of the status band: the minimap and the four gauges, in screen pixels.
    /// </summary>
    public static class Defs
    {
        /// <summary>
        /// Set when the switches name a network peer; the menu then offers M.
        /// </summary>
        public static bool networkAvailable = false;

        public static int mapscalex() { return 10; }
        public static int mapscaley() { return 10; }

        /// <summary>
        /// Left edge of the minimap, so that it is centred on the 640 pixel screen.
        /// </summary>
        public static int screen_center_x() { return (InitSDL.screen_width - Misc.MAX_X / mapscalex()) / 2; }

        public static int planesgaugex() { return screen_center_x() + Misc.MAX_X / mapscalex() + 10; }
        public static int fuelgaugex() { return planesgaugex() + 10; }
        public static int bombgaugex() { return fuelgaugex() + 10; }
        public static int ammogaugex() { return bombgaugex() + 10; }
    }
}
