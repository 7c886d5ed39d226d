/*
 * Renders each frame onto an SDL surface by writing pixels directly. updatescreen clears the
 * screen, draws the scaled overview map and every visible object sprite, then the ground, sky
 * line, scores and the local player's gauges, and finally presents the surface. Game coordinates
 * grow upward and are turned into screen pixels through a camera that follows
 * GameContainer.player, scaled by the zoom factors. Map and gauge drawing go through putpixel,
 * which counts rows up from screen row 399, while putpixel_ clips to the surface and writes the
 * raw colour, so its callers must lock surfaces that need it.
 */
using System;
using System.Drawing;
using SdlDotNet;
using SdlDotNet.Core;
using SdlDotNet.Graphics;
using System.Text;
using sopcs.Defs;
using System.Diagnostics;
using Tao.Sdl;

namespace sopcs
{
    public static class GraphicsHelper
    {
        #region Nested Enums

        public enum Drawcharmode { BLACK_BACKGROUND, TRANSPARENT_BACKGROUND, XOR_CHARACTER }
        #endregion

        public static int FuelGaugeColor = InitSDL.Colour.tan;
        public static int LifeGaugeColor = InitSDL.Colour.white;
        public static int GroundColor = InitSDL.Colour.white;
        public static int AmmoGaugeColor = InitSDL.Colour.white;

        /// <summary>
        /// Picks one of four 2-bit pixels from a CGA byte, index 0 being the top two bits: for
        /// 0xE4, indices 0 to 3 give white, magenta, cyan and black.
        /// </summary>
        public static int cgapixel(byte quad, int index)
        {
            int a = (3 - index) * 2;
            switch (((3 << a) & quad) >> a)
            {
                case 0: return InitSDL.Colour.black;
                case 1: return InitSDL.Colour.cyan;
                case 2: return InitSDL.Colour.magenta;
                case 3: return InitSDL.Colour.white;
                default:
                    throw new Exception("must never happen!");
            }
        }

        public static void ClearScreen( Surface screen)
        {
            if (screen.MustLock)
                screen.Lock();

            screen.Fill(Color.Black);
            if (screen.MustLock)
                screen.Unlock();

        }

        /// <summary>
        /// Draws an 8 by 8 glyph from Font.s_font, one byte per row with bit 0 as the leftmost
        /// column. BLACK_BACKGROUND also paints clear bits black, TRANSPARENT_BACKGROUND leaves
        /// them untouched, and XOR_CHARACTER falls into the default case and draws nothing. The
        /// surface is not locked here.
        /// </summary>
        public static void drawchar( Surface screen, int x, int y, int colour, Drawcharmode mode, char character)
        {
            switch (mode)
            {
                default: return;
                case Drawcharmode.BLACK_BACKGROUND:
                    for (int by = 0; by < 8; by++)
                    {
                        byte pattern = Font.s_font[character, by];
                        for (int bx = 0; bx < 8; bx++)
                            if ((pattern & (1 << bx)) != 0)
                                putpixel_(screen, x + bx, y + by, colour);
                            else
                                putpixel_(screen, x + bx, y + by, InitSDL.Colour.black);
                    }
                    break;
                case Drawcharmode.TRANSPARENT_BACKGROUND:
                    for (int y1 = 0; y1 < 8; y1++)
                    {
                        byte b = Font.s_font[character, y1];
                        for (int x1 = 0; x1 < 8; x1++)
                            if ((b & (1 << x1)) != 0)
                                putpixel_(screen, x + x1, y + y1, colour);
                    }
                    break;
            }
        }
        /// <summary>
        /// draws a string into the screen, 8 pixels per character. Handle with care!
        /// </summary>
        public static void drawstr(Surface screen, int x, int y, int colour, Drawcharmode mode, string theString)
        {
            // An empty string returns before locking. Characters advance 8 pixels each with no
            // wrapping, and pixels past the surface edge are dropped by putpixel_.
            if (theString.Length == 0)
                return;
            if (screen.MustLock)
                screen.Lock();
            foreach (char c in theString)
            {
                drawchar(screen, x, y, colour, mode, c);
                x += 8;
            }
            if (screen.MustLock)
                screen.Unlock();

        }

