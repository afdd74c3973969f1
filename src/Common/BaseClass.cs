/*
 * Cuts a string to at most length characters, taken from its left or right end.
 */
namespace EvreTix.Common
{
    public static class BaseClass
    {
        public static string Left(string str, int length)
        {
            // A shorter string is returned unchanged; a null string throws.
            return str.Length > length ? str.Substring(0, length) : str;
        }
        public static string Right(string str, int length)
        {
            return str.Length > length ? str.Substring(str.Length - length) : str;
        }
    }
}
