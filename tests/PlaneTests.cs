/*
 * Drives the player's plane through whole game frames and checks each outcome against the shared
 * level: take-off, stall, crash, landing, bombing and the main loop. Each test starts from a fresh
 * single-player level built by Game.Level, then reads and changes the static GameContainer.player.
 * Input comes from held keys set with Game.Key, and Game.Frame advances a given number of frames.
 * Keys are released after use because the key state is shared with the frames and tests that
 * follow.
 */
using System.Threading;
using sopcs.Defs;
using sopcs.Objects;
using Xunit;
using static Tao.Sdl.Sdl;

namespace sopcs.Tests
{
    public class PlaneTests
    {
        [Fact]
        public void TakesOffFromItsRunway()
        {
            DataContainer level = Game.Level(Gamemode.SINGLE);
            Plane player = GameContainer.player;
            int runwayy = player.y.integer;
            // The plane starts on its runway at x 1270, the same spot the crash test expects it
            // back at.
            Assert.Equal(1270, player.x.integer);
            Game.Key(SDLK_x, true);
            Game.Frame(level, 5);
            // Five frames with x held move the plane along the runway but keep it at the runway
            // height.
            Assert.Equal(runwayy, player.y.integer);
            Assert.True(player.x.integer > 1270);
            Game.Key(SDLK_x, false);
            Game.Key(SDLK_COMMA, true);
            Game.Frame(level, 2);
            Game.Key(SDLK_COMMA, false);
            // After comma is released, five more frames take the plane off: it ends above the
            // runway by more than 10 and has used some of its life, which is measured against
            // MAX_FUEL.
            Game.Frame(level, 5);
            Assert.Equal(Plane.State.FLYING, player.state);
            Assert.True(player.y.integer > runwayy + 10);
            Assert.True(player.life < Plane.MAX_FUEL);
        }

        [Fact]
        public void FixedPointSubtractionBorrowsFromTheWholePart()
        {
            Assert.Equal("int:3,frac:32768", (5 - new S_fix(1, 0x8000)).ToString());
        }

        [Fact]
        public void StallsWhenTooSlowAndDropsItsNose()
        {
            DataContainer level = Game.Level(Gamemode.SINGLE);
            Plane player = GameContainer.player;
            // The plane is placed at x 800, height 100 and angle 0, moving at minimum speed, so
            // two frames with z held are enough to stall it.
            Game.Place(player, level, 800, 100, 0, SopDefs.minspeed);
            Game.Key(SDLK_z, true);
            Game.Frame(level, 2);
            Assert.Equal(Plane.State.STALLED, player.state);
            Assert.Equal(14, player.angle);
            Game.Key(SDLK_z, false);
            // Once z is released, ten frames bring the plane out of the stall.
            Game.Frame(level, 10);
            Assert.Equal(Plane.State.FLYING, player.state);
        }

        [Fact]
        public void CrashCostsALifeAndComesBackHome()
        {
            DataContainer level = Game.Level(Gamemode.SINGLE);
            Plane player = GameContainer.player;
            // Placed 20 high at angle 12 and speed 8, the plane reaches the ground within two
            // frames. Column 808 is read first so that a lowered crater can be detected.
            Game.Place(player, level, 800, 20, 12, 8);
            int ground = level.ground[808];
            Game.Frame(level, 2);
            Assert.Equal(Plane.State.CRASHED, player.state);
            // One crash leaves 4 lives.
            Assert.Equal(4u, player.lives);
            Assert.True(level.ground[808] < ground);
            Assert.NotEmpty(Game.All<Frag>(level));
            // Within 25 more frames the plane is flying again back at the home runway x of 1270.
            Game.Frame(level, 25);
            Assert.Equal(Plane.State.FLYING, player.state);
            Assert.Equal(1270, player.x.integer);
        }

        [Fact]
        public void LandingAtHomeRefills()
        {
            DataContainer level = Game.Level(Gamemode.SINGLE);
            Plane player = GameContainer.player;
            Game.Place(player, level, 1275, 17, 15, SopDefs.minspeed);
            // Ammo, bombs and life are drained first so that the refill can be seen after landing.
            player.ammo = 0;
            player.bombs = 0;
            player.life = 10;
            Game.Frame(level, 2);
            Assert.True(player.athome);
            Assert.Equal(Plane.State.FLYING, player.state);
            Assert.Equal(Plane.MAX_AMMO, player.ammo);
            Assert.Equal(Plane.MAX_BOMBS, player.bombs);
            Assert.Equal(Plane.MAX_FUEL, player.life);
        }

        [Fact]
        public void LandingTooFastCrashes()
        {
            DataContainer level = Game.Level(Gamemode.SINGLE);
            Plane player = GameContainer.player;
            // The same landing spot as the refill test, but at maxspeed, which turns the landing
            // into a crash.
            Game.Place(player, level, 1275, 17, 15, SopDefs.maxspeed);
            Game.Frame(level, 2);
            Assert.Equal(Plane.State.CRASHED, player.state);
        }

        [Fact]
        public void BombFallsAndLeavesACrater()
        {
            DataContainer level = Game.Level(Gamemode.SINGLE);
            Plane player = GameContainer.player;
            // Dropped from height 60 at speed 4, the bomb reaches the ground within the 20 frames
            // that follow.
            Game.Place(player, level, 800, 60, 0, 4);
            Game.Key(SDLK_PERIOD, true);
            Game.Frame(level, 1);
            Game.Key(SDLK_PERIOD, false);
            Bomb bomb = Assert.Single(Game.All<Bomb>(level));
            Assert.Equal(Plane.MAX_BOMBS - 1, player.bombs);
            // The ground is copied because the crater changes level.ground in place; a reference
            // taken to the same array would always compare equal.
            int[] before = (int[])level.ground.Clone();
            Game.Frame(level, 20);
            Assert.Empty(Game.All<Bomb>(level));
            Assert.NotEqual(before, level.ground);
        }

        [Fact]
        public void MainloopRunsFramesUntilEscape()
        {
            DataContainer level = Game.Level(Gamemode.SINGLE);
            // Escape is held before the loop starts, so the loop ends on its own once it reads the
            // key.
            Game.Key(SDLK_ESCAPE, true);
            SopDefs.processedtimerticks = 0;
            // The loop runs on a background thread so that a loop that never ends cannot keep the
            // test process alive. Join gives it at most ten seconds.
            Thread loop = new Thread(() => Game.Call("mainloop", new InitTimer(), null, null, Game.MySdl, level)) { IsBackground = true };
            loop.Start();
            Assert.True(loop.Join(10000));
            Game.Key(SDLK_ESCAPE, false);
            Assert.Equal(Gamestatus.EXITING, SopDefs.gamestatus);
        }
    }
}
