/*
 * Checks combat outcomes on a real level from Game.Level: bullets and bombs are placed on a target
 * and either collided directly or run through whole frames. Hits, destruction, score, end of level
 * and restart are read back from the objects and from SopDefs and GameContainer. Collide registers
 * only the objects it is given and runs the collision pass with a null container. Frame runs the
 * full update then collision order of the main loop. Each test builds its level first, and its
 * score checks assume the player's score starts at zero.
 */
using System.Linq;
using sopcs.Defs;
using sopcs.Objects;
using Xunit;

namespace sopcs.Tests
{
    public class CombatTests
    {
        /// <summary>
        /// Takes the first magenta target as the enemy. The player's own targets are picked as cyan
        /// further down.
        /// </summary>
        private static Target Enemy(DataContainer level)
        {
            return Game.All<Target>(level).First(t => t.colour == InitSDL.Colour.magenta);
        }

        /// <summary>
        /// The bullet belongs to the player, so every hit it makes is charged to the player's
        /// score. Its velocity is zero, so it stays where it is put. It sits 4 to the right of the
        /// target and 4 lower, which puts it in the target's cell.
        /// </summary>
        private static Bullet ShotAt(DataContainer level, SWObject target)
        {
            Bullet bullet = new Bullet(Game.MySdl, level, GameContainer.player, new S_fix(), new S_fix());
            bullet.x.Assign(target.x.integer + 4);
            bullet.y.Assign(target.y.integer - 4);
            return bullet;
        }

        /// <summary>
        /// A bomb at exactly the target's position, owned by the player.
        /// </summary>
        private static Bomb BombOn(DataContainer level, SWObject target)
        {
            Bomb bomb = new Bomb(Game.MySdl, level, GameContainer.player);
            bomb.x.Assign(target.x.integer);
            bomb.y.Assign(target.y.integer);
            return bomb;
        }

        /// <summary>
        /// Registers each object for this one pass only, then runs the check. The first test shows
        /// that collisionMap is empty again afterwards, so the calls do not add up across passes.
        /// </summary>
        private static void Collide(params SWObject[] objs)
        {
            foreach (SWObject obj in objs)
                obj.AddToCollisionCheck();
            CollisionHelper.CheckForCollisions(Game.MySdl, null);
        }

        /// <summary>
        /// A lone target takes no hit, and a bullet 30 to the side shares no cell with it. One
        /// bullet that does share the cell raises hitcounter from 0 to 2.
        /// </summary>
        [Fact]
        public void ObjectsCollideOnlyWhenTheyShareACell()
        {
            DataContainer level = Game.Level(Gamemode.SINGLE);
            Target target = Enemy(level);
            Collide(target);
            Assert.Equal(0, target.hitcounter);
            Bullet bullet = ShotAt(level, target);
            bullet.x.Assign(target.x.integer + 30);
            Collide(target, bullet);
            Assert.Equal(0, target.hitcounter);
            Collide(target, ShotAt(level, target));
            Assert.Equal(2, target.hitcounter);
            Assert.Empty(CollisionHelper.collisionMap);
            // A bullet that hits leaves play on its next update, before it can hit again.
            level.AddToObjectList(ShotAt(level, target));
            Game.Frame(level, 2);
            Assert.Equal(2, target.hitcounter);
        }

        /// <summary>
        /// Five hits leave the target INTACT and the sixth destroys it. Destroying an enemy target
        /// gives the player 100.
        /// </summary>
        [Fact]
        public void BulletsDestroyATargetOnlyPastItsHitCount()
        {
            DataContainer level = Game.Level(Gamemode.SINGLE);
            Target target = Enemy(level);
            for (int i = 0; i < 5; i++)
                Collide(target, ShotAt(level, target));
            Assert.Equal(Target.State.INTACT, target.state);
            Collide(target, ShotAt(level, target));
            Assert.Equal(Target.State.DESTROYED, target.state);
            Assert.Equal(100, GameContainer.player.score);
        }

        /// <summary>
        /// The bomb meeting a fragment is expected to end with life 0, and the same bomb still
        /// destroys the enemy in a single hit for 100. Bombing one of the player's own cyan targets
        /// takes the score back to 0, so it costs 100.
        /// </summary>
        [Fact]
        public void OneBombDestroysATargetAndOwnTargetsCostPoints()
        {
            DataContainer level = Game.Level(Gamemode.SINGLE);
            Target enemy = Enemy(level);
            Bomb bomb = BombOn(level, enemy);
            // The fragment is made at the bomb's own position and colour, with zero velocity.
            Collide(bomb, new Frag(Game.MySdl, level, new S_fix(bomb.x.integer, 0), new S_fix(bomb.y.integer, 0), new S_fix(), new S_fix(), 1, bomb.colour, false));
            Assert.Equal(0, bomb.life);
            Collide(enemy, bomb);
            Assert.Equal(Target.State.DESTROYED, enemy.state);
            Assert.Equal(100, GameContainer.player.score);
            Target own = Game.All<Target>(level).First(t => t.colour == InitSDL.Colour.cyan);
            Collide(own, BombOn(level, own));
            Assert.Equal(0, GameContainer.player.score);
        }

