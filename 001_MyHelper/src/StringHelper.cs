/*
 * Static helpers that turn objects and strings into numbers, booleans and dates without throwing,
 * returning a fixed fallback value on failure, plus text filters, hex dumps, URL host extraction
 * and human-readable file sizes.
 */
using System;
using System.Linq;
using System.Text;

namespace MyHelper
{
    /// <summary>
    /// 字符串操作的一些常用辅助方法
    /// </summary>
    public class StringHelper
    {
        /// <summary>
        /// 转换为布尔型
        /// </summary>
        /// <param name="objValue">传入的 object</param>
        /// <returns>如果成功则返回 true 或者 false</returns>
        static public bool ConvertToBool(object objValue)
        {
            // Null gives false; other objects go through ToString, so a boxed true becomes "True"
            // and parses.
            if (objValue == null) return false;            
            return ConvertToBool(objValue.ToString());
        }

        /// <summary>
        /// 转换为布尔型
        /// </summary>
        /// <param name="strValue">传入的 字符串</param>
        /// <returns>如果成功则返回 true 或者 false</returns>
        static public bool ConvertToBool(string strValue)
        {
            bool b = false;
            try
            {
                // bool.Parse accepts only "True" or "False", ignoring case and surrounding white
                // space; "1", "yes" or null all end in false.
                b = bool.Parse(strValue);
            }
            catch
            {
                b = false;
            }
            return b;
        }

        /// <summary>
        /// 将指定的 对象 转换为长整型
        /// </summary>
        /// <param name="objValue">指定的 对象</param>
        /// <returns>成功返回一个长整型，失败返回 -1</returns>
        static public long ConvertToLong(object objValue)
        {
            long l = -1;
            try
            {
                // A null object throws inside the try and returns -1 like any other failure; a
                // real "-1" input returns the same value, so callers cannot tell the two apart.
                l = long.Parse(objValue.ToString());
            }
            catch
            {
                l = -1;
            }
            return l;
        }

        /// <summary>
        /// 将指定的字符串转换为长整型
        /// </summary>
        /// <param name="strValue">指定的字符串</param>
        /// <returns>成功返回一个长整型，失败返回 -1</returns>
        static public long ConvertToLong(string strValue)
        {
            long l = -1;
            try
            {
                // long.Parse uses the current culture and rejects decimals and values beyond the
                // long range, all giving -1.
                l = long.Parse(strValue);
            }
            catch
            {
                l = -1;
            }
            return l;
        }

        /// <summary>
        /// 将指定的字符串转换为整型
        /// </summary>
        /// <param name="strValue">指定的字符串</param>
        /// <returns>成功返回一个整型，失败返回 -1</returns>
        static public int ConvertToInt(string strValue)
        {
            int l = -1;
            try
            {
                // "12" gives 12; "12.5", "" and values beyond the int range give -1.
                l = int.Parse(strValue);
            }
            catch
            {
                l = -1;
            }
            return l;
        }

        /// <summary>
        /// 将指定的对象转换为整型，-1 表示转换失败
        /// </summary>
        /// <param name="objValue">整型</param>
        /// <returns>成功返回一个整型，失败返回 -1</returns>
        static public int ConvertToInt(object objValue)
        {
            string str = "";
            if (objValue != null)
                str = objValue.ToString();
            return ConvertToInt(str);
        }

        /// <summary>
        /// 将指定的字符串转换为decimal , -1 表示转换失败
        /// </summary>
        /// <param name="strValue">指定的字符串</param>
        /// <returns>成功返回一个decimal，失败返回 -1</returns>
        static public decimal ConvertToDecimal(string strValue)
        {
            decimal l = -1;
            try
            {
                // Parses with the current culture's decimal separator, so "1.5" may fail and
                // return -1 under a culture that uses a comma.
                l = decimal.Parse(strValue);
            }
            catch
            {
                l = -1;
            }
            return l;
        }

