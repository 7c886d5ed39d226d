using System;
using sopcs.Defs;
using sopcs.Objects;

namespace sopcs
{
    /// <summary>
    /// A biplane flown by its controls: flaps turn the nose, speed is the throttle, firing and
    /// bombing drop what they say. It lands on its own runway and crashes anywhere else.
    /// </summary>
    public class Plane : SWObject
    {
        #region Enums

        public enum State { FLYING, FALLING, STALLED, WOUNDED, WOUNDSTALL, CRASHED }

        public enum Endstatus { NONE, WINNER, LOSER }

        #endregion

        #region Fields

        /// <summary>
        /// A full tank lasts this many frames of flight.
        /// </summary>
        public const int MAX_FUEL = 3000;
        public const uint MAX_BOMBS = 5;
        public const uint MAX_AMMO = 200;
        public const int PLANE_WIDTH = 16;
        public const int PLANE_HEIGHT = 16;
        /// <summary>
        /// A plane lands when it comes down this near to its runwayx.
        /// </summary>
        private const int RUNWAY = 60;
        /// <summary>
        /// Frames that a wreck lies before the plane is back on its runway.
        /// </summary>
        private const int CRASHCOUNT = 20;

        public Endstatus endstatus;
        public int endcounter;
        public State state;
        public uint lives;
        public uint maxlives;
        public int score;
        public uint bombs;
        public uint ammo;
        public bool athome;
        /// <summary>
        /// 1 turns the nose counterclockwise, -1 clockwise, 0 keeps the heading.
        /// </summary>
        public int flaps;
        public bool bombing;

        protected int runwayx;
        protected bool runwayleft;
        private bool infinitefuel;
        private bool infiniteammo;
        private bool infinitebombs;

        #endregion

        public Plane(int runwayx, int colour, bool runwayleft, bool infinitefuel, bool infiniteammo, bool infinitebombs, DataContainer container, InitSDL sdl)
            : base(sdl, container)
        {
            this.runwayx = runwayx;
            this.runwayleft = runwayleft;
            this.infinitefuel = infinitefuel;
            this.infiniteammo = infiniteammo;
            this.infinitebombs = infinitebombs;
            this.colour = colour;
            width = PLANE_WIDTH;
            height = PLANE_HEIGHT;
            lives = maxlives = SopDefs.singleplayermaxlives;
            endstatus = Endstatus.NONE;
            reinit();
        }

        #region Methods

        public bool flying()
        {
            return state == State.FLYING || state == State.STALLED || state == State.WOUNDED || state == State.WOUNDSTALL;
        }

        /// <summary>
        /// Flying and still in the game: what targets and computer planes go for.
        /// </summary>
        public bool active()
        {
            return flying() && endstatus == Endstatus.NONE;
        }

        public bool wounded()
        {
            return state == State.WOUNDED || state == State.WOUNDSTALL;
        }

        /// <summary>
        /// Back on the runway at rest, pointing away from the runway's end, full of fuel,
        /// bullets and bombs.
        /// </summary>
        public void reinit()
        {
            x.Assign(runwayx);
            y.Assign(myDataContainer.ground[runwayx + PLANE_WIDTH / 2] + PLANE_HEIGHT);
            angle = runwayleft ? 8 : 0;
            speed = 0;
            xv.Assign(0);
            yv.Assign(0);
            state = State.FLYING;
            hitcounter = 0;
            flaps = 0;
            firing = false;
            bombing = false;
            athome = false;
            life = MAX_FUEL;
            ammo = MAX_AMMO;
            bombs = MAX_BOMBS;
            stopsound();
        }

        public override bool update()
        {
            if (endstatus != Endstatus.NONE && endcounter > 0)
                endcounter--;
            switch (state)
            {
                case State.CRASHED:
                    if (hitcounter > 0)
                        hitcounter--;
                    sprite = null;
                    return true;
                case State.FALLING:
                    hitcounter--;
                    nosedown();
                    if (yv.integer > -SopDefs.maxspeed)
                        yv = yv - 1;
                    moveinworld();
                    SoundSystem.requesttone(this, SOUND_PRIORITY.PLANE_FALLING);
                    break;
                default:
                    fly();
                    break;
            }
            if (state == State.FALLING || wounded())
                myDataContainer.AddToObjectList(new Smoke(this, mySdl, myDataContainer));
            sprite = mySdl.SpriteData(Spritetype.PLANE, colour == InitSDL.Colour.cyan ? 0 : 1, angle);
            return true;
        }