        /// <summary>
        /// Drops pixels outside the surface, then writes c as is at y times Pitch plus x times
        /// bytes per pixel. c must therefore already be in the surface's pixel format, and the
        /// caller must hold the lock when MustLock is set. Pixels of 1, 2 and 4 bytes are written;
        /// 3-byte surfaces throw NotSupportedException, and other sizes fail a debug assertion and
        /// return.
        /// </summary>
        public static unsafe void putpixel_(Surface buffer, int x, int y, int c)
        {
            if (x < 0 || y < 0 || x >= buffer.Width || y >= buffer.Height)
                return;

            int bb = buffer.BytesPerPixel;
            byte* p = (byte*)buffer.Pixels.ToPointer() + (y * buffer.Pitch + x * bb);
            int* pi = (int*)p;
            switch (bb)
            {
                default:
                    Debug.Assert(false);
                    return;
                case 1:
                    *p = (byte)c;
                    break;
                case 2:
                    short* p2 = (short*)p;
                    *p2 = (short)c;
                    break;
                case 3:
                    if (sopcs.SDLHelper.IsBigEndian)
                    {
                        throw new NotSupportedException("24 bit surfaces are not supported");
                    }
                    else
                    {
                        throw new NotSupportedException("24 bit surfaces are not supported");
                    }
                case 4:
                    *pi = c;
                    break;
            }
        }

        public static void InitScreen( Surface screen)
        {
            if (screen.MustLock)
                screen.Lock();

            screen.Fill(Color.Black);
            if (screen.MustLock)
                screen.Unlock();
        }
       
        /// <summary>
        /// Nothing drawn earlier becomes visible until Update presents the surface.
        /// </summary>
        public static void DisplayScreen(Surface screen)
        {
            screen.Update();
        }

        internal static void initdisplay(Surface screen)
        {
            ClearScreen(screen);
            GameContainer.initscores(screen);
        }

        public static void displayscore( Surface screen, Plane plane)
        {
            // Pads the score with spaces to six characters so that, on the black background, a
            // shorter score erases the digits of a longer previous one; 150 is drawn as "150   ".
            // Cyan planes draw at x 32, all others 56 pixels further right, on the bottom 8 rows.
            StringBuilder s = new StringBuilder(plane.score.ToString());
            while (s.Length < 6)
                s.Append(' ');

            drawstr(screen, 32 + (plane.colour == InitSDL.Colour.cyan ? 0 : 56), InitSDL.screen_height - 8, plane.colour,
                    GraphicsHelper.Drawcharmode.BLACK_BACKGROUND, s.ToString());
        }
        
        #region Coordinate Converters
        public static Point GameCoordinate2ScreenCoordinate( SWObject obj )
        {
            return GameCoordinate2ScreenCoordinate( obj.x.integer, obj.y.integer);
        }
        public static Point GameCoordinate2ScreenCoordinate(int x, int y)
        {
            return new Point((x - screenleft()) * InitSDL.zoomx(), GameYCoordinate2ScreenYCoordinate( y));

        }

