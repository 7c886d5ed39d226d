using System;
using sopcs.Defs;

namespace sopcs
{
    /// <summary>
    /// A ground target that shoots at planes of the other colour. Its constructor flattens the
    /// terrain under it, so targets must be built after the ground is set up.
    /// </summary>
    public class Target : SWObject
    {
        #region Enums

        public enum State
        {
            INTACT,
            DESTROYED
        }

        public enum Type
        { FLAG, CHIMNEY, FUEL, TANK }

        #endregion

        #region Fields

        public static int TARGET_WIDTH = 16;
        public static int TARGET_HEIGHT = 16;
        /// <summary>
        /// Past this hitcounter bullets destroy the target (see docollision).
        /// </summary>
        private static int TARGETHITCOUNT = 10;
        public Type type;
        public State state;
        private bool noisy;

        #endregion

        #region Constructors

        public Target(int x, int colour, Type type, DataContainer container, InitSDL sdl)
            : base(sdl, container)
        {
            int lowestground = int.MaxValue;
            int highestground = 0;
            int index;
            int lastx;
            this.type = type;
            this.state = State.INTACT;
            this.noisy = true;
			this.x.Assign(x);
            // A target covers 16 columns, x through x+15, matching TARGET_WIDTH. The caller must
            // keep x+15 inside the ground array.
            lastx = x + 15;
            for (index = this.x.integer; index <= lastx; index ++)
            {
                highestground = Math.Max(this.myDataContainer.ground[index], highestground);
                lowestground = Math.Min(this.myDataContainer.ground[index], lowestground);
			}
            // The target sits at the midpoint of the lowest and highest ground under it, capped at
            // MAX_Y-17 so a 16-pixel sprite fits below the top. For example, ground 40..60 gives
            // 50.
            y.Assign( Math.Min( (lowestground + highestground) >> 1, (Misc.MAX_Y - 17)) );
            // Flattening those columns to the chosen height keeps the target from floating or
            // sinking into the terrain.
            for (index = this.x.integer; index <= lastx; index++)
            {
				myDataContainer.ground[index] = y.integer;
            }
            // y is the top edge, so it is raised by the height after the ground has been written.
            y.integer += TARGET_HEIGHT;
            xv.Assign( 0 );
            yv.Assign( 0 );
            hitcounter = 0;
            this.colour = colour;
            width = TARGET_WIDTH;
            height = TARGET_HEIGHT;
        }

        #endregion

        #region Methods

        /// <summary>
        /// always returns true, targets stay in the object list
        /// </summary>
        public override bool update()
        {
            firing = false;
            foreach (SWObject swo in myDataContainer.ObjectList)
            {
                Plane p = (Plane)Misc.DynamicCast(typeof(Plane), swo);
                if (p != null)
                {
                    // In single player, computer planes are never aimed at. Only the human player
                    // draws fire.
                    if (!Options.IsMultiplayer() && Misc.IsInstanceOf(typeof(ComputerPlane), p))
                        continue;

                    // Level 0 turns target fire off. Level 1 fires on odd frames only. Level 2 and
                    // up fire every frame.
                    if (SopDefs.AdditionalOptions.level != 0 &&
                        state == State.INTACT &&
                        p.active() &&
                        colour != p.colour)
                    {
                        if (SopDefs.AdditionalOptions.level >= 2 ||
                             ((SopDefs.framecounter & 1) == 1))
                        {
                            int range = ObjectHelper.range(x.integer, y.integer, p.x.integer, p.y.integer);
                            // range is negative when too far, so range > 0 also drops out-of-reach
                            // planes and a plane at the same spot.
                            if (range > 0 && range < SopDefs.targetrange2)
                            {
                                firing = true;
                                // easy -->first position prediction
                                #region easy - first position
                                int px = p.x.integer + (p.xv.integer << 2);
                                int py = p.y.integer + (p.yv.integer << 2);
                                if (range2(px, py, x.integer, y.integer) < 1)
                                    break;
                                int distance = range2(px, py, x.integer, y.integer);
                                Objects.Bullet bullet = new Objects.Bullet(mySdl, myDataContainer, this, bulletvelocity(px - x.integer, distance), bulletvelocity(py - y.integer, distance));
                                // A step ahead, the bullet has left the target's cells when they are
                                // checked, or its own target would stop it.
                                bullet.x += bullet.xv;
                                bullet.y += bullet.yv;
                                myDataContainer.AddToObjectList(bullet);
                                noisy = !GraphicsHelper.onscreen(this) || !SoundSystem.requestsoundevent(Soundevent.TARGET_FIRED, SOUND_PRIORITY.FIRING, 0);
                                #endregion
                                // At most one plane is engaged per frame.
                                break;
                            }
                        }
                    }
                }
            }

            // The hit counter decays by one each frame and never goes below zero.
            if (--hitcounter < 0)
                hitcounter = 0;
                       
            if (state == State.INTACT)
            {
                // The animation frame moves on every second frame and cycles through 4 images.
                sprite = mySdl.SpriteData(Spritetype.TARGET, colour == InitSDL.Colour.cyan ? 0 : 1, (int)type, (SopDefs.framecounter / 2) & 3);
            }
            else // state == DESTROYED
            {
                sprite = mySdl.SpriteData(Spritetype.DEBRIS, colour == InitSDL.Colour.cyan ? 0 : 1);
            }
            return true;
        }

