/*
 * Holds game-wide settings and running state as static fields and constants, read and changed by
 * the drawing and object code, such as the frame counter used by birds and targets and the
 * gameover flag checked by the screen update.
 */
using System;

namespace sopcs.Defs
{
    static class SopDefs
    {

        public static UInt32 speed = 18;


        public static int version = 2;

        public static UInt64 processedtimerticks = 0;
        public static int framecounter = 0;


        public const uint singleplayermaxlives = 5;

        public static int historykeys = 0;

        public const int computerplayers = 0;

        public static bool gameover;

        public static bool complementsprites = false;


        public static short randv;

        public static int maxplanes = 8;
	    public static int remoteplanes=0;
        public static bool fixedorder = false;
	    /// <summary>
	    /// Computed once at type initialization from maxplanes above, giving 7; later changes to
	    /// maxplanes do not update it.
	    /// </summary>
	    public static int maxremoteplanes=maxplanes-1;

        public static bool exiting = false;

        public static class AdditionalOptions
        {
            public static int latency = 1;
            public static bool soundflag = true;
            public static int level = 0;
        }
        public static int minspeed;
	    public static int maxspeed;
	    public static int targetrange2;
        public static Gamestatus gamestatus;

        public static int latencycount;

        public static int collxadj, collyadj;

        public static int lastkey;
    }
}