        /// <summary>
        /// 将指定的对象转换为 decimal , -1 表示转换失败
        /// </summary>
        /// <param name="objValue">指定的对象</param>
        /// <returns>成功返回一个decimal，失败返回 -1</returns>
        static public decimal ConvertToDecimal(object objValue)
        {
            if (objValue == null) return -1;
            return ConvertToDecimal(objValue.ToString());
        }

        /// <summary>
        /// 将整数表示的 IEEE754格式的字符串 转换为 浮点型，失败返回 0
        /// </summary>
        /// <param name="strValue">整数表示的 IEEE754</param>
        /// <returns>返回浮点型</returns>
        static public float ConvertFloatIEEE754(string strValue)
        {
            float l = 0;
            uint n = 0;
            try
            {
                // The text is read as an unsigned 32-bit integer and its bytes are reused as a
                // float in the same machine byte order; for example "1065353216" is 0x3F800000 and
                // gives 1.0. Negative, non-numeric or overflowing input leaves 0.
                n = uint.Parse(strValue);
                l = BitConverter.ToSingle(BitConverter.GetBytes(n), 0);
            }
            catch
            {
            }
            return l;
        }

        /// <summary>
        /// 将指定的字符串转换为 双精度类型 
        /// </summary>
        /// <param name="strValue">指定的字符串</param>
        /// <returns>成功返回一个 双精度类型 失败返回 -1</returns>
        static public double ConvertToDouble(string strValue)
        {
            double l = -1.0;
            try
            {
                // Same culture rules as ConvertToDecimal; failure gives -1.0.
                l = double.Parse(strValue);
            }
            catch
            {
                l = -1.0;
            }
            return l;
        }

        /// <summary>
        /// 将指定的字符串转换为 双精度类型 
        /// </summary>
        /// <param name="objValue">指定的字符串</param>
        /// <returns>成功返回一个 双精度类型 失败返回 -1</returns>
        static public double ConvertToDouble(object objValue)
        {
            // Null falls back to "-1", which parses to the same -1.0 as a failure.
            string str = "-1";
            if (objValue != null)
                str = objValue.ToString();
            return ConvertToDouble(str);
        }

        /// <summary>
        /// 将指定的字符串转换为 DateTime类型
        /// </summary>
        /// <param name="strValue">指定的字符串</param>
        /// <returns>成功返回一个 DateTime类型 失败返回当前时间</returns>
        static public DateTime ConvertToDateTime(string strValue)
        {
            DateTime l;
            try
            {
                // Parses with the current culture; an unparsable string returns the current local
                // time, not a sentinel.
                l = DateTime.Parse(strValue);
            }
            catch
            {
                l = DateTime.Now;
            }
            return l;
        }

        /// <summary>
        /// 将指定的对象转换为 DateTime类型
        /// </summary>
        /// <param name="objValue">指定的对象</param>
        /// <returns>成功返回一个 DateTime类型 失败返回当前时间</returns>
        static public DateTime ConvertToDateTime(object objValue)
        {
            DateTime l;
            try
            {
                // Only unboxes an existing DateTime; a string holding a date, or null, throws here
                // and yields the current time.
                l = (DateTime)objValue;
            }
            catch
            {
                l = DateTime.Now;
            }
            return l;
        }

        /// <summary>
        /// 避免 SQL 注入
        /// </summary>
        /// <param name="strVal">需要进行查询的字符串</param>
        /// <returns>过滤危险字符后的字符串</returns>
        static public string ClearInjectSQL(string strVal)
        {
            string s = strVal;
            string before;
            // The passes repeat until nothing is removed, as a removal can join two pieces into a
            // new "--" ("-/**/-"); so "a'--b" becomes "ab" while "---" leaves "-"; a null
            // argument throws.
            do
            {
                before = s;
                s = s.Replace("--", "");
                s = s.Replace("/*", "");
                s = s.Replace("*/", "");
                s = s.Replace("'", "");
            } while (s != before);
            return s;
        }