        /// <summary>
        /// The part d / distance of BULLETSPEED, as a fixed point number.
        /// </summary>
        private static S_fix bulletvelocity(int d, int distance)
        {
            long v = ((long)d * Objects.Bullet.BULLETSPEED << 16) / distance;
            return new S_fix((int)(v >> 16), (ushort)v);
        }

        /// <summary>
        /// A bullet adds to hitcounter, which the target's own fire leaves alone; past
        /// TARGETHITCOUNT it is destroyed, and at once by a bomb, a fragment or a plane.
        /// </summary>
        public override void docollision(SWObject obj)
        {
            if (state == State.DESTROYED)
                return;
            if (Misc.IsInstanceOf(typeof(Objects.Bullet), obj))
            {
                if (obj.colour == colour)
                    return;
                hitcounter += 2;
                if (hitcounter <= TARGETHITCOUNT)
                    return;
            }
            else if (!Misc.IsInstanceOf(typeof(Objects.Bomb), obj) && !Misc.IsInstanceOf(typeof(Objects.Frag), obj) && !Misc.IsInstanceOf(typeof(Plane), obj))
                return;
            state = State.DESTROYED;
            createexplosion(4, 1, false, noisy);
            ObjectHelper.scoretarget(mySdl.screen, this, 100);
            if (AllDestroyed(myDataContainer, colour))
                Program.endgame(myDataContainer, colour);
        }

        /// <summary>
        /// Only intact targets show on the minimap.
        /// </summary>
        public override bool onmap()
        {
            return (state == State.INTACT);
        }

        /// <summary>
        /// returns true if no intact target of the given colour is left
        /// </summary>
        public static bool AllDestroyed(DataContainer container, int colourOfTargetsToSearch)
        {
            foreach (SWObject swo in container.ObjectList)
            {
                Target t = (Target)Misc.DynamicCast(typeof(Target), swo);
                if (t != null)
                {
                    if (colourOfTargetsToSearch == t.colour)
                    {
                        if (t.state == State.INTACT)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }
      
        /// <summary>
        /// approximates the distance between (x0, y0) and (x1, y1) as integer, -1 if they are too far apart
        /// </summary>
        public static int range2(int x0, int y0, int x1, int y1)
        {
            int dx = Math.Abs(x0 - x1);
			int dy = Math.Abs(y0 - y1);
			if (SopDefs.version != 2)
			{
				dy += dy >> 1;
			}
			if (dx > 100 || dy > 100)
			{
				return -1;
			}
			if (dx < dy)
			{
				int t = dx;
				dx = dy;
				dy = t;
			}
			return (dx * 7 + (dy << 2)) >> 3;
        }
        #endregion
	}
}
