/*
 * Measures elapsed time in coarse game ticks: the constructor starts the SDL timer and records the
 * starting count, and timer converts the milliseconds since then into ticks.
 */
using System;

namespace sopcs
{
    class InitTimer
    {
        #region Members

        public const long clockTickRate = 1193182;
        public const long clockTicksPerTicks = 0x10000; // equals 65,536, used to signalize the need of >>16
        
        /// <summary>
        /// About 0.0182 ticks per millisecond, so 1000 elapsed milliseconds give 18 after
        /// truncation in timer.
        /// </summary>
        const float ticksPerMilliseconds = (float)clockTickRate / clockTicksPerTicks / 1000;

		private int ticksStart;

        # endregion Members

		#region Constructors

		public InitTimer()
        {
            inittimer();
        }
		#endregion
		#region Methods

		private void inittimer()
        {
            Console.WriteLine("Initializing timer...");
			SdlDotNet.Core.Timer.Initialize();
            ticksStart = SdlDotNet.Core.Timer.TicksElapsed;
            Console.WriteLine("Done.\n");
        }
        public ulong timer()
        {
            return (ulong)((ulong)(SdlDotNet.Core.Timer.TicksElapsed - ticksStart) * ticksPerMilliseconds);
        }
        private void deinittimer()
        {
        }
        #endregion
    }
}
