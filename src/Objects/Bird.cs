/*
 * Models a bird placed around a flock that moves each frame, switches between two sprite frames
 * and turns back at the world edges and the ground. life works as a frame countdown and also as a
 * state flag, where -1 means dead and -2 means the bird must turn this frame.
 */
using sopcs.Defs;

namespace sopcs.Objects
{
    class Bird : SWObject
    {
        #region Members
        private static int BIRD_WIDTH=4;
        private static int BIRD_HEIGHT=2;
        public static int BIRDLIFE=4;
        /// <summary>
        /// Entry birdno gives the bird's starting offset from the flock and its starting velocity;
        /// birdno runs from 0 to 7, and larger values throw IndexOutOfRangeException.
        /// </summary>
        private static int[] fscatterx={8, 3, 0, 6, 7, 14, 10, 12};
	    private static int[] fscattery={16, 1, 8, 3, 12, 10, 7, 14};
	    private static int[] fscatterxv={-2, 2, -3, 3, -1, 1, 0, 0};
        private static int[] fscatteryv = { -1, -2, -1, -2, -1, -2, -1, -2 };
        #endregion

	    public Bird( InitSDL sdl, DataContainer container, SWObject flock, int birdno)
            : base (sdl, container)
        {
            x = flock.x + fscatterx[birdno];
            y = flock.y - fscattery[birdno];
            xv.Assign( fscatterxv[birdno] );
            yv.Assign(fscatteryv[birdno]);
            this.inverted = false;
            this.life = BIRDLIFE;
            width = BIRD_WIDTH;
            height = BIRD_HEIGHT;
            colour = flock.colour;
        }

        public override bool update()
        {
            if( life == -1)
                return false;
            // Turning reverses the vertical speed and takes a horizontal speed from -4 to 3 out of
            // the low frame-counter bits; otherwise the countdown flips the sprite every BIRDLIFE
            // frames.
            if (life == -2)
            {
                yv.Assign(-yv.integer);
                xv.Assign((SopDefs.framecounter & 7) - 4);
                life = Bird.BIRDLIFE;
            }
            else if (--life == 0)
            {
                inverted = !inverted;
                life = BIRDLIFE;
            }

            move();

            // Leaving the world or reaching the ground undoes the vertical step, hides the bird
            // and sets up a turn for the next frame.
            if (this.x.integer < 0 || this.x.integer >= Misc.MAX_X || y.integer <= this.myDataContainer.ground[this.x.integer] || y.integer >= Misc.MAX_Y)
            {
                y -= yv;
				life=-2;
                sprite = null;
            }
            else
            {
                sprite = mySdl.SpriteData( Spritetype.BIRD, inverted ?  1 :  0);
            }
	        return true;
        }

        public override void docollision(SWObject obj)
        {
            // A bird already killed this frame is charged no more.
            if (life != -1 && !Misc.IsInstanceOf(typeof(Bird), obj) && !Misc.IsInstanceOf(typeof(Flock), obj) && !Misc.IsInstanceOf(typeof(Smoke), obj))
            {
                life = ObjectHelper.scorepenalty( mySdl.screen, obj, 25) ?  -1 : -2;
            }
        }
    }
}
