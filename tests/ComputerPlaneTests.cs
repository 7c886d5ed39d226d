/*
 * Checks how computer planes behave in COMPUTER mode: take-off, turning back at the edge of their
 * ground, picking a target, firing, and going home. Private fields and methods are reached through
 * reflection, so renaming them breaks these tests at run time rather than at compile time. Most
 * tests take the plane whose right_terr is 1154, place it with Game.Place, and then call update or
 * the private methods one at a time.
 */
using System.Linq;
using System.Reflection;
using sopcs.Defs;
using Xunit;

namespace sopcs.Tests
{
    public class ComputerPlaneTests
    {
        private static object Field(ComputerPlane plane, string name)
        {
            // GetField gives null for an unknown name, so a wrong name fails here with a
            // NullReferenceException.
            return typeof(ComputerPlane).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(plane);
        }

        private static void Call(ComputerPlane plane, string method, params object[] args)
        {
            typeof(ComputerPlane).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(plane, args);
        }

        private static ComputerPlane West(DataContainer level)
        {
            // Single throws unless exactly one computer plane has right_terr equal to 1154.
            return Game.All<ComputerPlane>(level).Single(p => (int)Field(p, "right_terr") == 1154);
        }

        [Fact]
        public void ThreeTakeOffAndPatrolTheirGround()
        {
            DataContainer level = Game.Level(Gamemode.COMPUTER);
            ComputerPlane[] planes = Game.All<ComputerPlane>(level);
            Assert.Equal(3, planes.Length);
            int[] starty = planes.Select(p => p.y.integer).ToArray();
            // After 30 frames all three planes are expected to be FLYING and more than 20 above
            // where they started.
            Game.Frame(level, 30);
            for (int i = 0; i < planes.Length; i++)
            {
                Assert.Equal(Plane.State.FLYING, planes[i].state);
                Assert.True(planes[i].y.integer > starty[i] + 20);
            }
        }

        [Fact]
        public void CruiseTurnsBackAtTheEdgeOfItsGround()
        {
            DataContainer level = Game.Level(Gamemode.COMPUTER);
            ComputerPlane plane = West(level);
            // The plane starts at 1100 heading right at speed 6. After 40 updates it is expected
            // to be moving left and never to have passed 1154, so right_terr acts as its
            // right-hand limit.
            Game.Place(plane, level, 1100, 60, 0, 6);
            for (int i = 0; i < 40; i++)
                plane.update();
            Assert.True(plane.xv.integer < 0);
            Assert.True(plane.x.integer <= 1154);
        }

        [Fact]
        public void AlertPicksTheNearestEnemy()
        {
            DataContainer level = Game.Level(Gamemode.COMPUTER);
            ComputerPlane[] planes = Game.All<ComputerPlane>(level);
            ComputerPlane plane = West(level);
            // The friend sits 5 away and the player 60 away. Alerting about the friend leaves
            // nearobject null, while alerting about the player sets it.
            Game.Place(plane, level, 700, 60, 0, 6);
            Plane friend = planes.First(p => p != plane);
            Game.Place(friend, level, 705, 60, 0, 6);
            Game.Place(GameContainer.player, level, 760, 60, 0, 6);
            Call(plane, "alert", friend);
            Assert.Null(Field(plane, "nearobject"));
            Call(plane, "alert", GameContainer.player);
            Assert.Same(GameContainer.player, Field(plane, "nearobject"));
            // A second cyan plane at 720 is 20 away, nearer than the player's 60, so it takes
            // over. Moving the player to 900 (200 away) and alerting again does not take it back.
            Playerplane nearer = new Playerplane(1270, InitSDL.Colour.cyan, false, false, 5, false, false, false, level, Game.MySdl);
            Game.Place(nearer, level, 720, 60, 0, 6);
            Call(plane, "alert", nearer);
            Assert.Same(nearer, Field(plane, "nearobject"));
            Game.Place(GameContainer.player, level, 900, 60, 0, 6);
            Call(plane, "alert", GameContainer.player);
            Assert.Same(nearer, Field(plane, "nearobject"));
        }

        [Fact]
        public void AttackFiresOnlyWhenTheTargetIsAheadAndNear()
        {
            DataContainer level = Game.Level(Gamemode.COMPUTER);
            ComputerPlane plane = West(level);
            // With the plane at 700 heading right, a player at 760 (60 ahead) draws fire. A player
            // at 640 (behind) draws none, and neither does one at 1000 (300 ahead).
            Game.Place(plane, level, 700, 60, 0, 6);
            Game.Place(GameContainer.player, level, 760, 60, 0, 6);
            Call(plane, "attack", GameContainer.player);
            Assert.True(plane.firing);
            Game.Place(GameContainer.player, level, 640, 60, 0, 6);
            Call(plane, "attack", GameContainer.player);
            Assert.False(plane.firing);
            Game.Place(GameContainer.player, level, 1000, 60, 0, 6);
            Call(plane, "attack", GameContainer.player);
            Assert.False(plane.firing);
        }

        [Fact]
        public void DecidedPlanesGoHomeAndLand()
        {
            DataContainer level = Game.Level(Gamemode.COMPUTER);
            ComputerPlane plane = West(level);
            Game.Place(plane, level, 400, 60, 0, 6);
            plane.endstatus = Plane.Endstatus.LOSER;
            // The cap of 200 updates makes a plane that never gets home fail the assertion instead
            // of hanging the test.
            for (int i = 0; i < 200 && !plane.athome; i++)
                plane.update();
            Assert.True(plane.athome);
            Assert.Equal(Plane.State.FLYING, plane.state);
        }
    }
}
