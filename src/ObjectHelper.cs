/*
 * Computes a distance measure between two points and applies score changes when an object is
 * destroyed. scorepenalty decides whether an object counts, then hands it to scoretarget, which
 * adjusts a headplane's score and redraws it.
 */
using System;
using System.Diagnostics;
using SdlDotNet.Graphics;
using SdlDotNet.Core;
using SdlDotNet.Input;


using Tao.Sdl;	


namespace sopcs {
	static class ObjectHelper
	{ // ----------- range ---------
		public static int range(int x0, int y0, int x1, int y1)
		{ int dx, dy, delta;

			dx = Math.Abs(x0 - x1); 
			dy = Math.Abs(y0 - y1);
			// Unless version is 2, vertical distance is stretched by half, e.g. dy 10 becomes 15.
			if (Defs.SopDefs.version != 2) dy += dy >> 1;

			// When both axes are under 125, the result is the exact squared distance and is
			// positive.
			if (dx < 125 && dy < 125)
			  return dx*dx+dy*dy;

			if (dx < dy) {delta = dx; dx = dy; dy = delta;}
			// Otherwise it returns a negated estimate of the plain distance, (7*max + 4*min)/8; dx
			// 200, dy 100 gives -((1400+400)>>3) = -225.
			return -((dx*7 + (dy<<2)) >> 3); // Bounding box approximation
		}

		public static void scoretarget(Surface screen,SWObject destroyed,int score)
		{ 
			// In single player, destroying a cyan object lowers player 0's score and any other
			// colour raises it.
			if (!Options.IsMultiplayer()) {
				if (destroyed.colour==InitSDL.Colour.cyan)
					GameContainer.headplanes[0].score -= score;
				else GameContainer.headplanes[0].score+=score; 
				GraphicsHelper.displayscore(screen, GameContainer.headplanes[0]);
			}
			else {
				// In multiplayer, a cyan loss credits headplane 1, any other colour credits
				// headplane 0.
				GameContainer.headplanes[destroyed.colour==InitSDL.Colour.cyan?1:0].score+=score;
				GraphicsHelper.displayscore(screen,GameContainer.headplanes[destroyed.colour==InitSDL.Colour.cyan?1:0]);
			}
		}

		public static bool scorepenalty(Surface screen,SWObject obj,int score)
		{
			Plane plane = (Plane)Defs.Misc.DynamicCast(typeof(Plane), obj);
			// Scoring applies to bullets, bombs, or a plane away from home that is flying or has
			// reached FALLCOUNT while falling.
			if ( ((plane != null) && ( plane.flying() || ((plane.state==Plane.State.FALLING) && (plane.hitcounter == Defs.Misc.FALLCOUNT))) && (!plane.athome)) || 
				  Defs.Misc.IsInstanceOf(typeof(Objects.Bullet), obj) || Defs.Misc.IsInstanceOf(typeof(Objects.Bomb), obj)) {
				Debug.WriteLine("PENALTY");
				scoretarget(screen,obj,score);
				return true;
			}
			else return false;
		}
	}
}