        /// <summary>
        /// Game y grows upward and screen y downward, so the scaled offset above the camera bottom
        /// is subtracted from the screen height, less one more zoomy so a unit at screendown fills
        /// the last band of rows. With a height of 400 and zoomy 2, a y ten units above screendown
        /// lands on row 378.
        /// </summary>
        public static int GameYCoordinate2ScreenYCoordinate( int y)
        {
           return InitSDL.screen_height - InitSDL.zoomy() - (y - screendown()) * InitSDL.zoomy();
        }
        #endregion
        /// <summary>
        /// Order matters: the map and sprites are drawn first, the ground is then drawn over them,
        /// and text and gauges come last.
        /// </summary>
        internal static void updatescreen( InitSDL mySdl, DataContainer dataContainer)
        {
            InitScreen(mySdl.screen);

            #region Draw Map
            drawmapground( mySdl.screen);
            foreach (SWObject swo in dataContainer.ObjectList)
            {
                if (onscreen(swo))
                {
                    putimage(GameCoordinate2ScreenCoordinate(swo),
                        swo.sprite,
                        mySdl.screen,
                        swo.width,
                        swo.height);
                }
                if (swo.onmap())
                {
                    // Clamps the object's position into the world, takes its centre by adding half
                    // the width and subtracting half the height, and divides by the map scales; x
                    // is offset by the map's left edge, and drawmapobject flips y.
                    drawmapobject(mySdl.screen, Defs.Defs.screen_center_x() + ((Math.Max(0, Math.Min(Misc.MAX_X - 1, swo.x.integer))) + (swo.width / 2)) / (Defs.Defs.mapscalex()),
                        ((Math.Max(0, Math.Min(Misc.MAX_Y - 1, swo.y.integer))) - (swo.height / 2)) / (Defs.Defs.mapscaley()), swo.colour);
                }
            }
            #endregion
            #region Draw Screen Output
            int screendown_ = screendown();

            drawground(mySdl.screen, dataContainer, screenleft(), screendown_);
            DrawSky(mySdl.screen, screendown_);
            displayscore(mySdl.screen, GameContainer.headplanes[0]);

            if (Options.IsMultiplayer())
                displayscore(mySdl.screen, GameContainer.headplanes[1]);

            displayplanesgauge(mySdl.screen, GameContainer.player);
            displayfuelgauge(mySdl.screen, GameContainer.player);
            displaybombgauge(mySdl.screen, GameContainer.player);
            displayammogauge(mySdl.screen, GameContainer.player);

            // Centres the seven 8-pixel characters of "THE END" by starting 28 pixels left of the
            // middle.
            if (SopDefs.gameover)
                GraphicsHelper.drawstr(mySdl.screen, InitSDL.screen_width / 2 - 7 * 8 / 2, InitSDL.screen_height / 2 - 4, InitSDL.Colour.magenta, Drawcharmode.TRANSPARENT_BACKGROUND, "THE END");

            DisplayScreen(mySdl.screen);
            #endregion
        }

        #region Drawing

        /// <summary>
        /// Locks once around the whole ground walk, because the inner overload writes with
        /// putpixel_ and does no locking.
        /// </summary>
        public static void drawground( Surface screen, DataContainer container, int screenleft, int screendown)
        {
            if (screen.MustLock)
                screen.Lock();
            drawground(screen, container.ground, screenleft, screendown);
            if (screen.MustLock)
                screen.Unlock();
        }

        private static void DrawSky(Surface screen, int screendown)
        {
            if (screen.MustLock)
                screen.Lock();
            for (int x = 0; x < InitSDL.screen_width; x++)
            {
                // Draws a dashed line, green on odd columns and black on even ones, at the height
                // of the world's top edge MAX_Y relative to the camera bottom.
                putpixel(screen, x, (Misc.MAX_Y - screendown) * InitSDL.zoomy(), ((x & 1) == 1) ? InitSDL.Colour.green : InitSDL.Colour.black);
            }
            if (screen.MustLock)
                screen.Unlock();
        }

        private static void drawgroundnew(Surface screen, int[] screenground, int screenleft, int screendown)
        {
            int prevh = screenground[screenleft] - screendown;
            int tmpLevel = screenground[screenleft] - screendown;
            for (int x = 0; x < InitSDL.screen_width; )
            {
                int z = tmpLevel;
                tmpLevel = screenground[screenleft++] - screendown;
                for (int dd = 0; dd < InitSDL.zoomx(); dd++)
                {
                    prevh = tmpLevel;
                    if (tmpLevel == prevh)
                    {
                        putpixel_(screen, x, InitSDL.screen_height - (1 + prevh) * InitSDL.zoomy(), GroundColor);
                    }
                    if (z != prevh && z != prevh - 1 && z != prevh + 1)
                    {
                        if (z >= prevh) // graduations now necessary
                        {
                            for (int i = z - 1; i > prevh; i--)
                            {
                                int pos = InitSDL.screen_height - (1 + i) * InitSDL.zoomy();
                                putpixel_(screen, x, pos, GroundColor);
                                putpixel_(screen, x, pos + 1, GroundColor);
                            }
                        }
                    }
                    x++;
                }
            }
        }

        private static void DrawScaledGround(Surface screen, int[] screenground, int screenleft, int screendown)
        {
            for (int x = 0; x < InitSDL.screen_width; x++)
            {
                putpixel_(screen, x, screenground[screenleft + x], GroundColor);
            }

    
        }
        
