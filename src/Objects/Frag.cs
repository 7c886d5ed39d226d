using sopcs.Defs;

namespace sopcs.Objects
{
    /// <summary>
    /// A fragment of an explosion: it flies and falls through what it hits, and ends on the
    /// ground or when its life runs out. Its explosion's sound is asked for by createexplosion,
    /// so noisy is not read here.
    /// </summary>
    public class Frag : SWObject
    {
        public const int FRAG_WIDTH = 4;
        public const int FRAG_HEIGHT = 4;
        public const int FRAGLIFE = 20;

        private int n;

        public Frag(InitSDL sdl, DataContainer container, S_fix x, S_fix y, S_fix xv, S_fix yv, int n, int colour, bool noisy)
            : base(sdl, container)
        {
            this.x = x;
            this.y = y;
            this.xv = xv;
            this.yv = yv;
            this.n = n;
            this.colour = colour;
            width = FRAG_WIDTH;
            height = FRAG_HEIGHT;
            life = FRAGLIFE;
        }

        public override bool update()
        {
            if (--life <= 0)
                return false;
            if ((SopDefs.framecounter & 1) == 0)
                yv = yv - 1;
            move();
            if (x.integer < 0 || x.integer >= Misc.MAX_X || y.integer <= myDataContainer.ground[x.integer])
                return false;
            sprite = mySdl.SpriteData(Spritetype.FRAG, n);
            return true;
        }

        public override void docollision(SWObject obj)
        {
        }
    }
}
