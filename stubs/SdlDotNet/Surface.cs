// Stands in for SdlDotNet's Surface (SdlDotNet is served by no registry here): the members that
// src/ calls, written on Tao.Sdl.
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using Tao.Sdl;

namespace SdlDotNet.Graphics
{
    /// <summary>
    /// Unlike SdlDotNet's Surface, which is disposable and frees its SDL surface when disposed,
    /// this stub has no Dispose or finalizer, so the native surface behind a handle is never freed
    /// by this class.
    /// </summary>
    public class Surface
    {
        private IntPtr handle;

        public Surface(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                throw new Exception("SDL: " + Sdl.SDL_GetError());
            this.handle = handle;
        }

        public Surface(string file) : this(Sdl.SDL_LoadBMP(file))
        {
        }

        public Surface(Bitmap bitmap) : this(LoadBmp(bitmap))
        {
        }

        private static IntPtr LoadBmp(Bitmap bitmap)
        {
            MemoryStream stream = new MemoryStream();
            bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
            byte[] bytes = stream.ToArray();
            IntPtr mem = Marshal.AllocHGlobal(bytes.Length);
            Marshal.Copy(bytes, 0, mem, bytes.Length);
            IntPtr surface = Sdl.SDL_LoadBMP_RW(Sdl.SDL_RWFromMem(mem, bytes.Length), 1);
            Marshal.FreeHGlobal(mem);
            return surface;
        }

        // Tao's SDL_Surface is laid out for 32-bit pointers, so the native fields are read at
        // their real offsets.
        private IntPtr Format { get { return Marshal.ReadIntPtr(handle, IntPtr.Size); } }
        public IntPtr Handle { get { return handle; } }
        public int Width { get { return Marshal.ReadInt32(handle, 2 * IntPtr.Size); } }
        public int Height { get { return Marshal.ReadInt32(handle, 2 * IntPtr.Size + 4); } }
        public int Pitch { get { return (ushort)Marshal.ReadInt16(handle, 2 * IntPtr.Size + 8); } }
        private int PixelsOffset { get { return (2 * IntPtr.Size + 10 + IntPtr.Size - 1) / IntPtr.Size * IntPtr.Size; } }
        public IntPtr Pixels { get { return Marshal.ReadIntPtr(handle, PixelsOffset); } }
        public int BytesPerPixel { get { return Marshal.ReadByte(Format, IntPtr.Size + 1); } }

        public bool MustLock
        {
            get
            {
                int flags = Marshal.ReadInt32(handle, 0);
                int offset = Marshal.ReadInt32(handle, PixelsOffset + IntPtr.Size);
                return offset != 0 || (flags & (Sdl.SDL_HWSURFACE | Sdl.SDL_ASYNCBLIT | Sdl.SDL_RLEACCEL)) != 0;
            }
        }

        public void Lock()
        {
            Sdl.SDL_LockSurface(handle);
        }

        public void Unlock()
        {
            Sdl.SDL_UnlockSurface(handle);
        }

        public int GetColorValue(Color color)
        {
            return Sdl.SDL_MapRGB(Format, color.R, color.G, color.B);
        }

        public void Fill(Color color)
        {
            Sdl.SDL_Rect all = new Sdl.SDL_Rect(0, 0, (short)Width, (short)Height);
            Sdl.SDL_FillRect(handle, ref all, GetColorValue(color));
        }

        public void Draw(Point point, Color color)
        {
            Sdl.SDL_Rect dot = new Sdl.SDL_Rect((short)point.X, (short)point.Y, 1, 1);
            Sdl.SDL_FillRect(handle, ref dot, GetColorValue(color));
        }

        public unsafe Color GetPixel(Point point)
        {
            Lock();
            byte* p = (byte*)Pixels.ToPointer() + point.Y * Pitch + point.X * BytesPerPixel;
            int value;
            switch (BytesPerPixel)
            {
                case 1: value = *p; break;
                case 2: value = *(ushort*)p; break;
                case 3: value = p[0] | p[1] << 8 | p[2] << 16; break;
                default: value = *(int*)p; break;
            }
            Unlock();
            byte r, g, b;
            Sdl.SDL_GetRGB(value, Format, out r, out g, out b);
            return Color.FromArgb(255, r, g, b);
        }

        public Color SourceColorKey
        {
            set { Sdl.SDL_SetColorKey(handle, Sdl.SDL_SRCCOLORKEY, GetColorValue(value)); }
        }

        public void Blit(Surface source, Point destination)
        {
            Sdl.SDL_Rect from = new Sdl.SDL_Rect(0, 0, (short)source.Width, (short)source.Height);
            Sdl.SDL_Rect to = new Sdl.SDL_Rect((short)destination.X, (short)destination.Y, 0, 0);
            Sdl.SDL_BlitSurface(source.handle, ref from, handle, ref to);
        }

        public void Update()
        {
            Sdl.SDL_Flip(handle);
        }

        public void SaveBmp(string file)
        {
            Sdl.SDL_SaveBMP(handle, file);
        }

        public Bitmap Bitmap
        {
            get
            {
                string file = Path.GetTempFileName();
                SaveBmp(file);
                Bitmap bitmap = new Bitmap(new MemoryStream(File.ReadAllBytes(file)));
                File.Delete(file);
                return bitmap;
            }
        }
    }
}