        private void fly()
        {
            int groundy = myDataContainer.ground[x.integer + PLANE_WIDTH / 2];
            bool onground = y.integer - PLANE_HEIGHT <= groundy;
            if (speed > 0 && !infinitefuel && life > 0)
                life--;
            // Without fuel there is no power, and the speed runs down.
            if (life <= 0 && speed > 0)
                speed--;
            if (!onground || speed >= SopDefs.minspeed)
                angle = (angle + flaps) & 15;
            if (!onground && speed < SopDefs.minspeed)
            {
                // Stalled: the nose drops, and pointing down the plane gathers speed again.
                state = wounded() ? State.WOUNDSTALL : State.STALLED;
                if (nosedown())
                    speed++;
            }
            else if (state == State.STALLED)
                state = State.FLYING;
            else if (state == State.WOUNDSTALL)
                state = State.WOUNDED;
            setvel(speed, angle);
            moveinworld();
            groundy = myDataContainer.ground[x.integer + PLANE_WIDTH / 2];
            if (y.integer - PLANE_HEIGHT < groundy)
            {
                // Slow and level over its own runway it lands; anywhere else the ground is a
                // crash, which CheckForCollisions finds.
                bool level = ((angle + 1) & 7) <= 2;
                if (Math.Abs(x.integer - runwayx) <= RUNWAY && speed <= SopDefs.minspeed && level)
                {
                    y.Assign(groundy + PLANE_HEIGHT);
                    yv.Assign(0);
                    angle = (angle >= 7 && angle <= 9) ? 8 : 0;
                    athome = true;
                }
            }
            else if (y.integer - PLANE_HEIGHT > groundy)
                athome = false;
            if (athome)
            {
                life = MAX_FUEL;
                ammo = MAX_AMMO;
                bombs = MAX_BOMBS;
            }
            if (firing && (infiniteammo || ammo > 0))
            {
                myDataContainer.AddToObjectList(new Bullet(mySdl, myDataContainer, this,
                    S_fix.s_cos(Bullet.BULLETSPEED, angle) + xv, S_fix.s_sin(Bullet.BULLETSPEED, angle) + yv));
                if (!infiniteammo)
                    ammo--;
                SoundSystem.requestsoundevent(Soundevent.PLANE_FIRED, SOUND_PRIORITY.FIRING, 0);
            }
            if (bombing && !onground && (infinitebombs || bombs > 0))
            {
                myDataContainer.AddToObjectList(new Bomb(mySdl, myDataContainer, this));
                if (!infinitebombs)
                    bombs--;
            }
        }

        /// <summary>
        /// Moves, but never out of the world (AddToCollisionCheck reads the ground under the
        /// plane) nor over its ceiling.
        /// </summary>
        private void moveinworld()
        {
            move();
            if (x.integer < 0)
                x.Assign(0);
            else if (x.integer > Misc.MAX_X - PLANE_WIDTH - 1)
                x.Assign(Misc.MAX_X - PLANE_WIDTH - 1);
            if (y.integer > Misc.MAX_Y)
                y.Assign(Misc.MAX_Y);
        }

        /// <summary>
        /// Turns the nose one step toward straight down; true once it points down.
        /// </summary>
        private bool nosedown()
        {
            if (angle == 12)
                return true;
            angle = (angle + ((angle < 4 || angle > 12) ? -1 : 1)) & 15;
            return false;
        }

        /// <summary>
        /// Sets flaps to turn the nose one step toward the point (tx, ty).
        /// </summary>
        protected int steer(int tx, int ty)
        {
            return turnto((int)Math.Round(Math.Atan2(ty - y.integer, tx - x.integer) * 8 / Math.PI) & 15);
        }

        /// <summary>
        /// Sets flaps to turn the nose the short way toward the heading wanted; gives the steps
        /// still to turn counterclockwise (0 to 15).
        /// </summary>
        private int turnto(int wanted)
        {
            int turn = (wanted - angle) & 15;
            flaps = turn == 0 ? 0 : (turn < 8 ? 1 : -1);
            return turn;
        }

        /// <summary>
        /// Flies back to its runway and lands there.
        /// </summary>
        public void gohome()
        {
            if (athome)
            {
                flaps = 0;
                if (speed > 0)
                    speed--;
                return;
            }
            int runwayy = myDataContainer.ground[runwayx + PLANE_WIDTH / 2] + PLANE_HEIGHT;
            int dx = runwayx - x.integer;
            bool towardrunway = (dx > 0) == (angle < 4 || angle > 12);
            if (Math.Abs(dx) <= 120 && towardrunway && y.integer < runwayy + 50)
            {
                // The approach: slowest speed, nose a step under the horizon.
                speed = SopDefs.minspeed;
                turnto(dx > 0 ? 15 : 9);
            }
            else
            {
                steer(runwayx - Math.Sign(dx) * 100, runwayy + 40);
                if (speed < SopDefs.minspeed + 1)
                    speed++;
            }
        }

        /// <summary>
        /// Bullets wound, and a wounded plane hit again falls; a bomb, a fragment, another plane
        /// or a target bring it down at once. Its own bullets and bombs pass as they leave.
        /// </summary>
        public override void docollision(SWObject obj)
        {
            if (!flying())
                return;
            if (Misc.IsInstanceOf(typeof(Bullet), obj))
            {
                if (obj.colour == colour)
                    return;
                if (!wounded())
                {
                    state = state == State.STALLED ? State.WOUNDSTALL : State.WOUNDED;
                    return;
                }
            }
            else if (Misc.IsInstanceOf(typeof(Bomb), obj))
            {
                if (((Bomb)obj).owner == this)
                    return;
            }
            else if (!Misc.IsInstanceOf(typeof(Frag), obj) && !Misc.IsInstanceOf(typeof(Plane), obj) && !Misc.IsInstanceOf(typeof(Target), obj))
                return;
            state = State.FALLING;
            hitcounter = Misc.FALLCOUNT;
            athome = false;
            initsound(SOUND_PRIORITY.PLANE_FALLING);
        }

        /// <summary>
        /// The plane has hit the ground: an explosion, a crater and a life less.
        /// </summary>
        public void crash()
        {
            if (state == State.CRASHED)
                return;
            createexplosion(4, 2, true);
            crater(ref myDataContainer);
            state = State.CRASHED;
            hitcounter = CRASHCOUNT;
            xv.Assign(0);
            yv.Assign(0);
            speed = 0;
            stopsound();
            if (lives > 0)
                lives--;
        }

        #endregion
    }
}
