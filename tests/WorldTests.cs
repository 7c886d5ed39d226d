/*
 * Checks that a built level places its objects on the ground and that novice mode leaves out
 * flocks and oxen and does not use up bullets. It uses the shared Game helpers and the static
 * player.
 */
using System;
using System.Linq;
using sopcs.Defs;
using sopcs.Objects;
using Xunit;

namespace sopcs.Tests
{
    public class WorldTests
    {
        [Fact]
        public void LevelStandsOnItsGround()
        {
            DataContainer level = Game.Level(Gamemode.SINGLE);
            Assert.Equal(Gamestatus.PLAYING, SopDefs.gamestatus);
            Target[] targets = Game.All<Target>(level);
            Assert.Equal(20, targets.Length);
            foreach (Target t in targets)
                for (int x = t.x.integer; x < t.x.integer + Target.TARGET_WIDTH; x++)
                    Assert.Equal(t.y.integer - Target.TARGET_HEIGHT, level.ground[x]);
            foreach (Ox ox in Game.All<Ox>(level))
                Assert.Equal(ox.y.integer - 16, level.ground[ox.x.integer]);
            Assert.Equal(4, Game.All<Flock>(level).Length);
            Assert.All(data.Ground.originalground, h => Assert.InRange(h, 20, Misc.MAX_Y - 17));
            // The level's ground differs from originalground, so the level works on changed
            // contents rather than the original heights.
            Assert.NotEqual(data.Ground.originalground, level.ground);
        }

        [Fact]
        public void NoviceHasNoFlocksOrOxenAndEndlessBullets()
        {
            DataContainer level = Game.Level(Gamemode.NOVICE);
            Assert.Empty(Game.All<Flock>(level));
            Assert.Empty(Game.All<Ox>(level));
            Plane player = GameContainer.player;
            Game.Place(player, level, 600, 80, 0, 6);
            Game.Key(Tao.Sdl.Sdl.SDLK_SPACE, true);
            // Space held for three frames produces bullets, yet ammo stays at MAX_AMMO.
            Game.Frame(level, 3);
            Assert.NotEmpty(Game.All<Bullet>(level));
            Assert.Equal(Plane.MAX_AMMO, player.ammo);
        }
    }
}
