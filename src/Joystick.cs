using System;
using sopcs.Defs;
using Tao.Sdl;

namespace sopcs
{
    /// <summary>
    /// The first SDL joystick, read into the same key bits as the keyboard's. With none
    /// attached it adds no keys.
    /// </summary>
    public class Joystick
    {
        public int joykeyspressed = 0;
        public int joykeysnext = 0;
        public int joykeysprev = 0;

        private const int DEADZONE = 8000;
        private IntPtr joystick = IntPtr.Zero;

        public Joystick()
        {
            if (Sdl.SDL_Init(Sdl.SDL_INIT_JOYSTICK) == 0 && Sdl.SDL_NumJoysticks() > 0)
                joystick = Sdl.SDL_JoystickOpen(0);
        }

        public void updatejoy()
        {
            if (joystick == IntPtr.Zero)
                return;
            Sdl.SDL_JoystickUpdate();
            int keys = 0;
            int xaxis = Sdl.SDL_JoystickGetAxis(joystick, 0);
            int yaxis = Sdl.SDL_JoystickGetAxis(joystick, 1);
            if (yaxis < -DEADZONE) keys |= (int)KeyDefinition.KEY_PLANEUP;
            if (yaxis > DEADZONE) keys |= (int)KeyDefinition.KEY_PLANEDOWN;
            if (xaxis < -DEADZONE) keys |= (int)KeyDefinition.KEY_ROTLEFT;
            if (xaxis > DEADZONE) keys |= (int)KeyDefinition.KEY_ROTRIGHT;
            if (Sdl.SDL_JoystickGetButton(joystick, 0) != 0) keys |= (int)KeyDefinition.KEY_BULLET;
            if (Sdl.SDL_JoystickGetButton(joystick, 1) != 0) keys |= (int)KeyDefinition.KEY_BOMB;
            // As the keyboard's latch does, a press between two frames is kept for the next one.
            joykeyspressed = keys;
            joykeysnext |= keys;
        }
    }
}
