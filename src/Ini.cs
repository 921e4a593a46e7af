/*
 * Stores settings as key=value lines under [section] headers in a plain text file, reading the
 * whole file on each call and rewriting all of it on each write. WriteValue and ReadValue share
 * one rule: a section starts at an exact "[name]" line and runs to the next line that begins with
 * "[".
 */
using System.Collections.Generic;
using System.IO;

namespace superdownloader
{
    /// <summary>
    /// INI 文件读写（托管实现，Mono 下没有 Windows 的 profile 函数）
    /// </summary>
    public class Ini
    {
        string path;

        public Ini(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// 写入值：文件、节或键不存在时创建，存在时替换
        /// </summary>
        public void WriteValue(string section, string key, string value)
        {
            List<string> lines = File.Exists(path) ? new List<string>(File.ReadAllLines(path)) : new List<string>();
            // The header must match exactly, so a header with a trailing space or different case
            // counts as absent, and a new header is appended at the end.
            int at = lines.IndexOf("[" + section + "]");
            if (at < 0)
            {
                lines.Add("[" + section + "]");
                at = lines.Count - 1;
            }
            int end = at + 1;
            // Stops at the next header or at the first "key=" line, so a new key lands at the end
            // of its own section: ["[Root]","A=1","[Other]"] with key B stops at index 2 and gives
            // ["[Root]","A=1","B=2","[Other]"].
            while (end < lines.Count && !lines[end].StartsWith("[") && !lines[end].StartsWith(key + "="))
            {
                end++;
            }
            if (end < lines.Count && lines[end].StartsWith(key + "="))
            {
                lines[end] = key + "=" + value;
            }
            else
            {
                lines.Insert(end, key + "=" + value);
            }
            File.WriteAllLines(path, lines);
        }

        /// <summary>
        /// 读取值，不存在时返回 ""
        /// </summary>
        public string ReadValue(string section, string key)
        {
            if (!File.Exists(path))
            {
                return "";
            }
            string current = "";
            foreach (string line in File.ReadAllLines(path))
            {
                if (line.StartsWith("["))
                {
                    current = line;
                }
                else if (current == "[" + section + "]" && line.StartsWith(key + "="))
                {
                    // The value is everything after the first "key=", including any further "="
                    // signs, with no trimming.
                    return line.Substring(key.Length + 1);
                }
            }
            return "";
        }
    }
}