        /// <summary>
        /// Every enemy but the first is marked DESTROYED by hand, so bombing the first one is the
        /// last enemy kill.
        /// </summary>
        [Fact]
        public void LastEnemyTargetWinsTheLevel()
        {
            DataContainer level = Game.Level(Gamemode.SINGLE);
            Target[] enemies = Game.All<Target>(level).Where(t => t.colour == InitSDL.Colour.magenta).ToArray();
            foreach (Target t in enemies.Skip(1))
                t.state = Target.State.DESTROYED;
            Collide(enemies[0], BombOn(level, enemies[0]));
            Assert.Equal(Plane.Endstatus.WINNER, GameContainer.player.endstatus);
            // 72 frames after the win, the game is expected to be in RESTARTING.
            Game.Frame(level, 72);
            Assert.Equal(Gamestatus.RESTARTING, SopDefs.gamestatus);
            object[] args = { level, Game.MySdl };
            // restart is private, so it is reached through reflection. Afterwards the level has
            // moved from 0 to 1, the target range is 50*50, the minimum speed is one above
            // MIN_SPEED, the score has grown past the 100 for the kill, and play has resumed.
            Game.Call("restart", args);
            Assert.Equal(1, SopDefs.AdditionalOptions.level);
            Assert.Equal(50 * 50, SopDefs.targetrange2);
            Assert.Equal(Misc.MIN_SPEED + 1, SopDefs.minspeed);
            Assert.True(GameContainer.player.score > 100);
            Assert.Equal(Gamestatus.PLAYING, SopDefs.gamestatus);
        }

        [Fact]
        public void LastLifeLostEndsTheGame()
        {
            // Starts at level 2 with one life, with the plane 20 above the ground at angle 12 and
            // speed 8. Within 23 frames the plane is expected to be lost, making it LOSER and
            // setting gameover.
            DataContainer level = Game.Level(Gamemode.SINGLE, 2);
            Plane player = GameContainer.player;
            player.lives = 1;
            Game.Place(player, level, 800, 20, 12, 8);
            Game.Frame(level, 23);
            Assert.Equal(Plane.Endstatus.LOSER, player.endstatus);
            Assert.True(SopDefs.gameover);
            Game.Frame(level, 20);
            Assert.Equal(Gamestatus.RESTARTING, SopDefs.gamestatus);
            object[] args = { level, Game.MySdl };
            // After a lost game, restart is expected to go back to level 0 and clear gameover.
            Game.Call("restart", args);
            Assert.Equal(0, SopDefs.AdditionalOptions.level);
            Assert.False(SopDefs.gameover);
        }

        [Fact]
        public void BulletsWoundAndThenBringAPlaneDown()
        {
            DataContainer level = Game.Level(Gamemode.SINGLE);
            Plane player = GameContainer.player;
            Game.Place(player, level, 800, 80, 0, 6);
            Target enemy = Enemy(level);
            // This bullet is owned by the enemy target, not by the player.
            Bullet shot = new Bullet(Game.MySdl, level, enemy, new S_fix(), new S_fix());
            shot.x.Assign(player.x.integer + 4);
            shot.y.Assign(player.y.integer - 4);
            Collide(player, shot);
            Assert.Equal(Plane.State.WOUNDED, player.state);
            // One frame after the wound, the wounded plane is expected to have made smoke.
            Game.Frame(level);
            Assert.NotEmpty(Game.All<Smoke>(level));
            // During that frame the plane moved at speed 6, so the bullet is put back onto it to
            // share its cell again. The second hit brings the plane down, with hitcounter set to
            // FALLCOUNT.
            shot.x.Assign(player.x.integer + 4);
            Collide(player, shot);
            Assert.Equal(Plane.State.FALLING, player.state);
            Assert.Equal(Misc.FALLCOUNT, player.hitcounter);
        }

        [Fact]
        public void TargetsFireFromLevelOne()
        {
            DataContainer level = Game.Level(Gamemode.SINGLE, 2);
            Target enemy = Enemy(level);
            // Place measures height above the ground, so a larger y is higher. The player is put
            // 20 to the left of the enemy and 36 up, which is why the single bullet is expected to
            // move left (xv < 0) and up (yv > 0).
            Game.Place(GameContainer.player, level, enemy.x.integer - 20, 36, 0, 4);
            enemy.update();
            Bullet bullet = Assert.Single(Game.All<Bullet>(level));
            Assert.Equal(enemy.colour, bullet.colour);
            Assert.True(bullet.xv.integer < 0 && bullet.yv.integer > 0);
        }

        [Fact]
        public void StruckFlockScattersIntoBirds()
        {
            DataContainer level = Game.Level(Gamemode.SINGLE);
            Flock flock = Game.All<Flock>(level).First();
            int birds = Game.All<Bird>(level).Length;
            // Two bullets strike the flock in one frame and stay for their whole life: the flock
            // scatters once, and each of the two birds that meet them is charged once and gone.
            Bullet second = ShotAt(level, flock);
            // The second bullet is moved 4 further along, so the two do not sit at the same point.
            second.x.Assign(second.x.integer + 4);
            level.AddToObjectList(ShotAt(level, flock));
            level.AddToObjectList(second);
            Game.Frame(level);
            // The flock scatters once, giving 8 new birds. By ten frames the flock has left the
            // list and two of the new birds are gone, leaving 6 more birds than before. The player
            // ends on -50.
            Assert.Equal(birds + 8, Game.All<Bird>(level).Length);
            Game.Frame(level, 9);
            Assert.DoesNotContain(flock, level.ObjectList);
            Assert.Equal(birds + 6, Game.All<Bird>(level).Length);
            Assert.Equal(-50, GameContainer.player.score);
        }

        [Fact]
        public void HittingAnOxCostsPoints()
        {
            DataContainer level = Game.Level(Gamemode.SINGLE);
            Ox ox = Game.All<Ox>(level).First();
            Collide(ox, ShotAt(level, ox));
            // Hitting an ox costs 200.
            Assert.Equal(-200, GameContainer.player.score);
        }
    }
}
