/*
 * Two string tests: whether a string equals the marker "$$$$$", and whether it is neither null nor
 * empty.
 */
namespace bstparse
{
    public static class StringExtensions
    {
        public static bool IS_PLACEHOLD(this string str)
        {
            return str == "$$$$$";
        }

        public static bool IsTrue(this string str)
        {
            return !string.IsNullOrEmpty(str);
        }
    }
}
