/*
 * Gives the tests shared helpers that drive the game. They create the one SDL setup, call
 * Program's private static methods through reflection, send key events, list the objects of a
 * given type, and place objects above the ground. Level resets options, keys and GameContainer
 * before it builds a level. Everything here is static and shared, so the assembly attribute turns
 * off parallel test runs.
 */
using System;
using System.Linq;
using System.Reflection;
using sopcs;
using sopcs.Defs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace sopcs.Tests
{
    /// <summary>
    /// Brings up SDL on its dummy drivers and builds levels and frames through Program's own
    /// private steps, as the program runs them.
    /// </summary>
    public static class Game
    {
        /// <summary>
        /// Created on first use and kept for every test after that.
        /// </summary>
        private static InitSDL sdl;

        public static InitSDL MySdl
        {
            get
            {
                if (sdl == null)
                {
                    // The driver variables must be set before InitSDL starts SDL, so no display or
                    // sound device is needed.
                    Environment.SetEnvironmentVariable("SDL_VIDEODRIVER", "dummy");
                    Environment.SetEnvironmentVariable("SDL_AUDIODRIVER", "dummy");
                    sdl = new InitSDL();
                }
                return sdl;
            }
        }

        public static object Call(string method, params object[] args)
        {
            // Invoke copies by-ref results back into args, which is why callers read args[0] again
            // after the call. A wrong name makes GetMethod give null, and the call then throws.
            return typeof(Program).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
        }

        public static DataContainer Level(Gamemode mode, int level = 0)
        {
            // The steps run in order: options, level number and gameover, then held keys released,
            // then GameContainer.Init, then InitLevel on a fresh container.
            Options.gameMode = mode;
            Options.input = Input.IBMKeyboard;
            SopDefs.AdditionalOptions.level = level;
            SopDefs.gameover = false;
            ReleaseKeys();
            GameContainer.Init();
            object[] args = { new DataContainer(), MySdl };
            Call("InitLevel", args);
            return (DataContainer)args[0];
        }

        /// <summary>
        /// One frame of mainloop: the objects, then the collisions.
        /// </summary>
        public static void Frame(DataContainer container, int count = 1)
        {
            for (int i = 0; i < count; i++)
            {
                object[] args = { container };
                Call("updateobjects", args);
                // The pass uses the real container here, unlike the null that the combat tests'
                // Collide passes.
                CollisionHelper.CheckForCollisions(MySdl, container);
            }
        }

        public static void Key(int sym, bool down)
        {
            Tao.Sdl.Sdl.SDL_Event ev = new Tao.Sdl.Sdl.SDL_Event();
            ev.type = (byte)(down ? Tao.Sdl.Sdl.SDL_KEYDOWN : Tao.Sdl.Sdl.SDL_KEYUP);
            ev.key.type = ev.type;
            ev.key.keysym.sym = sym;
            SopwithEvents.events.Add(ev);
        }

        public static void ReleaseKeys()
        {
            // Sends a key-up for every control key, so no key held down by an earlier test stays
            // down.
            foreach (int sym in new[] { Tao.Sdl.Sdl.SDLK_x, Tao.Sdl.Sdl.SDLK_z, Tao.Sdl.Sdl.SDLK_COMMA, Tao.Sdl.Sdl.SDLK_SLASH, Tao.Sdl.Sdl.SDLK_SPACE, Tao.Sdl.Sdl.SDLK_PERIOD, Tao.Sdl.Sdl.SDLK_ESCAPE })
                Key(sym, false);
            // inkeys is taken twice. The joystick test shows a key reaching inkeys only on the
            // call after it is set.
            KeyboardHelper.inkeys();
            KeyboardHelper.inkeys();
        }

        public static T[] All<T>(DataContainer container)
        {
            return container.ObjectList.OfType<T>().ToArray();
        }

        /// <summary>
        /// Puts an object in the air at (x, ground + height), heading angle at speed.
        /// </summary>
        public static void Place(SWObject obj, DataContainer container, int x, int height, int angle = 0, int speed = 0)
        {
            obj.x.Assign(x);
            // The height is counted above container.ground at x + 8, not at x.
            obj.y.Assign(container.ground[x + 8] + height);
            obj.angle = angle;
            obj.speed = speed;
        }
    }
}
