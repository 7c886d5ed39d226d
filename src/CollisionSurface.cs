/*
 * Loads an image as an SDL surface and, in the file constructor, builds a per-pixel solidity map
 * from it by scanning every pixel once. DrawCollisionArray prints that map to the console, one row
 * per y, for inspection.
 */
using System;
using System.Drawing;
using SdlDotNet.Core;
using SdlDotNet.Graphics;
using SdlDotNet.Input;

namespace sopcs
{
	public class CollisionSurface : Surface
	{
		public bool[,] collisionArray;

        public CollisionSurface(Bitmap bitmap) : base(bitmap) {
            
        }

        public CollisionSurface(string file) : base(file) {
            collisionArray = new bool[Width, Height];

            Color black = Color.FromArgb(255, 0, 0, 0);

            for (int y = 0; y < Height; y++) {
                for (int x = 0; x < Width; x++) {
                    // Any pixel other than opaque black counts as solid. The array is indexed
                    // [x,y] to match the loops, and black is also the transparency key that
                    // LoadSprites sets.
                    collisionArray[x,y] = this.GetPixel(new Point(x,y)) != black;
                }
            }
        }

        public void DrawCollisionArray() {
            int x, y;
            Console.WriteLine("height+width=" + Height + " " + Width);
            Console.Write( "//////////////////////////");
            for (y=0; y < Height; y++) {
                Console.Write("\n" + y.ToString("00"));
                for (x=0; x < Width; x++){
                    if (!collisionArray[x,y])
                        Console.Write(" ");
                    else {
                        if (collisionArray[x,y])
                            Console.Write("X");
                        else
                            Console.Write("!");

                    }
                }
            }
            Console.WriteLine("\n//////////////////////////");
        }
	}
}
