/*
 * Turns a key bitmask into the plane's flaps, speed, firing and bombing each frame, before
 * Plane.update flies it. It also puts a crashed plane back on its runway while lives remain, and
 * moves the game to restart or exit.
 */
using sopcs.Defs;

namespace sopcs
{
    /// <summary>
    /// A plane flown by keys: this side's, or in network play the peer's for the remote plane.
    /// </summary>
    public class Playerplane : Plane
    {
        private bool remote;

        public Playerplane(int runwayx, int colour, bool runwayleft, bool remote, uint lives, bool infinitefuel, bool infiniteammo, bool infinitebombs, DataContainer container, InitSDL sdl)
            : base(runwayx, colour, runwayleft, infinitefuel, infiniteammo, infinitebombs, container, sdl)
        {
            this.remote = remote;
            // This overrides the lives and maxlives that the base constructor set from
            // SopDefs.singleplayermaxlives.
            this.lives = maxlives = lives;
        }

        public override bool update()
        {
            // Waits until the wreck's hitcounter, set to CRASHCOUNT by crash, has run down; a
            // plane whose endstatus is already set is left lying.
            if (state == State.CRASHED && hitcounter <= 0 && endstatus == Endstatus.NONE)
            {
                if (lives > 0)
                    reinit();
                else
                    Program.loser(this);
            }
            // In network play updateobjects has already read this side's keys and the peer's.
            int keys = remote ? NetworkHelper.remotekeys : (Options.IsMultiplayer() ? SopDefs.lastkey : KeyboardHelper.inkeys());
            flaps = 0;
            if ((keys & (int)KeyDefinition.KEY_PLANEUP) != 0)
                flaps = 1;
            // Checked after up, so with both keys held the nose turns clockwise.
            if ((keys & (int)KeyDefinition.KEY_PLANEDOWN) != 0)
                flaps = -1;
            // Here the rotate keys work the throttle: left slows the plane down to 0, and right
            // speeds it up to maxspeed, but only while fuel (life) remains.
            if ((keys & (int)KeyDefinition.KEY_ROTLEFT) != 0 && speed > 0)
                speed--;
            if ((keys & (int)KeyDefinition.KEY_ROTRIGHT) != 0 && speed < SopDefs.maxspeed && life > 0)
                speed++;
            firing = (keys & (int)KeyDefinition.KEY_BULLET) != 0;
            bombing = (keys & (int)KeyDefinition.KEY_BOMB) != 0;
            bool alive = base.update();
            // endcounter counts down in Plane.update, so the restart comes that many frames after
            // the end was set.
            if (endstatus != Endstatus.NONE && endcounter == 0)
                SopDefs.gamestatus = Gamestatus.RESTARTING;
            // Read after the restart check, so a break in the same frame wins over a restart.
            if ((keys & (int)KeyDefinition.KEY_BREAK) != 0)
                SopDefs.gamestatus = Gamestatus.EXITING;
            return alive;
        }
    }
}
