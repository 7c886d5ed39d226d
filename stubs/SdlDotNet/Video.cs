// Stands in for SdlDotNet's Video (SdlDotNet is served by no registry here): the members that
// src/ calls, written on Tao.Sdl.
using System;
using System.Drawing;
using Tao.Sdl;

namespace SdlDotNet.Graphics
{
    public static class Video
    {
        /// <summary>
        /// Caption and icon are set before the mode, so the video subsystem starts on first use.
        /// </summary>
        private static void Initialize()
        {
            if (Sdl.SDL_WasInit(Sdl.SDL_INIT_VIDEO) == 0 && Sdl.SDL_Init(Sdl.SDL_INIT_VIDEO) != 0)
                throw new Exception("SDL: " + Sdl.SDL_GetError());
        }

        public static string WindowCaption
        {
            set
            {
                Initialize();
                Sdl.SDL_WM_SetCaption(value, value);
            }
        }

        public static void WindowIcon(Icon icon)
        {
            Initialize();
            Sdl.SDL_WM_SetIcon(new Surface(icon.ToBitmap()).Handle, null);
        }

        public static Surface SetVideoMode(int width, int height, int bitsPerPixel)
        {
            Initialize();
            return new Surface(Sdl.SDL_SetVideoMode(width, height, bitsPerPixel, Sdl.SDL_SWSURFACE));
        }
    }
}
