// Stands in for SdlDotNet's Mouse (SdlDotNet is served by no registry here): the member that
// src/ calls, written on Tao.Sdl.
using Tao.Sdl;

namespace SdlDotNet.Input
{
    public static class Mouse
    {
        public static bool ShowCursor
        {
            set { Sdl.SDL_ShowCursor(value ? Sdl.SDL_ENABLE : Sdl.SDL_DISABLE); }
        }
    }
}
