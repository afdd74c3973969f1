/*
 * Lenient conversions that fall back to a default instead of throwing.
 */
using System;
namespace EvreTix.Common
{
    public static class DataConverter
    {
        public static int CLng(object input)
        {
            int result;
            // Null, text, or a decimal such as 3.5 gives 0.
            return int.TryParse(Convert.ToString(input), out result) ? result : 0;
        }
        public static bool CBool(string input)
        {
            // Only true in any letter case, or 1, counts as true; yes or null gives false.
            return string.Equals(input, "True", StringComparison.OrdinalIgnoreCase) || input == "1";
        }
        //不能识别的日期取当前时间
        public static DateTime CDate(object input)
        {
            DateTime result;
            return DateTime.TryParse(Convert.ToString(input), out result) ? result : DateTime.Now;
        }
    }
}
