using System.Collections.Generic;
using Tao.Sdl;

namespace sopcs
{
    public static class SopwithEvents
    {
        /// <summary>
        /// SDL events not yet taken by KeyboardHelper.
        /// </summary>
        public static List<Sdl.SDL_Event> events = new List<Sdl.SDL_Event>();

        public static void pollEvents()
        {
            Sdl.SDL_Event ev;
            while (Sdl.SDL_PollEvent(out ev) != 0)
                events.Add(ev);
        }
    }
}
