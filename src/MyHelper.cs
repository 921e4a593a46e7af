/*
 * Network and text helpers for the downloader: a GET decoded as UTF-8, a Base64 decode that falls
 * back to its input, an uppercase hex MD5, a Unix timestamp, and extraction of an http address
 * from page text. The three address helpers all go through FindAddress, which cuts from the first
 * "http" to the next double quote.
 */
using System;
using System.Configuration;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace MyHelper
{
    public class myhelper
    {
        /// <summary>
        /// 当前版本，与服务端 GetUpdate.ashx 的 number 比较
        /// </summary>
        public static string CurrentVersion = "1.0.0";

        /// <summary>
        /// 中转服务地址，以 "/" 结尾，取自 App.config 的 WebUrl
        /// </summary>
        public static string WebUrl = ConfigurationManager.AppSettings["WebUrl"];

        public virtual void MessageExx(string text)
        {
            MessageBox.Show(text, "提示");
        }

        /// <summary>
        /// GET 请求，返回 UTF-8 正文；网络错误抛给调用方
        /// </summary>
        public string GetWebClient(string url)
        {
            using (WebClient client = new WebClient())
            {
                // DownloadData returns raw bytes, so the body is decoded as UTF-8 whatever charset
                // the server declares.
                return Encoding.UTF8.GetString(client.DownloadData(url));
            }
        }

        /// <summary>
        /// Base64 解码；不是 Base64 的文本原样返回
        /// </summary>
        public string Base64_Decode(string text, Encoding encoding)
        {
            try
            {
                return encoding.GetString(Convert.FromBase64String(text));
            }
            catch (FormatException)
            {
                return text;
            }
        }

        public string Md5(string text)
        {
            StringBuilder hex = new StringBuilder();
            using (MD5 md5 = MD5.Create())
            {
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(text)))
                {
                    // "X2" gives two uppercase hex digits per byte, so the result is always 32
                    // characters.
                    hex.Append(b.ToString("X2"));
                }
            }
            return hex.ToString();
        }

        /// <summary>
        /// Unix 时间戳：13 位为毫秒，10 位为秒
        /// </summary>
        public string GetTimeStamp(int length)
        {
            TimeSpan span = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // Only 13 selects milliseconds; any other length, such as 10 or 0, gives seconds.
            return (length == 13 ? (long)span.TotalMilliseconds : (long)span.TotalSeconds).ToString();
        }

        /// <summary>
        /// 文本中的地址（先 URL 解码）
        /// </summary>
        public string GetDecodedUrl(string text)
        {
            return FindAddress(Uri.UnescapeDataString(text));
        }

        public string GetBokeccUrl1(string head, string text)
        {
            return head + FindAddress(text);
        }

        /// <summary>
        /// head 加上地址 "?" 之后的参数部分
        /// </summary>
        public string GetBokeccUrl2(string head, string text)
        {
            string address = FindAddress(text);
            return head + address.Substring(address.IndexOf("?") + 1);
        }

        /// <summary>
        /// 从第一个 "http" 起，到下一个引号或结尾
        /// </summary>
        static string FindAddress(string text)
        {
            text = text.Substring(Math.Max(0, text.IndexOf("http")));
            int end = text.IndexOf("\"");
            return end < 0 ? text : text.Substring(0, end);
        }
    }
}
