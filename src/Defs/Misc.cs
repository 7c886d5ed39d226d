using System;

namespace sopcs.Defs
{
    public static class Misc
    {
        /// <summary>
        /// Width of the world in game units; the ground holds one height for each x.
        /// </summary>
        public const int MAX_X = 3000;
        /// <summary>
        /// Ceiling of the world in game units.
        /// </summary>
        public const int MAX_Y = 200;
        public const int MIN_SPEED = 4;
        public const int MAX_SPEED = 8;
        /// <summary>
        /// Pixel row, counted up from the bottom of the screen, that closes the status band.
        /// </summary>
        public const int WINDOW_BORDER = 24;
        public const uint GAUGE_HEIGHT = 20;
        /// <summary>
        /// Frames a falling plane has counted when it starts to fall.
        /// </summary>
        public const int FALLCOUNT = 10;

        public static bool IsInstanceOf(Type type, object obj)
        {
            return type.IsInstanceOfType(obj);
        }

        /// <summary>
        /// The object itself when it is of the type, otherwise null.
        /// </summary>
        public static object DynamicCast(Type type, object obj)
        {
            return IsInstanceOf(type, obj) ? obj : null;
        }
    }
}