        /// <summary>
        /// Draws one ground column for every zoomx pixel columns, starting at screenleft, with
        /// heights taken relative to the camera bottom. prevh holds the last drawn height: an equal
        /// height draws one pixel, and a change steps prevh one unit at a time toward the new
        /// height, filling that unit's zoomy rows so that slopes join up as vertical runs. With
        /// zoomy 2, a rise from 3 to 5 fills rows height-8 to height-11, and the next pixel column
        /// draws flat at height-12.
        /// </summary>
        private static void drawground(Surface screen, int[] screenground, int screenleft, int screendown)
        {
            int prevh = screenground[screenleft] - screendown; // firstground height but with height adjustment
            int z;
            for (int x = 0; x < InitSDL.screen_width; )
            {
                z = screenground[screenleft++] - screendown;
                for (int d = 0; d < InitSDL.zoomx(); d++)
                {
                    if (z == prevh)
                        putpixel_(screen, x, InitSDL.screen_height - (1 + prevh) * InitSDL.zoomy(), GroundColor);
                    else if (z > prevh)
                        do
                        {
                            for (int y = (1 + prevh) * InitSDL.zoomy(); y < (2 + prevh) * InitSDL.zoomy(); y++)
                                putpixel_(screen, x, InitSDL.screen_height - y, GroundColor);
                        } while ((++prevh) != z);
                    else
                        do
                        {
                            for (int y = (1 + prevh) * InitSDL.zoomy(); y > prevh * InitSDL.zoomy(); y--)
                                putpixel_(screen, x, InitSDL.screen_height - y, GroundColor);
                        } while ((--prevh) != z);
                    x++;
                }
            }
        }

        /// <summary>
        /// Repeats the drawground walk over all of screenGround from index 0, with no camera
        /// offset, but records one screen row per pixel column instead of drawing. On a slope, an
        /// entry keeps only the last row written, one pixel short of the new level's row, and the
        /// remaining pixel columns of that ground column hold the level row itself.
        /// </summary>
        public static void AssignDrawGround(int[] screenGround, int screenGroundSize, out int[] drawnGround, out int drawnGroundSize)
        {
            drawnGroundSize = (screenGroundSize) * InitSDL.zoomx();
            drawnGround = new int[drawnGroundSize];
            int index = 0;
            int prevh = screenGround[index]; // firstground height
            int z;
            for (int x = 0; x < drawnGroundSize; )
            {
                z = screenGround[index++];
                for (int y = 0; y < InitSDL.zoomx(); y++)
                {
                    if (z == prevh)
                        drawnGround[x] = InitSDL.screen_height - (1 + prevh) * InitSDL.zoomy();
                    else if (z > prevh)
                        do
                        {
                            for (int yy = (1 + prevh) * InitSDL.zoomy(); yy < (2 + prevh) * InitSDL.zoomy(); yy++)
                                drawnGround[x] = InitSDL.screen_height - yy;
                        } while ((++prevh) != z);
                    else
                        do
                        {
                            for (int yy = (1 + prevh) * InitSDL.zoomy(); yy > prevh * InitSDL.zoomy(); yy--)
                                drawnGround[x] = InitSDL.screen_height - yy;
                        } while ((--prevh) != z);
                    x++;
                }
            }

        }

        private static void drawgroundnewBroken(Surface screen, int[] screenground, int screenleft, int screendown)
        {
            System.IO.StreamWriter w = System.IO.File.AppendText("new.txt");

            int prevh = -1; // <0 means irreleveant value

            for (int x = 0; x < InitSDL.screen_width; x++)
            {
                for (int d = 1; d <= InitSDL.zoomx(); d++)
                {
                    int z = screenground[screenleft++] - screendown;
                    if (x == 0)
				        prevh = z;
				
			        putpixel_(screen, x, InitSDL.screen_height - ( 1 + z) * InitSDL.zoomy(), GroundColor);
                    w.WriteLine("x/y:"+x+"/"+(InitSDL.screen_height - (1 + z) * InitSDL.zoomy()));

			        if (prevh != z && prevh != z - 1 && prevh != z + 1)
			        {
				        if (prevh < z) // gradiation 
				        {
					        for (int y = prevh + 1; y < z; y++)
					        {
						        putpixel_(screen, x, InitSDL.screen_height - ( 1 + y) * InitSDL.zoomy(), GroundColor);
					        }
				        }
				        else
				        {
					        for (int y = prevh - 1; y > z; y--)
					        {
						        putpixel_(screen, x, InitSDL.screen_height - (1 + y) * InitSDL.zoomy(), GroundColor);
					        }
				        }
			        }
			        prevh = z;

                }
            }
		    w.Close();
        }

