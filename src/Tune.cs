/*
 * Plays a tune string as a stream of timer divisors, one per tick. nexttick returns the current
 * divisor, and once its tick count runs out it has playnote parse the next note up to '/'.
 * playnote turns the note letter, accidentals, octave marks, dot and length digit into a divisor
 * and a tick count. The string wraps back to its start, so the tune repeats.
 */
using System;
using System.Collections.Generic;
namespace sopcs
{
	public class Tune
	{
		private string composition;
		private uint tempo;
		private uint place;
		private int octavemultiplier;
		private uint tone;
		private int ticks;
		private int[] majorscale;
		private int[] notefreq;
		
		public Tune(string composition, uint tempo)
		{
			this.composition = composition;
			this.tempo = tempo;
			
			ticks = 0;

			// Semitone offsets of A to G within notefreq's twelve entries.
			majorscale = new int[7];
			majorscale[0] = 0;
			majorscale[1] = 2;
			majorscale[2] = 3;
			majorscale[3] = 5;
			majorscale[4] = 7;
			majorscale[5] = 8;
			majorscale[6] = 10;

			notefreq = new int[12];//'A'..'G'
			notefreq[0]  = 440;
			notefreq[1]  = 466;
			notefreq[2]  = 494;
			notefreq[3]  = 523;
			notefreq[4]  = 554;
			notefreq[5]  = 587;
			notefreq[6]  = 622;
			notefreq[7]  = 659;
			notefreq[8]  = 698;
			notefreq[9]  = 740;
			notefreq[10] = 784;
			notefreq[11] = 831;
			
		}
		
		/// <summary>
		/// Steps the tune by one timer tick and gives the divisor of the note that sounds.
		/// </summary>
		public uint nexttick()
		{
			// A note whose length rounds to zero ticks is passed over by parsing the next one.
			while (ticks <= 0)
				playnote();
			ticks--;
			return tone;
		}

		//-------------------------------------------- Tune.playnote();
		private void playnote()
		{
			var numlist = new List<int>();
			int accidental = 0;
			int dur = 2;
			int octave = 256;
			char lastnoteletter = 'R', note = '\0';
			int scaleindex = 0;
			int mult;
			do
			{
				if (place == 0)
					octavemultiplier = 256;

				note = char.ToUpper(composition[(int)place++]);

				// At the end the string wraps; the last character is then only checked for '/',
				// and the octave resets once parsing resumes at 0.
				if (place == composition.Length)
					place = 0;
				else if (char.IsLetter(note))
				{
					if (note >= 'A' && note <= 'G')
						scaleindex = majorscale[note - 'A'];
					lastnoteletter = note;
				}
				else if (note == '>')
					octavemultiplier <<= 1;
				else if (note == '<')
					octavemultiplier >>= 1;
				else if (note == '+')
					accidental++;
				else if (note == '-')
					accidental--;
				else if (note == '.')
					dur = 3;
				else if (note == ',' || note == '=')
				{}
				else if (char.IsDigit(note))
				{
					numlist.Add((int)char.GetNumericValue(note));
				}
			} while (note != '/');

			// The last digit read sets the length; none, or 0, falls back to 4.
			mult = -1;
			if (numlist.Count > 0)
				mult = numlist[numlist.Count - 1];
			if (mult <= 0)
				mult = 4;

			if (lastnoteletter == 'R')
				tone = 32000;
			else
			{
				scaleindex = scaleindex + accidental;
				while (scaleindex < 0)
				{
					scaleindex += 12;
					octave >>= 1;
				}
				while (scaleindex >= 12)
				{
					scaleindex -= 12;
					octave <<= 1;
				}
				// Example: 'C' gives index 3 and 523; with both octave values at 256, 523 * 256 *
				// 256 >> 16 = 523, so the divisor becomes clockTickRate / 523. A rest uses 32000
				// instead.
				tone = (ushort)(((long)notefreq[scaleindex] * octavemultiplier * octave) >> 16);
			}
			
			tone = (ushort)(InitTimer.clockTickRate / tone);
			
			// With dur 2, tempo 600 and length 4 this is 1200 / 240 = 5, halved to 2 ticks; a dot
			// raises dur to 3.
			ticks += (int)((dur * tempo) / (mult * 60)) >> 1;
		}
	}
}
