/*
 * Runs the start-up paths: the title picture drawn to the screen, command-line switch parsing into
 * static options, and the debug screens, which end when Escape is held. Options and SopDefs are
 * static, so tests put back the values they change.
 */
using System;
using System.Drawing;
using sopcs.Defs;
using Xunit;

namespace sopcs.Tests
{
    public class StartTests
    {
        [Fact]
        public void TitlePictureDecodesToTheScreen()
        {
            Game.MySdl.screen.Fill(Color.White);
            Game.Call("displaytitlescreen", Game.MySdl.screen);
            // The screen was filled white first, so a black centre pixel shows that the picture
            // was written.
            Assert.Equal(Color.FromArgb(255, 0, 0, 0), Game.MySdl.screen.GetPixel(new Point(320, 200)));
        }

        [Fact]
        public void SwitchesSelectModeInputAndOptions()
        {
            bool help;
            // The switches parse into computer mode, keyboard input, no sound and level 3, with
            // help left false.
            Options.GetOptions(new[] { "-c", "-4", "-q", "-l", "3" }, out help);
            Assert.False(help);
            Assert.Equal(Gamemode.COMPUTER, Options.gameMode);
            Assert.Equal(Input.Keyboard, Options.input);
            Assert.False(SopDefs.AdditionalOptions.soundflag);
            Assert.Equal(3, SopDefs.AdditionalOptions.level);
            Options.GetOptions(new[] { "-h" }, out help);
            Assert.True(help);
            Options.GetOptions(new[] { "-m", "-join", "localhost", "5000" }, out help);
            Assert.True(Defs.Defs.networkAvailable);
            Assert.Equal("localhost", NetworkHelper.host);
            Assert.Equal(5000, NetworkHelper.port);
            // The network flag and the sound flag are restored so that later tests in the same
            // process see the defaults.
            Defs.Defs.networkAvailable = false;
            SopDefs.AdditionalOptions.soundflag = true;
        }

        [Fact]
        public void BadSwitchesThrow()
        {
            bool help;
            Assert.Throws<ArgumentException>(() => Options.GetOptions(new[] { "-x" }, out help));
            Assert.Throws<ArgumentException>(() => Options.GetOptions(new[] { "-l" }, out help));
            // Level 9 is rejected even though level 3 is accepted.
            Assert.Throws<ArgumentException>(() => Options.GetOptions(new[] { "-l", "9" }, out help));
            Assert.Throws<ArgumentException>(() => Options.GetOptions(new[] { "-m" }, out help));
            // -join with only a host is rejected with this message, since the earlier call shows
            // it also needs a port.
            Assert.Equal("-join needs a value", Assert.Throws<ArgumentException>(() => Options.GetOptions(new[] { "-join", "localhost" }, out help)).Message);
        }

        [Fact]
        public void DebugScreensEndOnEscape()
        {
            bool help;
            Options.GetOptions(new[] { "-ground", "-1" }, out help);
            KeyboardHelper.Init(null); // as at the start: no joystick handed on yet
            SopDefs.processedtimerticks = 0;
            Game.Key(Tao.Sdl.Sdl.SDLK_ESCAPE, true);
            // With Escape already held, Run returns instead of waiting for input.
            Game.Call("Run", Game.MySdl);
            Options.debugGround = false;
            Options.input = Input.NOINPUT;
            // The tick count is reset again before the second screen so that leftover ticks from
            // Run do not carry into it.
            SopDefs.processedtimerticks = 0;
            Game.Key(Tao.Sdl.Sdl.SDLK_PERIOD, true);
            Game.Key(Tao.Sdl.Sdl.SDLK_ESCAPE, true);
            Game.Call("DebugDisplay", Game.MySdl, new InitTimer());
        }
    }
}