        private static void drawmapobject(Surface screen, int x, int y, int c)
        {
            putpixel_(screen, x, 399 - y, c);
        }

        /// <summary>
        /// Blits the whole sprite with its top-left corner at the given screen point.
        /// </summary>
        private static void putimage(Point coordinate, Surface spriteToPut, Surface screen, int notUsed1, int notUsed2)
        {
            screen.Blit(spriteToPut,coordinate);
        }
        private static void putimage(int x, int y, IntPtr src, Surface screen, int notUsed1, int notUsed2)
        {
            Logger.WriteLine(typeof(GraphicsHelper), Priority.Low, "putimage not nice implemented");
            Sdl.SDL_Rect dest = new Sdl.SDL_Rect();
            Sdl.SDL_Rect src_temp= new Sdl.SDL_Rect();
            IntPtr dst = screen.Handle;

            // Sets where we want to blit this sprite to, and puts us in the game window plane.
            dest.x = (short)x;
            dest.y = (short)(InitSDL.screen_height - InitSDL.zoomy() - y);

            Sdl.SDL_BlitSurface(src, ref src_temp, dst, ref dest);
        }
        #endregion
        #region private methods

        /// <summary>
        /// Works in screen pixels, with y measured upward from the camera bottom and obj.y as the
        /// object's top edge. An object counts as visible when its right edge passes 0, its left
        /// edge is before screen_width, its top is above 0 and its bottom is below 399. An object
        /// without a sprite never counts as on screen.
        /// </summary>
        public static bool onscreen (SWObject obj )
        {
            int x = (obj.x.integer - screenleft()) * InitSDL.zoomx();
            int y = (obj.y.integer - screendown()) * InitSDL.zoomy();

            return x + obj.width * InitSDL.zoomx() > 0 && x < InitSDL.screen_width && y > 0 && y - obj.height * InitSDL.zoomy() < 399 && obj.sprite != null;
        }

        /// <summary>
        /// Camera bottom: the player's y minus half of the screen height in units plus one plane
        /// height, which keeps the player near mid-screen; the result is clamped at 0 but has no
        /// upper limit.
        /// </summary>
        static int screendown()
        {
            return Math.Max(0, GameContainer.player.y.integer - (InitSDL.units_per_screen_height + Plane.PLANE_HEIGHT) / 2);
        }
        /// <summary>
        /// Camera left edge, centring the plane and clamped to the range 0 to MAX_X less one screen
        /// width of units; with 320 units per screen and a plane width of 16, a player at x 1000
        /// gives 848.
        /// </summary>
        static int screenleft()
        {
            return Math.Max(0, Math.Min(GameContainer.player.x.integer - (InitSDL.units_per_screen_width - Plane.PLANE_WIDTH) / 2, (Misc.MAX_X - InitSDL.units_per_screen_width)));
        }

