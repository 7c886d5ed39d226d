/*
 * Serves as the abstract base of game objects, holding fixed-point position and velocity, size,
 * sprite, colour and tone state, with update and docollision left to each subclass. Each object
 * registers the map cells it covers in CollisionHelper's map and, for planes and bombs close to
 * the ground, in the bottom list. The protected helpers set velocity from a speed and direction,
 * move, report a direction code from the velocity's signs, scatter fragments in an explosion and
 * dig craters into the shared ground heights.
 */
using SdlDotNet.Graphics;
using System;
using System.Collections;
using System.Collections.Generic;
using sopcs.Defs;
using sopcs.Objects;
using System.Linq;

namespace sopcs
{
	public abstract class SWObject : IComparer
	{
		/// <summary>
		/// Dig depths for the eight ground columns a crater covers, deepest in the middle.
		/// </summary>
		private static int[] depth = new int[] { 1, 2, 2, 3, 3, 2, 2, 1 };

		protected InitSDL mySdl;
		protected DataContainer myDataContainer;
		public LinkedList<SWObject> childlist;
		public S_fix x, y, xv,yv;
		public int width, height, angle;
		public bool inverted;

		public int speed;
		public bool firing;
		public int hitcounter, life, colour;
		public CollisionSurface sprite;
		public bool hastone;
		public ushort tonefreq;
		public int tonechange;

		public abstract bool update();
		public abstract void docollision(SWObject obj);

		public virtual bool onmap() { 
		    return false; 
		}

		public SWObject(InitSDL sdl, DataContainer container) {
			mySdl = sdl;
			myDataContainer = container;
			speed = 0;
			sprite = null;
			hastone = false;
			x = new S_fix();
			y = new S_fix();
			xv = new S_fix();
			yv = new S_fix();
			childlist = new LinkedList<SWObject>();
		}

		#region IComparer Members

		/// <summary>
		/// Orders by integer x, putting a Target before a non-Target at the same x; every other
		/// pair, equal ones included, gives 1.
		/// </summary>
		public int Compare(object o1, object o2)
		{
			SWObject sw1 = (SWObject)o1;
			SWObject sw2 = (SWObject)o2;
			//check X coordinte first, then dynamically typed target class to see if target first
			if (sw1.x.integer < sw2.x.integer || (sw1.x.integer == sw2.x.integer && Misc.IsInstanceOf(typeof(Target), sw1) && !Misc.IsInstanceOf(typeof(Target), sw2)))
					return -1;
			else
				return 1;
		}
		#endregion

		//---------------------------------------- SWObject.initsound();
		protected void initsound(SOUND_PRIORITY soundpriority)
		{
			// Only the first call takes effect until stopsound clears hastone; priorities other
			// than the two falling ones set hastone but keep the previous tone values.
			if (!hastone)
			{
				hastone = true;
				switch (soundpriority)
				{
					case SOUND_PRIORITY.BOMB_FALLING:
						tonefreq = 768;
						tonechange = 8;
						break;
					case SOUND_PRIORITY.PLANE_FALLING:
						tonefreq = 4608;
						tonechange = -8;
						break;
				}
			}
		}

		// ---------------------------------------------  SWObject.AddToCollisionCheck();
		public void AddToCollisionCheck()
		{
			var base_coord = new ComparablePoint(x.integer, y.integer);
			var pt = new ComparablePoint();
				// Covers cells from (x, y) to (x + width, y - height) inclusive, so a 1 by 1
				// object fills four cells; a cell's holder is created on first use and pushed onto
				// afterwards.
				for (int i = 0; i <= width; ++i)
				{
					for (int j = 0; j >= (height * -1); --j)
					{
						pt.X = base_coord.X + i;
						pt.Y = base_coord.Y + j;
						if (CollisionHelper.collisionMap.ContainsKey(pt))
						{
							if (CollisionHelper.collisionMap[pt] == null)
							{
								CollisionHelper.collisionMap[pt] = new CollisionHelper.ObjectHolder(this);
							}
							else
							{
								CollisionHelper.collisionMap[pt].Push(this);
							}
						}
						else
						{
							CollisionHelper.collisionMap.Add(new ComparablePoint(pt.X, pt.Y), new CollisionHelper.ObjectHolder(this));
						}
					}
				}

			// Specific collision for planes and bombs
			if (typeof(Plane).IsAssignableFrom(this.GetType()) && y.integer < myDataContainer.ground[x.integer + 8] + Plane.PLANE_HEIGHT)
			{                    
				// The ground is sampled 8 columns right of x for planes and 4 for bombs.
				CollisionHelper.collisionBottomList.Add(this);
			}
			else if (typeof(Bomb).IsAssignableFrom(this.GetType()) && y.integer < myDataContainer.ground[x.integer + 4] + Bomb.BOMB_HEIGHT)
			{
				CollisionHelper.collisionBottomList.Add(this);
			}
		}

