/*
 * Checks input routes: a joystick key reaching inkeys, SDL events going through the SopwithEvents
 * queue, and the network key exchange over a loopback socket. Each test starts with Game.Level.
 * The network test then builds a MULTIPLE level to check the two player planes.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading;
using sopcs.Defs;
using Xunit;

namespace sopcs.Tests
{
    public class InputTests
    {
        [Fact]
        public void JoystickKeyReachesInkeysOnTheNextFrame()
        {
            Game.Level(Gamemode.SINGLE);
            Options.input = Input.IBMKeyboardAndJoystick;
            Joystick joystick = new Joystick();
            KeyboardHelper.Init(joystick);
            joystick.joykeyspressed = (int)KeyDefinition.KEY_BULLET;
            // The key shows on the second inkeys call, not the first, so joystick input lags one
            // call behind.
            Assert.Equal(0, KeyboardHelper.inkeys() & (int)KeyDefinition.KEY_BULLET);
            Assert.Equal((int)KeyDefinition.KEY_BULLET, KeyboardHelper.inkeys() & (int)KeyDefinition.KEY_BULLET);
            joystick.updatejoy();
        }

        [Fact]
        public void KeyEventsWaitUntilTakenAndOthersAreDropped()
        {
            Game.Level(Gamemode.SINGLE);
            Tao.Sdl.Sdl.SDL_Event quit = new Tao.Sdl.Sdl.SDL_Event();
            quit.type = Tao.Sdl.Sdl.SDL_QUIT;
            // In SDL 1.2, SDL_PushEvent returns 0 on success.
            Assert.Equal(0, Tao.Sdl.Sdl.SDL_PushEvent(out quit));
            Tao.Sdl.Sdl.SDL_Event escape = new Tao.Sdl.Sdl.SDL_Event();
            escape.type = escape.key.type = Tao.Sdl.Sdl.SDL_KEYDOWN;
            escape.key.keysym.sym = Tao.Sdl.Sdl.SDLK_ESCAPE;
            Assert.Equal(0, Tao.Sdl.Sdl.SDL_PushEvent(out escape));
            KeyboardHelper.flushkeybuf();
            // The result is exactly KEY_BREAK, from the Escape event alone. Afterwards the event
            // list is empty, so the quit event was not kept.
            Assert.Equal((int)KeyDefinition.KEY_BREAK, KeyboardHelper.inkeys());
            Assert.Empty(SopwithEvents.events);
            // Releases Escape so it does not stay held into later tests.
            Game.ReleaseKeys();
        }

        [Fact]
        public void NetworkPlayExchangesKeysAndBuildsBothPlanes()
        {
            // Port 0 makes the system choose a free port, which is read back and passed to
            // NetworkHelper.
            TcpListener peer = new TcpListener(IPAddress.Loopback, 0);
            peer.Start();
            int received = 0;
            Thread side = new Thread(() =>
            {
                NetworkStream stream = peer.AcceptTcpClient().GetStream();
                byte[] keys = new byte[4];
                stream.Read(keys, 0, 4);
                // The four bytes are read back with BitConverter on the same machine, so both ends
                // use the same byte order.
                received = System.BitConverter.ToInt32(keys, 0);
                stream.Write(System.BitConverter.GetBytes((int)KeyDefinition.KEY_BOMB), 0, 4);
            });
            side.Start();
            NetworkHelper.host = "localhost";
            NetworkHelper.port = ((IPEndPoint)peer.LocalEndpoint).Port;
            NetworkHelper.connect();
            NetworkHelper.putremotekeys((int)KeyDefinition.KEY_PLANEUP);
            // The test waits for the thread to finish before reading received, which the thread
            // sets.
            side.Join();
            peer.Stop();
            Assert.Equal((int)KeyDefinition.KEY_PLANEUP, received);
            Assert.Equal((int)KeyDefinition.KEY_BOMB, NetworkHelper.remotekeys);

            // A MULTIPLE level builds two player planes, cyan then magenta. The second is the
            // player, and headplanes keeps both in the same order.
            DataContainer level = Game.Level(Gamemode.MULTIPLE);
            Playerplane[] planes = Game.All<Playerplane>(level);
            Assert.Equal(2, planes.Length);
            Assert.Equal(InitSDL.Colour.cyan, planes[0].colour);
            Assert.Equal(InitSDL.Colour.magenta, planes[1].colour);
            Assert.Same(planes[1], GameContainer.player);
            Assert.Same(planes[0], GameContainer.headplanes[0]);
            Assert.Same(planes[1], GameContainer.headplanes[1]);
            Options.gameMode = Gamemode.SINGLE;
        }
    }
}
