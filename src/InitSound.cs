using System;

namespace sopcs
{
	/// <summary>
	/// form manifestation of the SoundSystem class
	/// </summary>
	public class InitSound : SoundSystem
	{
		public InitSound() : base()
		{
			initsound();
		}

		/// <summary>
		/// The finaliser runs at the collector's discretion, so deinitsound is not called at any
		/// fixed point.
		/// </summary>
		~InitSound()
		{
			deinitsound();
		}

		private void initsound()
		{
            Logger.WriteLine(GetType(),Priority.Low, "Initializing sound... needs to be implemented");
            Console.WriteLine("Done");
		}

		private void deinitsound()
		{
		}
	}
}