		//---------------------------------------- SWObject.stopsound();
		protected void stopsound()
		{
			hastone = false;
		}

		// ---------------------------------------------  SWObject.setvel();
		protected void setvel(int v, int dir)
		{
			xv = S_fix.s_cos(v, dir);
			yv = S_fix.s_sin(v, dir);
		}

		// ---------------------------------------------  SWObject.direction();
		protected int direction()
		{
			// Example: xv = -2, yv = 3 gives 3, and xv = 5, yv = 0 gives 0; zero xv gives 2 when
			// yv is positive and 6 otherwise, so a stationary object also returns 6.
			if (yv.integer > 0)
			{
				if (xv.integer < 0)
					return 3;

				if (xv.integer == 0)
					return 2;

				return 1;
			}
			if (yv.integer == 0)
			{
				if (xv.integer < 0)
					return 4;

				if (xv.integer == 0)
					return 6;

				return 0;
			}
			if (xv.integer < 0)
				return 5;

			if (xv.integer == 0)
				return 6;

			return 7;
		}

		// ---------------------------------------------  SWObject.createexplosion();
		protected void createexplosion(int speed, int step, bool pilotflag)
		{
			createexplosion(speed, step, pilotflag, true);
		}
		protected void createexplosion(int speed, int step, bool pilotflag, bool noisy)
		{
			// Every explosion sounds, whatever the fragments' numbers make of noisy below.
			SoundSystem.requestsoundevent(Soundevent.EXPLOSION, SOUND_PRIORITY.EXPLOSION, 0);
			// step thins the fragments: step 2 gives i = 1, 3, ..., 15, which is eight fragments.
			for (int i = 1; i <= 15; i += step)		// create 15 fragments
			{
				// Fragments take the parent's whole integer velocity in version 2 and a quarter of
				// it otherwise, and start from the object's centre.
				S_fix fragx = S_fix.s_cos(speed, i) + (xv.integer >> ((SopDefs.version == 2) ? 0 : 2));
				S_fix fragy = S_fix.s_sin(speed, i) + (yv.integer >> ((SopDefs.version == 2) ? 0 : 2));
				int xpos = fragx.integer + x.integer + (width >> 1);
				int ypos = fragy.integer + y.integer + (height >> 1);

				int n;
				if (SopDefs.version == 2)
				{
					int t = ypos * xpos * SopDefs.randv * 7491;
					n = (int)((short)((long)t * i) * 8L) >> 16;
				}
				else
				{
					SopDefs.randv = (short)(ypos * xpos * SopDefs.randv + 7491);
					if (SopDefs.randv == 0)
						SopDefs.randv = unchecked((short)74917777);		// lazy...but safe
					// Shifts bind tighter than &, so this keeps bits 6 to 8 and gives a kind from
					// 0 to 7.
					n = (SopDefs.randv & 14 << 5) >> 6;
				}
				
				if (pilotflag)
				{
					// The first fragment whose kind is 0 or 7 becomes the pilot, keeping the
					// parent's horizontal speed and moving at -minspeed vertically; clearing
					// pilotflag limits this to one fragment.
					if (n == 0 || n == 7)
					{
						pilotflag = false;
						n = 0;			// need this for the bloody sound setting below
						fragx.integer = xv.integer;
						fragy.integer = -SopDefs.minspeed;
					}
				}

				myDataContainer.AddToObjectList(new Frag(mySdl, myDataContainer, 
					new S_fix(xpos, 0), 
					new S_fix(ypos, 0), 
					fragx, fragy, n, colour, 
					n == 0 ? false : noisy)); // this is a damn mess, but a long string of
											  // if/else statements just look really awful!
			}
		}

		// ---------------------------------------------  SWObject.crater();
		protected void crater(ref DataContainer container)
		{
			// Centres eight columns on the object, so a width of 16 starts at x + 4. Each column
			// drops by its depth, but not below the larger of 20 and its original height minus 20:
			// ground originally at 50 drops to 47 in the middle and never below 30.
			int base_x = x.integer + (width - 8) / 2;

			for (int xpos = base_x, j = 0; xpos <= base_x + 7; ++xpos, ++j)
			{
                container.ground[xpos] = Math.Max(container.ground[xpos] - depth[j], Math.Max(data.Ground.originalground[xpos] - 20, 20));
			}
		}

		// ---------------------------------------------  SWObject.move();
		protected void move()
		{
			x += xv;
			y += yv;
		}
	}
}
