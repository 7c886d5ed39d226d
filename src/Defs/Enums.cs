namespace sopcs.Defs
{
    public enum Gamestatus { PLAYING, RESTARTING, EXITING }

    public enum Gamemode { UNDEFINED, SINGLE, COMPUTER, MULTIPLE, NOVICE }

    public enum Input { NOINPUT, IBMKeyboardAndJoystick, KeyboardAndJoystick, IBMKeyboard, Keyboard }

    /// <summary>
    /// One bit per control, as KeyboardHelper.inkeys() returns them.
    /// </summary>
    public enum KeyDefinition
    {
        KEY_ROTLEFT = 0x01,
        KEY_ROTRIGHT = 0x02,
        KEY_PLANEUP = 0x04,
        KEY_BOMB = 0x08,
        KEY_PLANEDOWN = 0x10,
        KEY_BULLET = 0x20,
        KEY_BREAK = 0x40,
        KEY_FLAC = 0x80,
        KEY_HUNT = 0x100,
        KEY_STEAL = 0x200,
        KEY_TRIGGER = 0x400
    }

    /// <summary>
    /// Each name is the start of a sprite file's name (see Base36).
    /// </summary>
    public enum Spritetype { PLANE, BOMB, FRAG, TARGET, DEBRIS, BIRD, FLOCK, OX, PIXEL }
}
