// Stands in for SdlDotNet's Events and Timer (SdlDotNet is served by no registry here): the
// members that src/ calls, written on Tao.Sdl.
using Tao.Sdl;

namespace SdlDotNet.Core
{
    public static class Events
    {
        public static void QuitApplication()
        {
            Sdl.SDL_Quit();
        }
    }

    public static class Timer
    {
        public static void Initialize()
        {
            Sdl.SDL_Init(Sdl.SDL_INIT_TIMER);
        }

        /// <summary>
        /// Milliseconds since SDL started.
        /// </summary>
        public static int TicksElapsed
        {
            get { return Sdl.SDL_GetTicks(); }
        }
    }
}
