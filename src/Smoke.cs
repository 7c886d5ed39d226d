/*
 * Shows a one-pixel smoke puff placed at an offset from its plane and given the plane's velocity,
 * though update never moves it, and ignores collisions.
 */
using sopcs.Defs;
namespace sopcs
{
	public class Smoke : SWObject
	{
		public static int SMOKE_WIDTH = 1;
		public static int SMOKE_HEIGHT = 1;
		public static int SMOKELIFE = 10;

		public Plane owner;

		public Smoke(Plane plane, InitSDL sdl, DataContainer container) : base(sdl, container)
		{
			owner = plane;
			x.Assign(plane.x.integer + 8);
			y.Assign(plane.y.integer - 8);
			xv.Assign(plane.xv.integer);
			yv.Assign(plane.yv.integer);

			life = SMOKELIFE;
			width = SMOKE_WIDTH;
			height = SMOKE_HEIGHT;
			colour = plane.colour;
		}

		public override void docollision(SWObject obj) {}

		public override bool update()
		{
			// Ends after SMOKELIFE updates, or as soon as the owner is neither falling, wounded
			// nor crashed.
			if ((--life) == 0 || (this.owner.state != Plane.State.FALLING && !owner.wounded() && owner.state != Plane.State.CRASHED))
				return false;

			sprite = mySdl.SpriteData(Spritetype.PIXEL, (colour == InitSDL.Colour.cyan ? 1:2));

			return true;
		}
	}
}
