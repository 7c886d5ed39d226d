using sopcs.Defs;

namespace sopcs
{
	partial class Program
	{
		/// <summary>
		/// The two planes of network play: cyan for the side that listens, magenta for the side
		/// that joins; the other side's plane flies by the peer's keys.
		/// </summary>
		private static void MultiplayerInit(DataContainer container, InitSDL sdl)
		{
			NetworkHelper.connect();
			bool cyanislocal = NetworkHelper.host == null;
			Playerplane cyan = new Playerplane(1270, InitSDL.Colour.cyan, false, !cyanislocal, SopDefs.singleplayermaxlives, false, false, false, container, sdl);
			Playerplane magenta = new Playerplane(1720, InitSDL.Colour.magenta, true, cyanislocal, SopDefs.singleplayermaxlives, false, false, false, container, sdl);
			container.AddToObjectList(cyan);
			container.AddToObjectList(magenta);
			GameContainer.player = cyanislocal ? cyan : magenta;
		}
	}
}
