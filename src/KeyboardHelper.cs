/*
 * Turns SDL keyboard events, plus joystick bits when that option is on, into a bitmask of game
 * commands once per call to inkeys. With the IBM keyboard option, pollkeyboard folds key-down and
 * key-up events into three static masks that inkeys then rotates, so a quick tap is reported once
 * and a held key every call. Otherwise inkey takes one queued key-down and inkeys maps its code to
 * a single command. Init must run before inkeys when the joystick option is on, since the joystick
 * masks are read through myJoystick.
 */
using System.Collections.Generic;

using sopcs.Defs;

namespace sopcs
{
	public static class KeyboardHelper
	{
		/// <summary>
		/// Set by Escape or Scroll Lock in pollkeyboard and not cleared in this class.
		/// </summary>
		public static bool breakf = false;
		/// <summary>
		/// Mask returned by the previous inkeys call; pollkeyboard uses it to tell whether a
		/// released key was already reported.
		/// </summary>
		static int keysprev;
		/// <summary>
		/// Mask the next inkeys call returns: keys pressed since the last call plus keys still held
		/// at that call.
		/// </summary>
		static int keysnext;
		static int keyspressed;
		
		private static Joystick myJoystick;
		
		public static void Init(Joystick joy)
		{
			myJoystick = joy;
		}

		//-------------------------------------------- Keyboard.inkey();
		public static int inkey()
		{
			SopwithEvents.pollEvents();
			foreach (Tao.Sdl.Sdl.SDL_Event ev in SopwithEvents.events)
			{
				switch (ev.type)
				{
					case Tao.Sdl.Sdl.SDL_KEYDOWN:
						// Only codes 1 to 255 are taken; the first such key-down is removed and
						// returned, other events stay queued, and 0 means none was waiting.
						if (ev.key.keysym.sym >= 1 && ev.key.keysym.sym <= 255)
						{
							SopwithEvents.events.Remove(ev);
						    return ev.key.keysym.sym;
						}
						break;
				}
			}
			return 0;
		}
		
		//-------------------------------------------- Keyboard.flushkeybuf();
		public static void flushkeybuf()
		{
			//clear the key and button events (keep the rest)
			var removeList = new List<Tao.Sdl.Sdl.SDL_Event>();
			
			foreach (Tao.Sdl.Sdl.SDL_Event curEvent in SopwithEvents.events)
			{
				bool removeEvent = true;
				switch (curEvent.type)
				{
					case Tao.Sdl.Sdl.SDL_KEYDOWN:
						// intentionally left blank.
						break;
					case Tao.Sdl.Sdl.SDL_KEYUP:
						// intentionally left blank
						break;
					default:
						removeEvent = false;
						break;
				}
				
				if (removeEvent)
					removeList.Add(curEvent);
			}
			foreach (Tao.Sdl.Sdl.SDL_Event r in removeList)
				SopwithEvents.events.Remove(r);
		}
		
