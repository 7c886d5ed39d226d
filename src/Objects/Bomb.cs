using System;
using sopcs.Defs;

namespace sopcs.Objects
{
    /// <summary>
    /// Falls from the plane that dropped it and bursts on what it hits or on the ground.
    /// </summary>
    public class Bomb : SWObject
    {
        public const int BOMB_WIDTH = 8;
        public const int BOMB_HEIGHT = 8;

        public Plane owner;

        public Bomb(InitSDL sdl, DataContainer container, Plane plane) : base(sdl, container)
        {
            owner = plane;
            x = plane.x + (Plane.PLANE_WIDTH - BOMB_WIDTH) / 2;
            y = plane.y - (Plane.PLANE_HEIGHT - BOMB_HEIGHT) / 2;
            xv.Assign(plane.xv);
            yv.Assign(plane.yv);
            colour = plane.colour;
            width = BOMB_WIDTH;
            height = BOMB_HEIGHT;
            life = 0;
        }

        /// <summary>
        /// A life of -1 marks a burst bomb.
        /// </summary>
        public override bool update()
        {
            if (life < 0)
                return false;
            // Gravity: the bomb falls one unit a frame faster every second frame.
            if ((SopDefs.framecounter & 1) == 0)
                yv = yv - 1;
            move();
            if (x.integer < 0 || x.integer + BOMB_WIDTH >= Misc.MAX_X)
            {
                // Kept over the ground, which AddToCollisionCheck reads this frame still.
                x.Assign(Math.Max(0, Math.Min(x.integer, Misc.MAX_X - BOMB_WIDTH - 1)));
                stopsound();
                return false;
            }
            initsound(SOUND_PRIORITY.BOMB_FALLING);
            SoundSystem.requesttone(this, SOUND_PRIORITY.BOMB_FALLING);
            sprite = mySdl.SpriteData(Spritetype.BOMB, colour == InitSDL.Colour.cyan ? 0 : 1);
            return true;
        }

        public void burst()
        {
            if (life < 0)
                return;
            life = -1;
            stopsound();
            createexplosion(4, 3, false);
        }

        /// <summary>
        /// On the ground the burst leaves a crater.
        /// </summary>
        public void hitground()
        {
            if (life < 0)
                return;
            burst();
            crater(ref myDataContainer);
        }

        /// <summary>
        /// The plane that dropped it, other bombs, fragments and smoke do not set it off.
        /// </summary>
        public override void docollision(SWObject obj)
        {
            if (obj != owner && !Misc.IsInstanceOf(typeof(Bomb), obj) && !Misc.IsInstanceOf(typeof(Frag), obj) && !Misc.IsInstanceOf(typeof(Smoke), obj))
                burst();
        }
    }
}
