/*
 * String extension methods that turn text into bytes, using ASCII by default, UTF-8, or any
 * encoding looked up by its lowercased name.
 */
using System.Text;

namespace PDVMobile.Utils
{
    public static class ParceBytes
    {
        public static byte[] ToBytes(this string str)
        {
            return Encoding.ASCII.GetBytes(str);
        }

        public static byte[] ToBytes(this string str, string encoding)
        {
            return Encoding.GetEncoding(encoding.ToLower()).GetBytes(str);
        }

        public static byte[] ToBytesUtf8(this string str)
        {
            return System.Text.Encoding.UTF8.GetBytes(str);
        }
    }
}
