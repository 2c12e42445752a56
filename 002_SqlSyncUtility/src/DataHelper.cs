/*
 * Small data helpers: reading a key-value row of a DataTable, and the DES form in which scope.xml
 * keeps its connection strings (DES in CBC mode, UTF-8 text, base64).
 */
using System;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace DBHelper
{
    public class DataHelper
    {
        private static readonly byte[] DesKey = Encoding.ASCII.GetBytes("SqlSync!");
        private static readonly byte[] DesIV = Encoding.ASCII.GetBytes("Scope.IV");

        /// <summary>
        /// The valueColumn of the first row whose keyColumn holds keyValue, as text; "" where no
        /// row matches.
        /// </summary>
        public static string GetRowField(DataTable table, string keyColumn, string keyValue, string valueColumn)
        {
            foreach (DataRow row in table.Rows)
            {
                if (row[keyColumn].ToString() == keyValue)
                    return row[valueColumn].ToString();
            }
            return "";
        }

        public static string DesEncode(string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            return Convert.ToBase64String(Transform(data, true));
        }

        /// <summary>
        /// Text that is not base64 of a DES block throws, as a damaged setting should.
        /// </summary>
        public static string DesDecode(string text)
        {
            byte[] data = Convert.FromBase64String(text);
            return Encoding.UTF8.GetString(Transform(data, false));
        }

        private static byte[] Transform(byte[] data, bool encrypt)
        {
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            using (MemoryStream ms = new MemoryStream())
            {
                ICryptoTransform t = encrypt ? des.CreateEncryptor(DesKey, DesIV) : des.CreateDecryptor(DesKey, DesIV);
                using (CryptoStream cs = new CryptoStream(ms, t, CryptoStreamMode.Write))
                {
                    cs.Write(data, 0, data.Length);
                }
                return ms.ToArray();
            }
        }
    }
}
