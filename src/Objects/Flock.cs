/*
 * A wandering flock that flaps by flipping its sprite every few updates and reverses near the map
 * ends. When struck it scatters eight birds and then removes itself. A single bird is also spawned
 * at construction.
 */
using sopcs.Defs;
using SdlDotNet.Graphics;

namespace sopcs.Objects
{
	public class Flock : SWObject
	{
        private static int FLOCK_WIDTH = 16;
        private static int FLOCK_HEIGHT = 16;
        public static int MIN_FLOCK_X = 370;
        public static int MAX_FLOCK_X = (Misc.MAX_X - MIN_FLOCK_X);
        public static int FLOCKLIFE = 5;
		
		public Flock (InitSDL sdl, DataContainer cont,int x, int y, int xv) : base(sdl, cont)
		{
            this.x.Assign(x);
            this.y.Assign(y);
            this.xv.Assign(xv);
            this.yv.Assign(0);
            this.inverted = false;
            this.life = FLOCKLIFE;
            this.width = FLOCK_WIDTH;
            this.height = FLOCK_HEIGHT;
            this.colour = InitSDL.Colour.tan;
            myDataContainer.AddToObjectList(new Bird(sdl, cont, this, 1));
		}
		public override bool update() {
			// A life of -1 is the struck marker set in docollision; the flock is removed on the
			// next update.
			if (life == -1)	{
				return false;
			}
			// With FLOCKLIFE at 5, the sprite frame switches between 0 and 1 every five updates.
			if (--life == 0) {
				this.inverted = !inverted;
				life = FLOCKLIFE;
			}
			// Outside the range 370 to MAX_X-370, the horizontal velocity is negated.
			if (x.integer < MIN_FLOCK_X || x.integer > MAX_FLOCK_X) {
				//bounce flock
				this.xv.Assign(-(this.xv.integer));
			}
			move();
			this.sprite = mySdl.SpriteData(Spritetype.FLOCK, (inverted?1:0));

			return true;
		}
		public override bool onmap() {
			return true;
		}
		public override void docollision(SWObject obj) {
            // A flock already struck this frame scatters no second set of birds.
            if (life != -1 && !Misc.IsInstanceOf(typeof(Bird), obj) && !Misc.IsInstanceOf(typeof(Flock), obj) && !Misc.IsInstanceOf(typeof(Smoke), obj)) {
                for (int b = 0; b < 8; b++) {
                    myDataContainer.AddToObjectList(new Bird(mySdl, myDataContainer, this, b));
                }
                life = -1;
            }
		}
	}
}