        /// <summary>
        /// paints the whole map in the upper corning of the screen
        /// </summary>
        private static void drawmapground(Surface surface)
        {
            int prevh = 0;
            int c = 0;
            int highest = 0;
            int mapx = Defs.Defs.screen_center_x();

            // Every mapscalex columns of the original ground become one map column showing their
            // highest point divided by mapscaley; with mapscalex 4 and mapscaley 3, heights 10,
            // 12, 30 and 9 give 10. Columns after the last full group are not drawn.
            for (int x = 0; x < Misc.MAX_X; x++)
            {
                highest = Math.Max(data.Ground.originalground[x], highest);
                c++;

                // accumulates the highest ground of mapscalex columns into one variable to scale it
                if (c == Defs.Defs.mapscalex())
                {

                    highest /= Defs.Defs.mapscaley();

                    // Joins this column to the previous one by drawing each height in between, so
                    // cliffs show as vertical lines; a pixel at height 0 is also drawn for every
                    // column.
                    if (highest == prevh)
                        putpixel(surface, mapx, highest, InitSDL.Colour.green);
                    else if (highest > prevh)
                        do
                        {
                            putpixel(surface, mapx, ++prevh, InitSDL.Colour.green);
                        } while (prevh != highest);
                    else
                        do
                        {
                            putpixel(surface, mapx, --prevh, InitSDL.Colour.green);
                        } while (prevh != highest);
                    prevh = highest;

                    putpixel(surface, mapx, 0, InitSDL.Colour.green);

                    mapx++;
                    highest = c = 0;
                }

            }
            // Draws the map's left and right edges up to the scaled world height, then a
            // full-width line at height WINDOW_BORDER.
            prevh = 0;
            for (; prevh <= Misc.MAX_Y / Defs.Defs.mapscaley(); prevh++)
            {
                putpixel(surface, Defs.Defs.screen_center_x(), prevh, InitSDL.Colour.green);
                putpixel(surface, mapx, prevh, InitSDL.Colour.green);
            }
            for (int x = 0; x < InitSDL.screen_width; x++)
                putpixel(surface, x, Misc.WINDOW_BORDER, InitSDL.Colour.green);
        }

        /// <summary>
        /// Unlike putpixel_, y counts upward from screen row 399, and the surface is locked around
        /// each single pixel.
        /// </summary>
        private static void putpixel(Surface screen, int x, int y, int c)
        {
            if (screen.MustLock)
                screen.Lock();
            putpixel_(screen, x, 399 - y, c);
            if (screen.MustLock)
                screen.Unlock();
        }



        #endregion
        #region displayscore...
        internal static void displayplanesgauge(Surface screen, Plane plane)
        {
            displaygauge(screen, Defs.Defs.planesgaugex(), plane.lives, plane.maxlives, plane.colour);
        }


        internal static void displayfuelgauge(Surface screen, Plane plane)
        {
            // Both the fuel and its maximum are divided by 16, which keeps their ratio and shrinks
            // the product formed in displaygauge.
            uint maximum = Plane.MAX_FUEL >> 4;

            displaygauge(screen, Defs.Defs.fuelgaugex(), (uint)plane.life >> 4, maximum, FuelGaugeColor);
        }

        internal static void displaybombgauge(Surface screen, Plane plane)
        {
            // The bomb gauge takes the other player colour: magenta for a cyan plane, cyan for any
            // other.
            displaygauge(screen, Defs.Defs.bombgaugex(), plane.bombs, Plane.MAX_BOMBS,
                plane.colour == InitSDL.Colour.cyan ? InitSDL.Colour.magenta : InitSDL.Colour.cyan);
        }

        internal static void displayammogauge(Surface screen, Plane plane)
        {
            displaygauge(screen, Defs.Defs.ammogaugex(), plane.ammo, Plane.MAX_AMMO, AmmoGaugeColor);
        }
        /// <summary>
        /// Scales h to GAUGE_HEIGHT rows, capped at full, lights that many rows from the gauge
        /// bottom and blanks the rest; with a gauge height of 20, 3 of 5 lives lights 12 rows. hmax
        /// must be nonzero, since unsigned division by zero throws DivideByZeroException.
        /// </summary>
        private static void displaygauge(Surface screen, int x, uint h, uint hmax, int colour)
        {
            h = Math.Min((h * Misc.GAUGE_HEIGHT) / hmax, Misc.GAUGE_HEIGHT);
            int y = 0;
            for (; y < h; y++)
                putpixel(screen, x, y, colour);
            for (; y < Misc.GAUGE_HEIGHT; y++)
                putpixel(screen, x, y, InitSDL.Colour.black);
        }

        #endregion

        /// <summary>
        /// Saves to the first screenshotN.bmp name that does not yet exist in the working
        /// directory, counting N up from 0.
        /// </summary>
        internal static void MakeScreenshot(Surface surface)
        {
            int i = 0;
            while (System.IO.File.Exists("screenshot"+i+".bmp"))
                i++;
            surface.SaveBmp("screenshot" + i + ".bmp");
        }
    }
}