		//-------------------------------------------- Keyboard.pollkeyboard();
		private static void pollkeyboard()
		{
			// Without the IBM keyboard option, key events are left for inkey to consume.
			if (Options.UseIbmKeyboard() == false)
				return;
			
			SopwithEvents.pollEvents();
			int key;
			var removeList = new List<Tao.Sdl.Sdl.SDL_Event>();
			foreach (Tao.Sdl.Sdl.SDL_Event curEvent in SopwithEvents.events)
			{
				bool removeEvent = true;
				switch (curEvent.type)
				{
					case Tao.Sdl.Sdl.SDL_KEYDOWN:
					case Tao.Sdl.Sdl.SDL_KEYUP:
						switch(curEvent.key.keysym.sym)
						{
						    case Tao.Sdl.Sdl.SDLK_z:              key = (int)KeyDefinition.KEY_ROTLEFT;       break;
						    case Tao.Sdl.Sdl.SDLK_x:            key = (int)KeyDefinition.KEY_ROTRIGHT;      break;
						    case Tao.Sdl.Sdl.SDLK_COMMA:          key = (int)KeyDefinition.KEY_PLANEUP;       break;
						    case Tao.Sdl.Sdl.SDLK_SLASH:          key = (int)KeyDefinition.KEY_PLANEDOWN;     break;
						    case Tao.Sdl.Sdl.SDLK_PERIOD:            key = (int)KeyDefinition.KEY_BOMB;          break;
						    case Tao.Sdl.Sdl.SDLK_SPACE:           key = (int)KeyDefinition.KEY_BULLET;        break;
						    case Tao.Sdl.Sdl.SDLK_b:              key = (int)KeyDefinition.KEY_FLAC;          break;

						    case Tao.Sdl.Sdl.SDLK_h:               key = (int)KeyDefinition.KEY_HUNT;          break;
						    case Tao.Sdl.Sdl.SDLK_s:               key = (int)KeyDefinition.KEY_STEAL;         break;
						    case Tao.Sdl.Sdl.SDLK_p:              key = (int)KeyDefinition.KEY_TRIGGER;       break;

						    case Tao.Sdl.Sdl.SDLK_ESCAPE:
						    case Tao.Sdl.Sdl.SDLK_SCROLLOCK:		key = (int)KeyDefinition.KEY_BREAK; breakf = true; break;

						    default:                                key = 0;                                 break;
						}

						// Unmapped keys give 0 and leave the masks alone, but their events are
						// still removed below.
						if (key != 0)
						{
							if (curEvent.type == Tao.Sdl.Sdl.SDL_KEYUP)
							{
								// A key released before any inkeys call saw it stays in keysnext,
								// so a press and release within one frame is still reported once.
								if ((key & keysprev) != 0)
									keysnext &= ~key;
								keyspressed &= ~key;
							}
							else
							{
								keyspressed |=key;
								keysnext |= key;
							}
						}

						break;
					default:
						removeEvent = false;
						break;

				}
				if (removeEvent)
					removeList.Add(curEvent);
			}
			foreach (Tao.Sdl.Sdl.SDL_Event r in removeList)
				SopwithEvents.events.Remove(r);
			removeList.Clear();
		}
		
		//-------------------------------------------- Keyboard.inkeys();
		public static int inkeys()
		{
			int k;
			
			if (Options.UseIbmKeyboard())
			{
				pollkeyboard();
				// Example: Z pressed and released between calls leaves keysnext holding ROTLEFT
				// and keyspressed empty, so this call returns ROTLEFT and the next starts empty; a
				// held key stays in keyspressed and is returned every call.
				k = keysprev = keysnext;
				keysnext = keyspressed;
				flushkeybuf();
			}
			else
			{
				// One queued key per call; each pair of codes maps to one command, and any other
				// code gives 0.
				switch (inkey())
				{
					case 27:	k = (int)KeyDefinition.KEY_BREAK; break;
					case 32:	k = (int)KeyDefinition.KEY_BULLET; break;

				    case 44:
				    case 60:	k = (int)KeyDefinition.KEY_PLANEUP; break;

				    case 46:
				    case 62:   k = (int)KeyDefinition.KEY_BOMB; break;

				    case 47:
				    case 63:    k = (int)KeyDefinition.KEY_PLANEDOWN; break;
					
					case 66:
					case 98:   k = (int)KeyDefinition.KEY_FLAC; break;

					case 72:
					case 104:    k = (int)KeyDefinition.KEY_HUNT; break;

					case 80:
					case 112:    k = (int)KeyDefinition.KEY_TRIGGER; break;

					case 83:
					case 115:   k = (int)KeyDefinition.KEY_STEAL; break;
					
					case 88:
					case 120:   k = (int)KeyDefinition.KEY_ROTRIGHT; break;

					case 90:
					case 122:  k = (int)KeyDefinition.KEY_ROTLEFT; break;

					default:
					{
						k = 0;
						break;
					}
					
				}
			}

			if (Options.UseJoystick())
			{
				// Same rotation as the keyboard masks, applied to the joystick's fields and ORed
				// into the result.
				myJoystick.joykeysprev = myJoystick.joykeysnext;
				myJoystick.joykeysnext = myJoystick.joykeyspressed;
				k |= myJoystick.joykeysprev;
			}

			return k;
		}
	}
}
