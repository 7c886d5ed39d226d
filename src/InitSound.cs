using System;
using System.Runtime.InteropServices;
using sopcs.Defs;
using Tao.Sdl;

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

		private const int RATE = 22050;
		private static Sdl.AudioSpecCallbackDelegate callback = fillaudio;
		private static bool opened = false;
		private static long phase = 0;
		private static short[] samples = new short[0];

		private void initsound()
		{
            Logger.WriteLine(GetType(),Priority.Low, "Initializing sound...");
			if (!SopDefs.AdditionalOptions.soundflag || opened)
				return;
			// SDL_AudioSpec as SDL lays it out: freq, format, channels, silence, samples,
			// padding, size, then the callback and userdata pointers.
			IntPtr spec = Marshal.AllocHGlobal(16 + 2 * IntPtr.Size);
			for (int i = 0; i < 16 + 2 * IntPtr.Size; i++)
				Marshal.WriteByte(spec, i, 0);
			Marshal.WriteInt32(spec, 0, RATE);
			Marshal.WriteInt16(spec, 4, Sdl.AUDIO_S16);
			Marshal.WriteByte(spec, 6, 1);
			Marshal.WriteInt16(spec, 8, 512);
			Marshal.WriteIntPtr(spec, 16, Marshal.GetFunctionPointerForDelegate(callback));
			if (Sdl.SDL_Init(Sdl.SDL_INIT_AUDIO) == 0 && Sdl.SDL_OpenAudio(spec, IntPtr.Zero) == 0)
			{
				opened = true;
				Sdl.SDL_PauseAudio(0);
				// Closed before the runtime shuts down: later, the audio thread can no longer
				// call fillaudio and the close would wait for it forever.
				AppDomain.CurrentDomain.ProcessExit += delegate { deinitsound(); };
			}
			Marshal.FreeHGlobal(spec);
            Console.WriteLine("Done");
		}

		/// <summary>
		/// SDL's audio callback: a square wave at the frequency of SoundSystem.divisor.
		/// </summary>
		private static void fillaudio(IntPtr userdata, IntPtr stream, int len)
		{
			if (samples.Length != len / 2)
				samples = new short[len / 2];
			int divisor = SoundSystem.divisor;
			for (int i = 0; i < samples.Length; i++)
			{
				// A tone over half the sample rate (a rest is 32000 Hz) cannot be played: silence.
				if (divisor == 0 || InitTimer.clockTickRate / divisor > RATE / 2)
				{
					samples[i] = 0;
					continue;
				}
				// A wave lasts divisor clock cycles, that is divisor * RATE / clockTickRate samples.
				phase = (phase + InitTimer.clockTickRate) % ((long)divisor * RATE);
				samples[i] = (short)(phase < (long)divisor * RATE / 2 ? 6000 : -6000);
			}
			Marshal.Copy(samples, 0, stream, samples.Length);
		}

		private void deinitsound()
		{
			if (opened)
			{
				opened = false;
				Sdl.SDL_CloseAudio();
			}
		}
	}
}
