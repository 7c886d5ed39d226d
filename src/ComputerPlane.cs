using System;
using sopcs.Defs;
using sopcs.Objects;

namespace sopcs
{
	public class ComputerPlane : Plane
	{
		protected bool unlimitedterr;
		protected int left_terr;
		protected int right_terr;
		protected SWObject nearobject;
		
		/// <summary>
		/// Build a computer controled plane
		/// </summary>
		public ComputerPlane(int runwayx, int colour, bool runwayleft, bool unlimitedterr, int left_terr,int right_terr,bool infinitefuel,bool infiniteammo,bool infinitebombs, DataContainer container, InitSDL sdl) : base(runwayx,colour,runwayleft, infinitefuel, infiniteammo, infinitebombs,container,sdl)
		{
			this.unlimitedterr = unlimitedterr;
			this.left_terr = left_terr;
			this.right_terr = right_terr;
			nearobject = null;
		}
		
		/// <summary>
		/// Called when the program is Updating.
		/// </summary>
		public override bool update() 
		{
			// Every active plane still in play (endstatus NONE) is passed to alert.
			foreach (SWObject obj in myDataContainer.ObjectList)
			{
				Plane p = obj as Plane;
				if (p != null && p.active() && p.endstatus == Plane.Endstatus.NONE)
					alert(p);
			}
			// Controls are cleared every frame, and pilot or gohome then sets them again.
			flaps = 0;
			bombing = false;
			if (SopDefs.latencycount == 0)
				firing = false;
			if (state == State.FALLING)
				firing = false;
			else
			{
				// A wounded plane only steers on even frames, so it reacts half as often.
				if (!((state == State.WOUNDED || state == State.WOUNDSTALL) && (SopDefs.framecounter & 1) == 1))
				{
					if (state == State.WOUNDED || state == State.WOUNDSTALL || state == State.FLYING ||
					    state == State.STALLED)
					{
						if (endstatus != Plane.Endstatus.NONE)
							gohome();
						else if (SopDefs.latencycount == 0)
							pilot();
					}
				}
				if (state == State.CRASHED)
				{
					firing = false;
					// The plane is rebuilt only after hitcounter has run out, and only while this
					// plane's endstatus is still NONE.
					if (hitcounter <= 0 && endstatus == Plane.Endstatus.NONE)
						reinit();
				}
			}
			return base.update();
		}
		
		/// <summary>
		/// handles where the plane goes and what it shoots at
		/// </summary>
		private void pilot()
		{
			if (nearobject != null)
				attack(nearobject);
			else if (!athome)
				cruise();
			// nearobject is cleared after each pilot pass, so a target has to be found again
			// before the next pass.
			nearobject = null;
		}
		
		/// <summary>
		/// Height over the ground at which the plane patrols.
		/// </summary>
		private const int CRUISEHEIGHT = 60;

		/// <summary>
		/// An active plane of the other colour within reach becomes nearobject; the nearest wins.
		/// </summary>
		private void alert(SWObject obj)
		{
			Plane p = (Plane)obj;
			if (p.colour == colour || !p.active())
				return;
			int r = ObjectHelper.range(x.integer, y.integer, p.x.integer, p.y.integer);
			if (r >= 0 && (nearobject == null || r < ObjectHelper.range(x.integer, y.integer, nearobject.x.integer, nearobject.y.integer)))
				nearobject = p;
		}
		
		/// <summary>
		/// Turns on the target at full speed, staying clear of the ground, and fires when the
		/// target lies ahead within reach.
		/// </summary>
		private void attack(SWObject target)
		{
			int ty = Math.Max(target.y.integer, myDataContainer.ground[target.x.integer] + PLANE_HEIGHT + CRUISEHEIGHT);
			int turn = steer(target.x.integer, ty);
			if (speed < SopDefs.maxspeed)
				speed++;
			firing = ObjectHelper.range(x.integer, y.integer, target.x.integer, target.y.integer) >= 0 && (turn <= 1 || turn >= 15);
		}

		/// <summary>
		/// Patrols its own ground at CRUISEHEIGHT, turning back at its edges.
		/// </summary>
		private void cruise()
		{
			int dir = (angle > 4 && angle < 12) ? -1 : 1;
			if (!unlimitedterr)
			{
				if (x.integer < left_terr + 2 * PLANE_WIDTH)
					dir = 1;
				else if (x.integer > right_terr - 2 * PLANE_WIDTH)
					dir = -1;
			}
			int ahead = Math.Max(0, Math.Min(Misc.MAX_X - 1, x.integer + dir * 50));
			int ty = Math.Min(Math.Max(myDataContainer.ground[x.integer], myDataContainer.ground[ahead]) + CRUISEHEIGHT, Misc.MAX_Y - PLANE_HEIGHT);
			steer(x.integer + dir * 50, ty);
			if (speed < (SopDefs.minspeed + SopDefs.maxspeed) / 2)
				speed++;
		}
		
	}
}
