/*
 * Starts the game from the command line: it puts types on the logger blacklist, parses options,
 * and either shows help (on request or after a parse error) or hands an InitSDL screen to Run. Run
 * builds the sound, timer and game containers, then either opens one of two debug viewers or goes
 * through the title screen and the game-mode and control prompts before building a level with
 * InitLevel and entering mainloop. mainloop paces frames with processtimerticks, which turns timer
 * ticks into speed credit, and each frame updates objects, redraws and resolves collisions. State
 * is shared through the static SopDefs, Options and GameContainer fields and the DataContainer
 * passed by reference. gamestatus decides whether a level goes on, restarts through restart and
 * InitLevel, or the program exits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using sopcs.Defs;
using sopcs.Objects;
using SdlDotNet.Graphics;
using SdlDotNet.Input;

namespace sopcs
{
	partial class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
            // These types go on Logger's blacklist before any other startup work, so it is in
            // place for everything that follows.
            Logger.AddToBlackList(typeof(Program));
            Logger.AddToBlackList(typeof(Target));
            Logger.AddToBlackList(typeof(Plane));
            Logger.AddToBlackList(typeof(Bird));
            Logger.AddToBlackList(typeof(Ox));
            Logger.AddToBlackList(typeof(Bullet));
            Logger.AddToBlackList(typeof(Flock));
            Logger.AddToBlackList(typeof(Playerplane));
			try
			{
				// Built before options are read; if creating it throws, the outer catch prints the
				// message and nothing else runs.
				InitSDL mySdl = new InitSDL();
				bool showHelp;
				try
				{
					// A parse error is reported and then treated as a help request, so the game
					// does not start on partly read options.
					Options.GetOptions(args, out showHelp);
				}
				catch (Exception e)
				{
					Console.WriteLine("Error initializing! " + e.Message);
					showHelp = true;
				}
				if (showHelp)
				{
					Options.ShowHelp();
				}
				else
				{
					Run(mySdl);
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("Cannot start program! " + e.Message);
			}
		}

        private static void DebugGround(InitSDL theSdl, InitTimer myTimer)
        {
            // generic vars
            Mouse.ShowCursor = true;
            // Drains the ticks built up during startup; speedtick is reassigned below but never
            // read for pacing in this viewer.
            uint speedtick = processtimerticks(0, myTimer);

            // level specific vars
            int screenleft = 50; // leftmost ground column on the screen
            int screendown = 0; // ground height at the bottom of the screen
            DataContainer dc = new DataContainer();
            // Uses the same original ground that CopyGround gives each level, so the view matches
            // a fresh game.
            dc.AssignGround(sopcs.data.Ground.originalground);

            // implicit cond & main loop
            int key = 0;
            // Runs until Escape; screenleft is clamped to the range 50..MAX_X-320, so the
            // screen's 320 columns stay in the ground.
            while (key != (int)KeyDefinition.KEY_BREAK)
            {
                key = KeyboardHelper.inkeys();
                if (key == (int)KeyDefinition.KEY_PLANEUP)
                {
                    // in here, '<' was either pressed, or held.
                    // ignore this key if we're at the starting position.
                    if (screenleft > 50)
                        screenleft--;
                }
                else
                    if (key == (int)KeyDefinition.KEY_BOMB)
                    {
                        // in here, '>' was either pressed, or held
                        // ignore this key if we're at the end point.
                        if (screenleft < Misc.MAX_X - InitSDL.units_per_screen_width)
                            screenleft++;
                    }

                // user input/render conditional
                if (key != 0)
                {
                    // Redraws only on frames with a key code, so an idle viewer draws nothing; the
                    // left column is also echoed to the console.
                    speedtick = processtimerticks(speedtick, myTimer);
                    GraphicsHelper.ClearScreen(theSdl.screen);
                    Console.WriteLine(screenleft.ToString());
                    GraphicsHelper.drawground(theSdl.screen, dc, screenleft, screendown);
                    theSdl.screen.Update();
                }

            }
        }

        /// <summary>
        /// Browses theSdl.bitmapmap one surface at a time. Space (0x20) goes back to the first
        /// surface, '.' (0x2e) and ',' (0x2C) step forward and back, and Escape (0x1b) leaves. On
        /// each key it prints the collision mask, saves the bitmap as tempN.bmp in the working
        /// directory, and draws it over a yellow block one pixel wider and taller than the surface.
        /// </summary>
        private static void DebugDisplay(InitSDL theSdl, InitTimer myTimer)
        {
            GraphicsHelper.ClearScreen(theSdl.screen);

            // level specific items
            var allVals = theSdl.bitmapmap.Values;
            // Read once; the guards below keep index within 0..count-1. With an empty map, count
            // is 0 and the first key makes ElementAt(0) throw.
            int count = theSdl.bitmapmap.Count;
            int index = 0;
            int key = 0;
            Console.Write("in DebugDisplay()\n");
            while (key != 0x1b)
            {                // clear whole screen
                theSdl.screen.Fill(System.Drawing.Color.Black);

                key = KeyboardHelper.inkey();

                // index controls
                if (key == 0x20) // reset
                    index = 0;
                else if (key == 0x2e) // '>' traditional increment option.
                {
                    if (index < count - 1)
                        index++;
                }
                else if (key == 0x2C && index > 0)
                {
                    index--; // '<' traditional decrement opt.
                }

                // do the main loop procedure after.
                if (key != 0)
                {
                    // The call only drains pending timer ticks; its result is not used for pacing.
                    processtimerticks(0, myTimer);

                    // some buffer references.
                    CollisionSurface srf = allVals.ElementAt(index);
                    System.Drawing.Bitmap myBitmap = srf.Bitmap;

                    Console.WriteLine("index is: " + index + " and height+width=" + srf.Height + " " + srf.Width + "name. whole:");
                    // count out collision array (using boolean to display 'x' or ' ')
                    int hcnt, wcnt;
                    Console.Write("//////////////////////////");
                    // collisionArray is indexed [x, y], so each row of the mask becomes one
                    // console line, with X for set cells and a space for clear ones.
                    for (hcnt = 0; hcnt < srf.Height; hcnt++)
                    {
                        Console.WriteLine("");
                        for (wcnt = 0; wcnt < srf.Width; wcnt++)
                        {
                            if (!(srf.collisionArray[wcnt, hcnt]))
                            {
                                Console.Write(" ");
                            }
                            else if (srf.collisionArray[wcnt, hcnt])
                            {
                                Console.Write("X");
                            }
                            else
                            {
                                Console.Write("!");
                            }

                        }
                    }
                    Console.WriteLine("\n//////////////////////////");
                    // save the file in its own bitmap
                    myBitmap.Save("temp" + index + ".bmp");
                    // put in a yellow rectangle at 20,20 offset.
                    for (int x = 20; x - 20 <= srf.Width; x++)
                        for (int y = 20; y - 20 <= srf.Height; y++)
                            theSdl.screen.Draw(new System.Drawing.Point(x, y), System.Drawing.Color.Yellow);
                    // then blit the bitmap over the yellow rectangle
                    theSdl.screen.Blit(srf, new System.Drawing.Point(20, 20));
                    GraphicsHelper.DisplayScreen(theSdl.screen);
                }
            }
        }

		private static void Run(InitSDL mySdl)
		{
			DataContainer dataContainer = new DataContainer();
			InitHistory myHistory = new InitHistory();
			Joystick myJoystick;
			InitSound mySound = new InitSound();
			InitTimer myTimer = new InitTimer();
			GameContainer.Init();
			// Either debug option skips the title, the prompts and the game; debugGround wins if
			// both are set.
			if (Options.debugGround || Options.debugDisplay)
			{
				KeyboardHelper.Init(Options.UseJoystick() ? new Joystick() : null);
				if (Options.debugGround) DebugGround(mySdl, myTimer); else DebugDisplay(mySdl, myTimer);
				return;
			}
			// The title picture and tune appear only when neither the game mode nor the input came
			// from the options; any key then ends them.
			if (Options.gameMode == Gamemode.UNDEFINED && Options.input == Input.NOINPUT)
			{
				displaytitlescreen(mySdl.screen);
				mySound.playtune(new Tune(Title.titlemusic, Title.titletempo));
				uint speedtick = 0;
				// Waiting still runs processtimerticks, which calls SoundSystem.soundadjust once
				// per timer tick while the title tune plays.
				while (KeyboardHelper.inkey() == 0)
				{
					speedtick = processtimerticks(speedtick, myTimer);
				}
				mySound.clearsounds();
				cleartitlescreen(mySdl.screen);
			}
			if (Options.gameMode == Gamemode.UNDEFINED)
			{
				Options.gameMode = getgamemode(mySdl.screen, myTimer);
			}
			// Each prompt only fills in what the options left undefined, so a command line can
			// skip either prompt or both.
			if (Options.input == Input.NOINPUT)
			{
				Options.input = GetControl(mySdl.screen, myTimer);
			}
			if (Options.UseJoystick())
			{
				myJoystick = new Joystick();
			}
			else
			{
				myJoystick = null;
			}
			// KeyboardHelper gets the joystick or null, matching the null checks mainloop makes
			// before each updatejoy call.
			KeyboardHelper.Init(myJoystick);
            // InitLevel ends by setting gamestatus to PLAYING, which mainloop's inner loop needs
            // before it runs any frame.
            InitLevel(ref dataContainer, mySdl);
			mainloop(myTimer,mySound,myJoystick,mySdl, ref dataContainer);
		}
        //main game loop, does everything
		private static void mainloop(InitTimer myTimer, InitSound mySound, Joystick myJoystick, InitSDL mySdl, ref DataContainer dataContainer)
        {
            // This first result is overwritten right below; the call matters because it catches up
            // ticks that built up before the loop, so they do not turn into a burst of frames.
            var speedtick = processtimerticks(0, myTimer);
            while (true)
            {
                // Reset at the start of each level, so credit left over from the previous level
                // does not run extra frames.
                speedtick = 0;
                while (SopDefs.gamestatus == Gamestatus.PLAYING)
                {
                    // Waits until at least one frame's worth of ticks has built up; each timer
                    // tick adds 10, so with speed 18 a frame needs 2 ticks.
                    do
                    {
                        speedtick = processtimerticks(speedtick, myTimer);
                    } while (speedtick < SopDefs.speed);
                    // The remainder carries over. With speed 18 it goes 2, 4, 6, 8, and then 8 +
                    // 10 reaches 18 after one tick, so five frames take nine ticks.
                    speedtick -= SopDefs.speed;
                    // Must come before CheckForCollisions: active objects register in the
                    // collision map through AddToCollisionCheck here, and the check empties that
                    // map when done.
                    updateobjects(ref dataContainer);
                    if (myJoystick != null)
                    {
                        // The joystick is polled after each of the three stages, three times per
                        // frame.
                        myJoystick.updatejoy();
                    }
                    GraphicsHelper.updatescreen(mySdl,dataContainer);
                    if (myJoystick != null)
                    {
                        myJoystick.updatejoy();
                    }
                    CollisionHelper.CheckForCollisions(mySdl,dataContainer);
                    if (myJoystick != null)
                    {
                        myJoystick.updatejoy();
                    }
                }
                // EXITING ends mainloop, and with it Run and Main; RESTARTING builds the next
                // level through restart, which sets PLAYING again.
                if (SopDefs.gamestatus == Gamestatus.EXITING)
                {
                    return;
                }
                else
                {
                    if (SopDefs.gamestatus == Gamestatus.RESTARTING)
                    {
                        restart(ref dataContainer,mySdl);
                    }
                }
            }
        }

		/// <summary>
		/// Gives a comparer-style order by integer x; at equal x, a Target goes before a
		/// non-Target. It never returns 0, so two objects of the same kind at the same x each
		/// report 1 against the other.
		/// </summary>
		private int moretotheleft(SWObject obj1, SWObject obj2)
		{
			bool result = ((obj1.x.integer < obj2.x.integer) || ((obj1.x.integer == obj2.x.integer) && ((Misc.IsInstanceOf(typeof(Target), obj1) && !Misc.IsInstanceOf(typeof(Target), obj2)))));
			if (result)
			{
				return ( - 1);
			}
			return 1;
		}

		/// <summary>
		/// Marks the plane as LOSER with endcounter 20; only the player's own loss sets gameover.
		/// </summary>
		public static void loser(Plane plane)
		{
			plane.endstatus = Plane.Endstatus.LOSER;
			if (plane == GameContainer.player)
			{
				SopDefs.gameover = true;
			}
			plane.endcounter = 20;
		}

		/// <summary>
		/// Besides setting WINNER and endcounter 72, this leaves the plane flying at rest with
		/// MAX_FUEL and Misc.MIN_SPEED.
		/// </summary>
		public static void winner(Plane plane)
		{
			plane.endstatus = Plane.Endstatus.WINNER;
			plane.endcounter = 72;
			plane.xv.Assign(0);
			plane.yv.Assign(0);
			plane.state = Plane.State.FLYING;
			plane.life = Plane.MAX_FUEL;
			plane.speed = Misc.MIN_SPEED;
		}

		/// <summary>
		/// In single play, a targetcolour equal to the player's colour changes nothing. Otherwise
		/// each plane still at NONE is settled once: planes of the other colour win if they have a
		/// life to go on with, every other plane loses, and planes already settled keep their
		/// status.
		/// </summary>
		public static void endgame(DataContainer container, int targetcolour)
		{
			if (!Options.IsMultiplayer() && targetcolour == GameContainer.player.colour)
			{
				return;
			}
			// Gives the other of the two colours: for targetcolour cyan it is cyan + magenta -
			// cyan = magenta, and the reverse for magenta.
			int loseColour = InitSDL.Colour.cyan + InitSDL.Colour.magenta - targetcolour;
			foreach (SWObject iter in container.ObjectList)
			{
				Plane plane = (Plane)Misc.DynamicCast(typeof(Plane), iter);
				if ((plane != null) && (plane.endstatus == Plane.Endstatus.NONE))
				{
					// A plane wins with lives > 1, or with exactly one life if active() is true; a
					// plane on its last life that is no longer active loses.
					if ((plane.colour == loseColour) && ((plane.lives > 1) || ((plane.lives > 0) && plane.active())))
					{
						winner(plane);
					}
					else
					{
						loser(plane);
					}
				}
			}
		}

		/// <summary>
		/// latencycount cycles through 0..latency-1. With latency 3 it goes 1, 2, 0, so in network
		/// play keys are read and sent every third frame; a latency of 1 or less keeps it at 0
		/// every frame.
		/// </summary>
		private static void updateobjects(ref DataContainer dataContainer)
		{
			if ((++SopDefs.latencycount) >= SopDefs.AdditionalOptions.latency)
			{
				SopDefs.latencycount = 0;
			}
			if (Options.IsMultiplayer() && (SopDefs.latencycount == 0))
			{
				SopDefs.lastkey = KeyboardHelper.inkeys();
				KeyboardHelper.flushkeybuf();
				NetworkHelper.putremotekeys(SopDefs.lastkey);
			}
            // Inactive objects are collected and removed after the walk, since removing a
            // LinkedList node clears its Next and would end the loop early.
            System.Collections.Generic.List<SWObject> dellist = new System.Collections.Generic.List<SWObject>();

			for (LinkedListNode<SWObject> LLNode = dataContainer.ObjectList.First; LLNode != null; LLNode = LLNode.Next)
			{
				SWObject obj = LLNode.Value;
				// update returns false for an object that should leave the list; only objects that
				// are still active register for collisions this frame.
				bool active = obj.update();
				if (active)
				{
					obj.AddToCollisionCheck();
				}
				foreach (SWObject child in obj.childlist)
				{
					dataContainer.AddToObjectList(child);
				}
				if (!active)
				{
					dellist.Add(obj);
				}
			}
			foreach (SWObject obj in dellist)
			{
				dataContainer.ObjectList.Remove(obj);
			}
			// A frame that switched gamestatus to RESTARTING does not advance framecounter.
			if (SopDefs.gamestatus != Gamestatus.RESTARTING)
			{
				SopDefs.framecounter++;
			}
		}

		private static void restart(ref DataContainer container, InitSDL mySdl)
		{
			// headplanes[0] is the player in single play and the cyan plane in network play, so
			// both copies of a network game go on alike.
			if (GameContainer.headplanes[0].endstatus == Plane.Endstatus.WINNER)
			{
				int points = 0;
				// Each remaining life scores 25 more than the last, so three lives give 25 + 50 +
				// 75 = 150, and the gauge is redrawn after each; lives ends at -1.
				while ((GameContainer.headplanes[0].lives--) > 0)
				{
					points += 25;
					GameContainer.headplanes[0].score += points;
					GraphicsHelper.displayplanesgauge(mySdl.screen, GameContainer.headplanes[0]);
				}
				// The level rises by one per win up to 6, the same cap initdifficulty applies to
				// the target range.
				if (SopDefs.AdditionalOptions.level <= 5)
				{
					SopDefs.AdditionalOptions.level++;
				}
				GameContainer.savescore = GameContainer.headplanes[0].score;
			}
			else
			{
				// A loss sends play back to level 0 and drops the saved score.
				SopDefs.AdditionalOptions.level = (GameContainer.savescore = 0);
			}
			SopDefs.gameover = false;
			InitLevel(ref container, mySdl);
		}
        /// <summary>
        /// Builds a level in a fixed order: fresh ground, an empty object list, the planes, the
        /// headplanes lookup (which needs the planes), targets, display, flocks and oxen,
        /// difficulty, then PLAYING.
        /// </summary>
        private static void InitLevel(ref DataContainer container,InitSDL sdl)
        {
            CopyGround(ref container);
            deepclear(ref container);
            if(!Options.IsMultiplayer())
            {
                // The single player is a cyan Playerplane at x 1270 with
                // SopDefs.singleplayermaxlives; both NOVICE-driven flags come from the game mode.
                container.AddToObjectList(GameContainer.player = new Playerplane(1270, InitSDL.Colour.cyan, false, false, SopDefs.singleplayermaxlives, false, Options.gameMode == Gamemode.NOVICE, Options.gameMode == Gamemode.NOVICE, container, sdl));
            }
            else
            {
                MultiplayerInit(container, sdl);
            }
            if (Options.gameMode == Gamemode.COMPUTER)
            {
                AddEnemyPlanes(container, sdl);
            }
            // headplanes holds the first cyan plane and, only in multiplayer, the first magenta
            // plane. The single-player loop stops at the first cyan plane.
            GameContainer.headplanes[0] = null;
            GameContainer.headplanes[1] = null;
            foreach (SWObject obj in container.ObjectList)
            {
                Plane plane = (Plane)Misc.DynamicCast(typeof(Plane), obj);
                if (plane != null)
                {
                    if ((plane.colour == InitSDL.Colour.cyan) && (GameContainer.headplanes[0] == null))
                    {
                        GameContainer.headplanes[0] = plane;
                        if (!Options.IsMultiplayer())
                        {
                            break;
                        }
                        else if (GameContainer.headplanes[1] != null)
                        {
                            break;
                        }
                    }
                    else
                    {
                        if (Options.IsMultiplayer() && (plane.colour == InitSDL.Colour.magenta) && (GameContainer.headplanes[1] == null))
                        {
                            GameContainer.headplanes[1] = plane;
                            if (GameContainer.headplanes[0] != null)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            // Only the first eight targets take this colour, so single play gets 18 magenta and 2
            // cyan targets, and network play 10 of each.
            int colour_targets = Options.IsMultiplayer() ? InitSDL.Colour.cyan : InitSDL.Colour.magenta;
            CreateTargets(ref container, colour_targets,sdl);
            GraphicsHelper.initdisplay(sdl.screen);
            if (Options.gameMode != Gamemode.NOVICE)
            {
                // Outside NOVICE mode, two flocks start from Flock.MIN_FLOCK_X with 2 and two from
                // Flock.MAX_FLOCK_X with -2, all at Misc.MAX_Y - 1, and two oxen are added.
                container.AddToObjectList(new Flock(sdl, container, Flock.MIN_FLOCK_X, Misc.MAX_Y - 1, 2));
                container.AddToObjectList(new Flock(sdl, container, Flock.MIN_FLOCK_X + 1000, Misc.MAX_Y - 1, 2));
                container.AddToObjectList(new Flock(sdl, container, Flock.MAX_FLOCK_X - 1000, Misc.MAX_Y - 1, -2));
                container.AddToObjectList(new Flock(sdl, container, Flock.MAX_FLOCK_X,Misc.MAX_Y - 1, -2));
                container.AddToObjectList(new Ox(sdl, container,1376, 80));
                container.AddToObjectList(new Ox(sdl, container, 1608, 91));
            }
            // restart may have raised the level just before, so speeds and target range follow the
            // new level.
            initdifficulty();
            SopDefs.gamestatus = Gamestatus.PLAYING;
        }
        private static void initdifficulty()
        {
            // Both speed limits rise by one per level. targetrange2 is stored squared: level 0
            // gives 40 * 40 = 1600, and level 6 or higher gives 100 * 100 = 10000.
            SopDefs.minspeed = Misc.MIN_SPEED + SopDefs.AdditionalOptions.level;
            SopDefs.maxspeed = Misc.MAX_SPEED + SopDefs.AdditionalOptions.level;
            SopDefs.targetrange2 = 40 + 10 * Math.Min(SopDefs.AdditionalOptions.level, 6);
            SopDefs.targetrange2 *= SopDefs.targetrange2;
        }
        private static void AddEnemyPlanes(DataContainer container,InitSDL mySdl)
        {
            // Adds three magenta computer planes. Their two int arguments, 1155..2088, 0..1154 and
            // 2089..Misc.MAX_X, split the world into adjoining spans, one per plane.
            container.AddToObjectList(new ComputerPlane(1720, InitSDL.Colour.magenta, true, false, 1155, 2088, true, true, true, container, mySdl));
            container.AddToObjectList(new ComputerPlane(588, InitSDL.Colour.magenta, false, false, 0, 1154, true, true, true, container, mySdl));
            container.AddToObjectList(new ComputerPlane(2456, InitSDL.Colour.magenta, true, false, 2089, Misc.MAX_X, true, true, true, container, mySdl));
        }
        private static void CreateTargets(ref DataContainer container, int colour_targets,InitSDL sdl)
        {
            container.AddToObjectList(new Target(191, colour_targets, Target.Type.CHIMNEY, container, sdl));
            container.AddToObjectList(new Target(284, colour_targets, Target.Type.TANK, container, sdl));
            container.AddToObjectList(new Target(409, colour_targets, Target.Type.CHIMNEY, container, sdl));
            container.AddToObjectList(new Target(539, colour_targets, Target.Type.CHIMNEY, container, sdl));
            container.AddToObjectList(new Target(685, colour_targets, Target.Type.TANK, container, sdl));
            container.AddToObjectList(new Target(807, colour_targets, Target.Type.FLAG, container, sdl));
            container.AddToObjectList(new Target(934, colour_targets, Target.Type.CHIMNEY, container, sdl));
            container.AddToObjectList(new Target(1210, colour_targets, Target.Type.FUEL, container, sdl));
            container.AddToObjectList(new Target(1240, InitSDL.Colour.cyan, Target.Type.FLAG, container, sdl));
            container.AddToObjectList(new Target(1440, InitSDL.Colour.cyan, Target.Type.TANK, container, sdl));
            container.AddToObjectList(new Target(1550, InitSDL.Colour.magenta, Target.Type.TANK, container, sdl));
            container.AddToObjectList(new Target(1750, InitSDL.Colour.magenta, Target.Type.FLAG, container, sdl));
            container.AddToObjectList(new Target(1780, InitSDL.Colour.magenta, Target.Type.FUEL, container, sdl));
            container.AddToObjectList(new Target(2024, InitSDL.Colour.magenta, Target.Type.CHIMNEY, container, sdl));
            container.AddToObjectList(new Target(2159, InitSDL.Colour.magenta, Target.Type.CHIMNEY, container, sdl));
            container.AddToObjectList(new Target(2279, InitSDL.Colour.magenta, Target.Type.TANK, container, sdl));
            container.AddToObjectList(new Target(2390, InitSDL.Colour.magenta, Target.Type.TANK, container, sdl));
            container.AddToObjectList(new Target(2549, InitSDL.Colour.magenta, Target.Type.FLAG, container, sdl));
            container.AddToObjectList(new Target(2678, InitSDL.Colour.magenta, Target.Type.FLAG, container, sdl));
            container.AddToObjectList(new Target(2763, InitSDL.Colour.magenta, Target.Type.CHIMNEY, container, sdl));
        }
        private static void deepclear(ref DataContainer dataContainer)
        {
            //clear objects
            dataContainer.ClearObjectList();
        }
        private static void CopyGround(ref DataContainer data)
        {
            // Every level, a restart included, reassigns the original ground.
            data.AssignGround(sopcs.data.Ground.originalground);
        }
		/// <summary>
		/// Redraws the title and the four control choices, then loops until a key from 1 to 4 is
		/// pressed; other keys, 0 included, are ignored while ticks keep being processed.
		/// </summary>
		private static Input GetControl(Surface screen, InitTimer theTimer)
		{
			titlefield(screen);
			GraphicsHelper.drawstr(screen, 0 * InitSDL.zoomx(), 160 * InitSDL.zoomy(), InitSDL.Colour.white, GraphicsHelper.Drawcharmode.BLACK_BACKGROUND, "Key: 1 - Joystick with IBM Keyboard");
			GraphicsHelper.drawstr(screen, 0 * InitSDL.zoomx(), (160 + 8 * 1) * InitSDL.zoomy(), InitSDL.Colour.white, GraphicsHelper.Drawcharmode.BLACK_BACKGROUND, "     2 - Joystick with non-IBM Keyboard");
			GraphicsHelper.drawstr(screen, 0 * InitSDL.zoomx(), (160 + 8 * 2) * InitSDL.zoomy(), InitSDL.Colour.white, GraphicsHelper.Drawcharmode.BLACK_BACKGROUND, "     3 - IBM Keyboard only");
			GraphicsHelper.drawstr(screen, 0 * InitSDL.zoomx(), (160 + 8 * 3) * InitSDL.zoomy(), InitSDL.Colour.white, GraphicsHelper.Drawcharmode.BLACK_BACKGROUND, "     4 - Non-IBM keyboard only");

			GraphicsHelper.DisplayScreen(screen);
			while (true)
			{
				processtimerticks(0, theTimer);
				switch (char.ToUpper(Convert.ToChar(KeyboardHelper.inkey())))
				{
					case '1':
						return Input.IBMKeyboardAndJoystick;
					case '2':
						return Input.KeyboardAndJoystick;
					case '3':
						return Input.IBMKeyboard;
					case '4':
						return Input.Keyboard;
				}
			}
		}
		/// <summary>
		/// Text positions are 8-pixel character cells scaled by zoom, so column 13, row 8 puts the
		/// title at 104 * zoomx, 64 * zoomy.
		/// </summary>
		private static void titlefield(Surface screen)
		{
			GraphicsHelper.ClearScreen(screen);
			GraphicsHelper.InitScreen(screen);
			GraphicsHelper.drawstr(screen, 13 * 8 * InitSDL.zoomx(), 8 * 8 * InitSDL.zoomy(), InitSDL.Colour.white, GraphicsHelper.Drawcharmode.BLACK_BACKGROUND, "S O P W I T H");
			GraphicsHelper.drawstr(screen, 12 * 8 * InitSDL.zoomx(), 11 * 8 * InitSDL.zoomy(), InitSDL.Colour.cyan, GraphicsHelper.Drawcharmode.BLACK_BACKGROUND, "BMB");
			GraphicsHelper.drawstr(screen, 16 * 8 * InitSDL.zoomx(), 11 * 8 * InitSDL.zoomy(), InitSDL.Colour.white, GraphicsHelper.Drawcharmode.BLACK_BACKGROUND, "Compuscience");
			GraphicsHelper.DisplayScreen(screen);
		}
		/// <summary>
		/// Keys are upper-cased, so s, c and m work too; M is accepted only when networkAvailable
		/// and is otherwise ignored like any other key.
		/// </summary>
		private static Gamemode getgamemode(Surface screen, InitTimer theTimer)
		{
			titlefield(screen);
			GraphicsHelper.drawstr(screen, 0 * InitSDL.zoomx(), 20 * 8 * InitSDL.zoomy(), InitSDL.Colour.white, GraphicsHelper.Drawcharmode.BLACK_BACKGROUND, "Key: S - single player");
			GraphicsHelper.drawstr(screen, 0 * InitSDL.zoomx(), 21 * 8 * InitSDL.zoomy(), InitSDL.Colour.white, GraphicsHelper.Drawcharmode.BLACK_BACKGROUND, "     C - single player against computer");
			if (Defs.Defs.networkAvailable)
			{
				GraphicsHelper.drawstr(screen, 0 * InitSDL.zoomx(), 22 * 8 * InitSDL.zoomy(), InitSDL.Colour.white, GraphicsHelper.Drawcharmode.BLACK_BACKGROUND, "     M - multiple players on network");
			}
			GraphicsHelper.DisplayScreen(screen);
			while (true)
			{
				processtimerticks(0, theTimer);
				char theKey = char.ToUpper(Convert.ToChar(KeyboardHelper.inkey()));
				switch (theKey)
				{
					case 'C':
						return Gamemode.COMPUTER;
					case 'M':
						if (Defs.Defs.networkAvailable)
						{
							return Gamemode.MULTIPLE;
						}
						break;
				}
				if (theKey == 'S')
				{
					return Gamemode.SINGLE;
				}
			}
		}
		/// <summary>
		/// Catches SopDefs.processedtimerticks up to myTimer.timer(), adding 10 credit and running
		/// soundadjust for each missed tick; three ticks behind with speedtick 5, it returns 35.
		/// When already caught up, it returns speedtick unchanged.
		/// </summary>
		private static uint processtimerticks(uint speedtick, InitTimer myTimer)
		{
			while (SopDefs.processedtimerticks != myTimer.timer())
			{
				speedtick += 10;
				SoundSystem.soundadjust();
				SopDefs.processedtimerticks++;
			}
			return speedtick;
		}
		private static void cleartitlescreen(Surface screen)
		{
			screen.Fill(System.Drawing.Color.Black);
			screen.Update();
		}
        /// <summary>
        /// Paints the packed picture in Title.titlescreen, scaled by zoom, then blits
        /// titleAddition.bmp into the bottom-right corner, one pixel in from both edges.
        /// </summary>
        private static void displaytitlescreen (Surface screen){
            if (screen.MustLock) {
                screen.Lock();
            }
            int offset = 0;
            int ctr;
            byte hold;
            int[] pixels = new int[4];
            // Runs exactly twice: bank 0 at 0 fills even rows and bank 1 at 8192 fills odd rows.
            // Each bank holds 8000 bytes, 80 per row and four pixels per byte, so 100 rows of 320
            // pixels.
            for (int dataframe = 0; dataframe <= 8192; dataframe += 8192)
            {
                int end_of_frame = dataframe+8000;
                for (ctr = dataframe; ctr < end_of_frame; )
                {
                    // This is a run-length step: the low seven bits count byte slots. With the top
                    // bit set, the single following byte fills all of them; with it clear, that
                    // many literal bytes follow. A control byte of 131 paints one byte three
                    // times, which is 12 pixels.
                    int step = ctr + (Title.titlescreen[offset] & 127);
                    if ((Title.titlescreen[offset++] & 128) == 128)
                    {
                        hold = Title.titlescreen[offset++];
                        for (int pcnt = 0; pcnt <= 3; pcnt++)
                            pixels[pcnt] = GraphicsHelper.cgapixel(hold, pcnt);
                        for (; ctr < step; ctr++)
                            for (int pcnt = 0; pcnt <= 3; pcnt++)
                                for (int y = 0; y < InitSDL.zoomy(); y++)
                                    for (int x = 0; x < InitSDL.zoomx(); x++)
                                        GraphicsHelper.putpixel_(screen, ((ctr % 8192 * 4) % 320 + pcnt) * InitSDL.zoomx() + x, ((ctr % 8192) / 80 * 2 + (ctr < 8192 ? 0 : 1)) * InitSDL.zoomy() + y, pixels[pcnt]);
                    }
                    else
                    {
                        // Uses the same addressing as the repeat branch: ctr 8272 is bank 1, byte
                        // 80, so its pixels land at x 0..3 of row 80 / 80 * 2 + 1 = 3.
                        for (; ctr < step; ctr++)
                        {
                            for (int pcnt = 0; pcnt <= 3; pcnt++)
                                for (int y = 0; y < InitSDL.zoomy(); y++)
                                    for (int x = 0; x < InitSDL.zoomx(); x++)
                                        GraphicsHelper.putpixel_(screen, ((ctr % 8192 * 4) % 320 + pcnt) * InitSDL.zoomx() + x, ((ctr % 8192) / 80 * 2 + (ctr < 8192 ? 0 : 1)) * InitSDL.zoomy() + y, GraphicsHelper.cgapixel(Title.titlescreen[offset], pcnt));
                            // Literal bytes advance offset once per slot, whereas a repeat uses
                            // one byte for the whole run.
                            offset++;
                        }
                    }
                }
            }
            string titlePath = Title.GetTitlePath() + "/titleAddition.bmp";
            Surface titlePic = new Surface(titlePath);
            int picX = screen.Width - titlePic.Width - 1;
            int picY = screen.Height - titlePic.Height - 1;
            screen.Blit(titlePic, new System.Drawing.Point(picX, picY));


            //wait for this last cycle of changes
            if (screen.MustLock)screen.Unlock();
            screen.Update();
            
        }

        private void TestStuff()
        {
        }
	}
}
