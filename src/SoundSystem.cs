using System;

namespace sopcs
{
    public enum Soundevent { TARGET_FIRED, PLANE_FIRED, EXPLOSION }

    /// <summary>
    /// From the lowest to the highest: a sound is refused while a higher one plays.
    /// </summary>
    public enum SOUND_PRIORITY { NONE, FIRING, BOMB_FALLING, PLANE_FALLING, EXPLOSION }

    /// <summary>
    /// One tone at a time, given as a divisor of the PC timer clock (1193182 Hz); 0 is silence.
    /// soundadjust picks the tone once per timer tick.
    /// </summary>
    public class SoundSystem
    {
        /// <summary>
        /// The divisor that sounds now.
        /// </summary>
        public static ushort divisor = 0;

        private static Tune tune = null;
        private static SOUND_PRIORITY eventpriority = SOUND_PRIORITY.NONE;
        private static ushort eventdivisor;
        private static int eventticks = 0;
        private static SWObject toneobject = null;
        private static SOUND_PRIORITY tonepriority = SOUND_PRIORITY.NONE;

        /// <summary>
        /// Divisor and length in ticks of each event's sound.
        /// </summary>
        private static ushort[] eventdivisors = { 2000, 1500, 9000 };
        private static int[] eventlengths = { 1, 1, 4 };

        private static SOUND_PRIORITY playing()
        {
            SOUND_PRIORITY p = eventticks > 0 ? eventpriority : SOUND_PRIORITY.NONE;
            if (toneobject != null && toneobject.hastone && tonepriority > p)
                p = tonepriority;
            return p;
        }

        /// <summary>
        /// Takes a short sound unless a higher one plays; returns whether it was taken.
        /// A divisor of 0 takes the event's own tone.
        /// </summary>
        public static bool requestsoundevent(Soundevent soundevent, SOUND_PRIORITY priority, int tone)
        {
            if (priority < playing())
                return false;
            eventpriority = priority;
            eventdivisor = tone != 0 ? (ushort)tone : eventdivisors[(int)soundevent];
            eventticks = eventlengths[(int)soundevent];
            return true;
        }

        /// <summary>
        /// An object with a tone (a falling bomb or plane) asks for it each frame; the highest
        /// one sounds, moving by its tonechange each tick until its stopsound.
        /// </summary>
        public static void requesttone(SWObject obj, SOUND_PRIORITY priority)
        {
            if (toneobject == null || !toneobject.hastone || priority >= tonepriority)
            {
                toneobject = obj;
                tonepriority = priority;
            }
        }

        public void playtune(Tune theTune)
        {
            tune = theTune;
        }

        /// <summary>
        /// Called once per timer tick: the tune when one plays, else the highest sound asked for.
        /// </summary>
        public static void soundadjust()
        {
            if (tune != null)
            {
                divisor = (ushort)tune.nexttick();
            }
            else if (eventticks > 0 && eventpriority >= playing())
            {
                eventticks--;
                divisor = eventdivisor;
            }
            else if (toneobject != null && toneobject.hastone)
            {
                toneobject.tonefreq = (ushort)(toneobject.tonefreq + toneobject.tonechange);
                divisor = toneobject.tonefreq;
            }
            else
            {
                eventticks = 0;
                toneobject = null;
                divisor = 0;
            }
        }

        public void clearsounds()
        {
            tune = null;
            eventticks = 0;
            toneobject = null;
            divisor = 0;
        }
    }
}
