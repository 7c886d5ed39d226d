using System.Collections.Generic;
using Tao.Sdl;

namespace sopcs
{
    public static class SopwithEvents
    {
        /// <summary>
        /// SDL key events not yet taken by KeyboardHelper.
        /// </summary>
        public static List<Sdl.SDL_Event> events = new List<Sdl.SDL_Event>();

        /// <summary>
        /// Keeps the key-downs and key-ups, the only events KeyboardHelper takes; SDL's other
        /// events are dropped.
        /// </summary>
        public static void pollEvents()
        {
            Sdl.SDL_Event ev;
            while (Sdl.SDL_PollEvent(out ev) != 0)
                if (ev.type == Sdl.SDL_KEYDOWN || ev.type == Sdl.SDL_KEYUP)
                    events.Add(ev);
        }
    }
}
