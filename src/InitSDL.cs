/*
 * Sets up the SDL window, a 640x400 8-bit video mode, a set of named colour values and a sorted
 * table of sprite bitmaps, then serves sprites by type and frame indices. The constructor runs
 * Init, and its order matters: the screen must exist before colours are resolved against it.
 * Colour.black must also be set before LoadSprites uses it as the transparency key. SpriteData
 * builds a key from its arguments and looks it up in bitmapmap, which LoadSprites fills from file
 * names.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using sopcs.Defs;
using SdlDotNet.Core;
using SdlDotNet.Graphics;
using SdlDotNet.Input;

namespace sopcs
{
	public class InitSDL
	{
	#region Variables
        public const int screen_width = 640;
        public const int screen_height = 400;
        /// <summary>
        /// Game coordinates span 320x200 units, so each unit covers 2x2 screen pixels, which is the
        /// factor zoomx and zoomy return.
        /// </summary>
        public const int units_per_screen_width = 320;
        public const int units_per_screen_height = 200;

        public Surface screen = null;
        public SortedDictionary<Base36, CollisionSurface> bitmapmap = null;

        /// <summary>
        /// Pixel values for the 8-bit screen, resolved in Init; they stay zero until Init runs.
        /// </summary>
        public static class Colour {
            public static int black;
            public static int cyan;
            public static int magenta;
            public static int white;
            public static int green;
            public static int tan;
            public static int brown;
            public static int yellow;
        }
        
        #endregion

        #region Static Methods

        public static int zoomx() { return 2; }
        public static int zoomy() { return 2; }

        #endregion

        #region Constructors

        public InitSDL() {
            Init();
        }

        ~InitSDL() {
            DeInit();
        }

        #endregion

        public void Init()
        {
            Logger.WriteLine(GetType(), Priority.Low, "Initializing SDL...");

            this.bitmapmap = new SortedDictionary<Base36, CollisionSurface>();

            Video.WindowCaption = "Sopwith .NET";


            string iconPath = Title.GetTitlePath() + "/icon.ico";
            Icon icon = new Icon(iconPath, new Size(16, 16));
            Video.WindowIcon(icon);

            // A null surface means no video mode could be set, so Init stops here with an
            // exception before any colour or sprite is loaded.
            screen = Video.SetVideoMode(InitSDL.screen_width, InitSDL.screen_height, 8);
            if (screen == null) { throw new Exception("SDL SetVideoMode error!"); }

            Mouse.ShowCursor = false;

            // setup colours
            Colour.black = screen.GetColorValue(Color.FromArgb(0, 0, 0));
            Colour.cyan = screen.GetColorValue(Color.FromArgb(0, 255, 255));
            Colour.magenta = screen.GetColorValue(Color.FromArgb(255, 0, 255));
            Colour.white = screen.GetColorValue(Color.FromArgb(255, 255, 255));
            Colour.green = screen.GetColorValue(Color.FromArgb(0, 255, 0));
            Colour.tan = screen.GetColorValue(Color.FromArgb(192, 128, 128));
            Colour.brown = screen.GetColorValue(Color.FromArgb(128, 64, 0));
            Colour.yellow = screen.GetColorValue(Color.Yellow);

            if (Colour.tan == Color.Tan.ToArgb()) {
                Logger.WriteLine(GetType(), Priority.Low, "is the same!");
            }

            LoadSprites();
            Logger.WriteLine(GetType(), Priority.Low, "Done.\n");
        }

        /// <summary>
        /// The shorter overloads fill the omitted frame indices with 0.
        /// </summary>
        public CollisionSurface SpriteData(Spritetype spritetype, int a1) {
            return SpriteData(spritetype, a1, 0);
        }
        public CollisionSurface SpriteData(Spritetype spritetype, int a1, int a2) {
            return SpriteData(spritetype, a1, a2, 0);
        }

        public CollisionSurface SpriteData(Spritetype spritetype, int a1, int a2, int a3) {
            
            // TARGET sprites ignore the third index, so every value of a3 maps to the same bitmap.
            if (spritetype == Spritetype.TARGET)
                a3 = 0;

            Base36 key = new Base36(spritetype, (byte)a1, (byte)a2, (byte)a3);
            // A lookup succeeds only when this key compares equal to one built from a file name in
            // LoadSprites. A missing key is logged and returns null, so callers get no sprite
            // rather than an exception.
            try
            {
                return bitmapmap[key];
            }
            catch (Exception)
            {
                Logger.WriteLine(GetType(), Priority.Low, "did not find this in bitmapmap: " + key.ToString());
                return null;
            }
        }

        public void LoadSprites()
        {
            string[] sprite_paths = System.IO.Directory.GetFiles(Sprites.GetSpritePath(), "*.bmp");

            for (int i = 0; i < sprite_paths.Length; i++) {
                System.IO.FileInfo fi = new System.IO.FileInfo(sprite_paths[i]);
                Base36 key = new Base36(fi.Name);
                
                CollisionSurface cs = new CollisionSurface(sprite_paths[i]);
                cs.SourceColorKey = Color.FromArgb(Colour.black);
                bitmapmap[key] = cs;
            }
        }

        public void DeInit()
        {
            Events.QuitApplication();
        }

	}	
}
