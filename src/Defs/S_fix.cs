namespace sopcs.Defs
{
	// This class defines a fixed point number with a 16 bit fraction
	public class S_fix
	{
		/// <summary>
		/// Sixteen directions with 0x100 as 1.0 (8 fractional bits); index 4 is the peak, so a
		/// quarter turn is four steps.
		/// </summary>
		private static int[] sine = new int[]{0x0000, 0x0062,0x00b5,0x00ed,0x0100,0x00ed,0x00b5,0x0062,0x0000,-0x0062,-0x00b5,-0x00ed,-0x0100,-0x00ed,-0x00b5,-0x0062};
		
		public int integer = 0;
		private int frac = 0;
		
		public S_fix ()
		{
		}
		
		public S_fix(int i, ushort f)
		{
			integer = i;
			frac = f;
		}
		
		public static S_fix s_cos (int speed, int angle)
		{
			// Adding 4 shifts the angle a quarter turn to read cosine from the sine table; & 15
			// wraps any angle, negative included, into 0..15.
			int s = speed * sine [(angle + 4) & 15];
				
			// s carries 8 fractional bits: s>>8 gives the whole part and s<<8 moves those bits
			// into the 16-bit fraction, e.g. speed 2 at angle 2 gives s=0x16A, integer 1, frac
			// 0x6A00.
			return (new S_fix(s>>8, (ushort)(s<<8)));
		}
		
		public static S_fix s_sin (int speed, int angle)
		{
			int s = speed * sine [(angle) & 15];
				
			return (new S_fix(s>>8, (ushort)(s<<8)));
		}
			
			
		// Operator Overload (+)
		public static S_fix operator+(S_fix lhs,S_fix rhs)
		{
			// Combining both parts into one 64-bit value lets a fraction carry or borrow reach the
			// whole part.
			long tmp = ((long)lhs.integer << 16) + (long)lhs.frac + ((long)rhs.integer << 16) + (long)rhs.frac;
			return (new S_fix((short)(tmp>>16),(ushort)tmp));
		}
		
		// Operator Overload (+)
		public static S_fix operator+(S_fix lhs,int rhs)
		{
			// Only the whole part changes; the fraction is kept as it is.
			return (new S_fix(lhs.integer + rhs,(ushort)(lhs.frac)));
		}
		
		// Operator Overload (+)
		public static S_fix operator+(int lhs,S_fix rhs)
		{
			return (new S_fix(lhs + rhs.integer, (ushort)(rhs.frac)));
		}
		
		// Operator Overload (-)
		public static S_fix operator-(S_fix lhs,S_fix rhs)
		{
			long tmp = ((long)lhs.integer << 16) + (long)lhs.frac - (((long)rhs.integer << 16) + (long)rhs.frac);
			
			return (new S_fix((short)(tmp>>16),(ushort)tmp));
		}
		
		// Operator Overload (-)
		public static S_fix operator-(S_fix lhs,int rhs)
		{
			return (new S_fix(lhs.integer - rhs,(ushort)(lhs.frac)));
		}
		
		// Operator Overload (-)
		public static S_fix operator-(int lhs,S_fix rhs)
		{
			return (new S_fix(lhs, 0) - rhs);
		}
		
		// assigns the rhs integer to a fixed point number excluding the fraction part
		public void Assign(int rhs)
		{
			integer = rhs;
			frac = 0;
		}
		
		public static S_fix operator++(S_fix myFix)
		{
			// This changes the operand itself rather than a copy, so every reference to it sees
			// the step.
			myFix.integer++;
			
			return myFix;
		}
		
		public static S_fix operator--(S_fix myFix)
		{
			myFix.integer--;
			
			return myFix;
		}
		
		// assigns the rhs fixed point number to a fixed point number
		public void Assign(S_fix rhs)
		{
			frac = rhs.frac;
			integer = rhs.integer;
		}
		
		public void ClearFrac()
		{
			frac = 0;
		}
		
		// string representation
		public override string ToString() 
		{
			return "int:" + integer + ",frac:" + frac;	
		}
		
	}
}
