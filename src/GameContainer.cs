using System;
using sopcs.Defs;

namespace sopcs
{
    static class GameContainer
    {
        public static Playerplane player;
        public static int savescore;
        public static Plane [] headplanes;


        /// <summary>
        /// This method has to be called prior to any other methods in order to allocate the Array of HeadPlanes
        /// </summary>
        public static void Init()
        {
            headplanes = new Plane[2];
        }

        /// <summary>
        /// restores a saved score and displays the scores of the head planes
        /// </summary>
        internal static void initscores(SdlDotNet.Graphics.Surface screen)
        {
            // Zero means no saved score, so a real score of zero is not restored.
            if (savescore != 0)
            {
                headplanes[0].score = savescore;
                savescore = 0;
            }
            GraphicsHelper.displayscore(screen, headplanes[0]);
            // Unlike updatescreen, this tests gameMode directly for the second player.
            if( Options.gameMode == Gamemode.MULTIPLE)
                GraphicsHelper.displayscore(screen, headplanes[1]);
        }
    }
}
