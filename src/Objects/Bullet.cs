/*
 * A one-pixel shot fired from another object with that object's colour and the given velocity. It
 * is removed when its life runs out, it leaves the map or it reaches the ground.
 */
using sopcs.Defs;

namespace sopcs.Objects
{
	internal class Bullet : SWObject
	{
		public static int BULLETSPEED = 10;
		public static int BULLETLIFE = 10;
        private static int BULLET_WIDTH = 1;
        private static int BULLET_HEIGHT = 1;

		public Bullet (InitSDL sdl, DataContainer theContainer, SWObject obj, S_fix xv, S_fix yv) : base(sdl, theContainer)
		{
			this.xv.Assign(xv);
			this.yv.Assign(yv);
			this.myDataContainer = theContainer;
			this.x = obj.x + Plane.PLANE_WIDTH/2;
			this.y = obj.y - Plane.PLANE_HEIGHT/2;
			this.life = BULLETLIFE;
			this.colour = obj.colour;
			this.width = BULLET_WIDTH;
			this.height = BULLET_HEIGHT;
			this.speed = 0;
		}

		public override bool update() {
			// Starting from 10, the tenth update returns false, so a bullet moves on nine updates.
			// docollision sets life to 1 so the next update ends it, except on hits with birds,
			// flocks and smoke.
			if (--life == 0) {
				return false;
			}
			move();
			// x is checked against the map bounds first, so ground is never indexed outside the
			// map.
			if (x.integer < 0 || x.integer >= Misc.MAX_X || y.integer <= myDataContainer.ground[x.integer]) {
				return false;
			}
			this.sprite = mySdl.SpriteData(Spritetype.PIXEL, 0);
			return true;
		}
		public override void docollision(SWObject obj) {
            if (!Misc.IsInstanceOf(typeof(Bird), obj) &&
				    !Misc.IsInstanceOf(typeof(Flock), obj) &&
				    !Misc.IsInstanceOf(typeof(Smoke), obj))
			life = 1;
		}
	}
}
