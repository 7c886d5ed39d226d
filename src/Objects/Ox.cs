/*
 * A stationary ox that shows frame 0 while alive and frame 1 once dead. It calls scorepenalty with
 * the colliding object and 200 at most once, and it never leaves the object list because update
 * always returns true.
 */
using SdlDotNet.Graphics;
using sopcs.Defs;

namespace sopcs.Objects
{
	internal class Ox : SWObject
	{
		
		private static int OX_WIDTH = 16;
		private static int OX_HEIGHT = 16;

        public enum State { ALIVE, DEAD };

        /// <summary>
        /// Starts as ALIVE, the enum's first value, since the constructor never sets it.
        /// </summary>
        public State state;
		
		public Ox (InitSDL sdl, DataContainer container,int x, int y) : base(sdl, container)
		{
            this.x.Assign(x);
            this.y.Assign(y);
            this.xv.Assign(0);
            this.yv.Assign(0);
            this.height = OX_HEIGHT;
            this.width = OX_WIDTH;
            this.colour = InitSDL.Colour.cyan;
		}
		public override bool update() {
			this.sprite = mySdl.SpriteData(Spritetype.OX, (state == State.ALIVE ? 0 : 1));
			return true;
		}
		public override void docollision(SWObject obj) {
			// The DEAD check limits the penalty to a single charge; birds, flocks, smoke and
			// fragments never kill it.
			if (!Misc.IsInstanceOf(typeof(Bird), obj) && 
                !Misc.IsInstanceOf(typeof(Flock), obj) && 
                !Misc.IsInstanceOf(typeof(Smoke), obj) &&
                state != State.DEAD && 
                !Misc.IsInstanceOf(typeof(Frag), obj))
			{
				ObjectHelper.scorepenalty(mySdl.screen, obj, 200);
				state = State.DEAD;
			}
		}
		
	}
}
