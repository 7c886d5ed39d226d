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
			// Every active plane whose endstatus is not NORMAL is passed to alert.
			foreach (SWObject obj in myDataContainer.ObjectList)
			{
				Plane p = obj as Plane;
				if (p != null && p.active() && p.endstatus != Plane.EndState.NORMAL)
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
					if (state == State.WOUNDED || state == State.WOUNDSTALL || state == State.NORMAL ||
					    state == State.STALLED)
					{
						if (endstatus != Plane.EndState.NORMAL)
							gohome();
						else if (SopDefs.latencycount == 0)
							pilot();
					}
				}
				if (state == State.CRASHED)
				{
					firing = false;
					// The plane is rebuilt only after hitcounter has run out, and only while this
					// plane's endstatus is still NORMAL.
					if (hitcounter <= 0 && endstatus == Plane.EndState.NORMAL)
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
		
		private void alert(SWObject obj)
		{
			
		}
		
		private void attack(SWObject target)
		{
			
		}

		private void cruise()
		{
			
		}
		
	}
}
