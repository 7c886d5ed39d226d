/*
 * Reports the byte order; IsBigEndian always returns false.
 */
namespace sopcs
{
    public class SDLHelper
    {
        public static bool IsBigEndian
        {
            get
            {
                return false;
            }
        }
    }
}
