/*
 * Packs a sprite type and three small numbers into one sortable uint key, built either from the
 * four values or parsed from a sprite file name. Both constructors and Set cache the key in index,
 * and CompareTo and DeIndex read that cached value rather than the fields.
 */
using System;
using sopcs.Defs;

/// <summary>
/// http://en.wikipedia.org/wiki/Base_36
/// </summary>
namespace sopcs
{
    public struct Base36 : IComparable
    {
        private Spritetype type;
        private byte a1;
        private byte a2;
        private byte a3;
        private uint index;

        #region IComparable Members

        /// <summary>
        /// Sorts by type first, then by a1, a2 and a3; an argument that is not a boxed Base36 makes
        /// the cast throw InvalidCastException.
        /// </summary>
        public int CompareTo(object o)
        {
            if (index < ((Base36)o).index)
                return -1;
            else if (index == ((Base36)o).index)
                return 0;
            return 1;
        }
        #endregion

        public Base36(Spritetype type, byte a1, byte a2, byte a3)
        {
            this.type = type;
            this.a1 = a1;
            this.a2 = a2;
            this.a3 = a3;
            // A struct constructor must assign every field before it may call an instance method
            // such as Index.
            index = 0;
            index = Index();
        }

        public void Set(Spritetype type, byte a1, byte a2, byte a3)
        {
            this.type = type;
            this.a1 = a1;
            this.a2 = a2;
            this.a3 = a3;
            index = Index();
        }

        public uint Index()
        {
            // For example, a type whose value is 2 with a1 1, a2 0 and a3 35 packs to 0x02010023.
            return (uint)((byte)this.type << 24 | this.a1 << 16 | this.a2 << 8 | this.a3);
        }

        public void DeIndex( out byte type, out byte a1, out byte a2, out byte a3)
        {
            type = (byte)((index & 0xFF000000) >> 24);
            a1 = (byte)((index & 0xFF0000) >> 16);
            a2 = (byte)((index & 0xFF00) >> 8);
            a3 = (byte)(index & 0xFF);
        }

        public override string ToString()
        {
            return type.ToString()+","+a1+","+a2+","+a3;
        }


        public string ToCppString()
        {
            return ""; 
        }

        #region Base36 Conversion Methods

        /// <summary>
        /// Values 0 to 9 become digit characters and 10 upward become lowercase letters, so 10
        /// gives 'a' and 35 gives 'z'; CharToBase36 reverses this for digits and lowercase letters.
        /// </summary>
        public static char ByteToBase36(byte b)
        {
            if (b < 10)
                return b.ToString()[0];
            else
                return (char)(b + 'a' - 10);
        }

        public static byte CharToBase36(char c)
        {
            if (Char.IsDigit(c))
                return (byte)((byte)c - (byte)'0');
            else 
                return (byte)((byte)c - (byte)'a' + 10);
        }

        #endregion

        /// <summary>
        /// Parses names like "&lt;Type&gt;&lt;c1&gt;&lt;c2&gt;&lt;c3&gt;.bmp". The last seven
        /// characters must be three base-36 digits and an extension of four characters.
        /// </summary>
        public Base36(string fileName)
        {
            // For "BIRD01a.bmp", positions 6, 5 and 4 give a3 10, a2 1 and a1 0, and "BIRD" is
            // parsed as the Spritetype; an unknown name makes Enum.Parse throw.
            this.a3 = CharToBase36(fileName[fileName.Length - 1 - 4]); //4 is size of .bmp
            this.a2 = CharToBase36(fileName[fileName.Length - 2 - 4]);
            this.a1 = CharToBase36(fileName[fileName.Length - 3 - 4]);
            string type = fileName.Substring(0, fileName.Length - 3 - 4);
            this.type = (Spritetype)Enum.Parse(typeof(Spritetype), type);
            index = 0;
            index = Index();
        }

    }
}
