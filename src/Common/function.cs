/*
 * Shared page helpers: an IP block for admin pages, an error page that ends the response, and a
 * pinyin-initial converter for Chinese text. AccessRule reads the refused list from SiteConfig on
 * every call and hands a match to WriteErrMsg, which clears any output already buffered before
 * writing its page.
 */
using System;
using System.Text;
using System.Web;
namespace EvreTix.Common
{
    public static class function
    {
        //管理页访问规则:配置中拒绝的IP不得访问,列表为空时全部放行
        public static void AccessRule()
        {
            string ip = HttpContext.Current.Request.UserHostAddress;
            // Empty entries are skipped and each entry is trimmed, so spaces around the commas do
            // not matter; the comparison is exact text.
            foreach (string refused in SiteConfig.SiteOption.RefusedIP.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (refused.Trim() == ip)
                {
                    // WriteErrMsg ends the response, so the loop does not go on after a match.
                    WriteErrMsg("你的IP(" + ip + ")已被禁止访问管理页!");
                }
            }
        }
        //输出错误信息页并结束响应
        public static void WriteErrMsg(string msg)
        {
            HttpResponse response = HttpContext.Current.Response;
            response.Clear();
            response.ContentType = "text/html";
            response.Write("<!DOCTYPE html><html><head><meta charset=\"utf-8\" /><title>错误信息</title></head><body><p>" + msg + "</p><a href=\"javascript:history.back()\">返回</a></body></html>");
            response.End();
        }
        //GB2312一级汉字按拼音排序,各声母首字的区位码
        private static readonly int[] areaCode = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52980, 53689, 54481, 55290 };
        /// <summary>
        /// Holds 23 letters, one for each areaCode entry before the last; the last entry only marks
        /// the upper bound.
        /// </summary>
        private const string letters = "ABCDEFGHJKLMNOPQRSTWXYZ";
        //取每个汉字拼音的首字母,其他字符原样保留
        public static string GetChineseFirstChar(string text)
        {
            Encoding gb = Encoding.GetEncoding(936);
            StringBuilder sb = new StringBuilder();
            foreach (char c in text)
            {
                byte[] bytes = gb.GetBytes(c.ToString());
                // Code page 936 encodes a Chinese character as two bytes, read here as one
                // big-endian number; a single-byte character such as an ASCII letter gets 0.
                int code = bytes.Length == 2 ? bytes[0] * 256 + bytes[1] : 0;
                int i = letters.Length - 1;
                // Scans down from the last letter to the first letter whose start code is at or
                // below this code.
                while (i >= 0 && code < areaCode[i])
                {
                    i--;
                }
                // A code below the first start, or at or above the final bound, keeps the
                // character as it is: for A the code is 0, i falls to -1, and A is kept.
                sb.Append(i >= 0 && code < areaCode[letters.Length] ? letters[i] : c);
            }
            return sb.ToString();
        }
    }
}