        /// <summary>
        /// 过滤 html 代码
        /// </summary>
        /// <param name="strSource">需要进行过滤的字符串</param>
        /// <returns>过滤 html 代码后的字符串</returns>
        static public string ClearInjectHTML(string strSource)
        {
            string str;
            // Null input throws; ampersands and quotes are left as they are.
            str = strSource.Replace("<", "&lt;");
            str = str.Replace(">", "&gt;");
            return str;
        }

        /// <summary>
        /// 读取text文件
        /// </summary>
        /// <param name="strFile"></param>
        /// <returns></returns>
        static public string LoadTextFile(string strFile)
        {
            string str = "";
            if (System.IO.File.Exists(strFile))
            {
                // Encoding.Default is the system ANSI code page, but a byte order mark in the file
                // still overrides it; a missing file gives an empty string.
                str = System.IO.File.ReadAllText(strFile, Encoding.Default);
            }
            return str;
        }

        /// <summary>
        /// 获得字符串的16进制码
        /// </summary>
        /// <param name="strSource">字符串</param>
        /// <param name="strSplit">间隔</param>
        /// <returns></returns>
        static public string GetHex(string strSource, string strSplit)
        {
            StringBuilder sb = new StringBuilder();
            if (strSource != null)
            {
                // Bytes come from the system ANSI code page, so non-ASCII text gives
                // code-page-dependent output; "AB" with separator "-" gives "41-42".
                byte[] buff = Encoding.Default.GetBytes(strSource);
                for (int i = 0; i < buff.Length; i++)
                {
                    sb.AppendFormat("{0:X02}", buff[i]);
                    // The separator goes between bytes only, never after the last one; a null or
                    // empty separator gives one unbroken string.
                    if (strSplit != null && strSplit.Length > 0 && i < buff.Length - 1)
                        sb.Append(strSplit);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 获得 Buffer缓冲的16进制码
        /// </summary>
        /// <param name="buff">缓冲</param>
        /// <param name="strSplit">间隔</param>
        /// <returns></returns>
        static public string GetHex(byte[] buff, string strSplit)
        {
            StringBuilder sb = new StringBuilder();
            // Same formatting as the string overload; a null or empty buffer gives an empty
            // string.
            if (buff != null)
            {
                for (int i = 0; i < buff.Length; i++)
                {
                    sb.AppendFormat("{0:X02}", buff[i]);
                    if (strSplit != null && strSplit.Length > 0 && i < buff.Length - 1)
                        sb.Append(strSplit);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 截取url字符串中的http://xxx.xx.xx.xx/ 的部分
        /// </summary>
        /// <param name="strURL"></param>
        /// <returns></returns>
        static public string GetUrlHostPart(string strURL)
        {
            // Returned unchanged when the input is null, five characters or shorter, or has no
            // colon after its first character.
            string strHost = "http://127.0.0.1/";
            if (strURL != null)
            {
                if (strURL.Length > 5)
                {
                    int n = strURL.IndexOf(':');
                    if (n > 0)
                    {
                        n = Math.Min(n + 3, strURL.Length);
                        n = strURL.IndexOf('/', n);
                        if (n > 0)
                        {
                            strHost = strURL.Substring(0, n + 1);
                        }
                        else
                        {
                            strHost = strURL;
                        }
                    }
                }
            }

            return strHost;
        }

        static public string GetFileLength(long nLength)
        {
            // Sizes under 1024, including zero and negative values, are shown in bytes with the
            // byte suffix.
            if (nLength < 1024)
                return nLength + "字节";
            // Below 1 MiB the size is whole kilobytes by integer division, so 1500 gives "1K".
            if (nLength < 1024 * 1024)
                return (nLength / 1024) + "K";
            double d = nLength;
            // Larger sizes use floating division and the "#.##" format: 1572864 gives "1.5M", and
            // an exact 5 MiB gives "5M" because trailing zeros are dropped.
            if (nLength < 1024 * 1024 * 1024)
            {
                d /= 1024 * 1024;
                return d.ToString("#.##") + "M";
            }
            else
            {
                d /= 1024 * 1024 * 1024;
                return d.ToString("#.##") + "G";
            }
        }
    }
}
