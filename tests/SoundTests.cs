/*
 * Checks the tone divisors that a Tune yields tick by tick and how SoundSystem lets a
 * higher-priority sound block a lower one until the higher one ends. clearsounds resets the sound
 * state before each check that depends on it, because SoundSystem is static and shared.
 */
using sopcs.Objects;
using Xunit;

namespace sopcs.Tests
{
    public class SoundTests
    {
        /// <summary>
        /// Collects the divisors returned by count successive nexttick calls.
        /// </summary>
        private static uint[] Ticks(Tune tune, int count)
        {
            uint[] divisors = new uint[count];
            for (int i = 0; i < count; i++)
                divisors[i] = tune.nexttick();
            return divisors;
        }

        [Fact]
        public void TuneGivesDivisorsAndLengths()
        {
            // A quarter note at tempo 1440 lasts 6 ticks, a half note 12.
            Tune tune = new Tune("A4/R2/A+4/>A4/", 1440);
            uint[] t = Ticks(tune, 30);
            // The first entry fills ticks 0–5, the half-length second entry fills ticks 6–17, the
            // third starts at 18 and the fourth at 24. The fourth gives 1355, which is half of
            // 2711 rounded down.
            Assert.Equal(2711u, t[0]);
            Assert.Equal(2711u, t[5]);
            Assert.Equal(37u, t[6]);
            Assert.Equal(37u, t[17]);
            Assert.Equal(2560u, t[18]);
            Assert.Equal(1355u, t[24]);
            Assert.Equal(1355u, t[29]);
        }

        [Fact]
        public void LowerSoundIsRefusedWhileAHigherPlays()
        {
            new InitSound().clearsounds();
            Assert.True(SoundSystem.requestsoundevent(Soundevent.EXPLOSION, SOUND_PRIORITY.EXPLOSION, 0));
            Assert.False(SoundSystem.requestsoundevent(Soundevent.TARGET_FIRED, SOUND_PRIORITY.FIRING, 0));
            // Five adjustments are enough for the explosion to end, and then the divisor reads 0.
            for (int i = 0; i < 5; i++)
                SoundSystem.soundadjust();
            Assert.Equal(0, SoundSystem.divisor);
            Assert.True(SoundSystem.requestsoundevent(Soundevent.TARGET_FIRED, SOUND_PRIORITY.FIRING, 0));
        }

        [Fact]
        public void FallingBombToneMovesEachTick()
        {
            DataContainer level = Game.Level(sopcs.Defs.Gamemode.SINGLE);
            new InitSound().clearsounds();
            Game.Place(GameContainer.player, level, 800, 100, 0, 4);
            Bomb bomb = new Bomb(Game.MySdl, level, GameContainer.player);
            bomb.update();
            SoundSystem.soundadjust();
            // The divisor climbs by 8 on each adjustment, from 776 to 784, while the bomb falls.
            Assert.Equal(776, SoundSystem.divisor);
            SoundSystem.soundadjust();
            Assert.Equal(784, SoundSystem.divisor);
            // The falling-bomb tone still outranks firing.
            Assert.False(SoundSystem.requestsoundevent(Soundevent.TARGET_FIRED, SOUND_PRIORITY.FIRING, 0));
            bomb.hitground();
            for (int i = 0; i < 5; i++)
                SoundSystem.soundadjust();
            Assert.Equal(0, SoundSystem.divisor);
        }
    }
}
