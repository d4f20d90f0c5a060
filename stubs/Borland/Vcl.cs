// Replaces the Delphi VCL pieces the game uses (Borland.Vcl TIniFile/TSearchRec, Borland.Vcl.Units SysUtils/Math/IniFiles):
// working replacement.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;

namespace Borland.Vcl
{
    // An ini file read and written on every call, so writes reach the disk at once.
    public class TIniFile
    {
        /// <summary>
        /// Every read and write opens the file again, so a change made to the file by another
        /// program between calls is seen by the next call.
        /// </summary>
        private readonly string fileName;

        public TIniFile(string fileName)
        {
            this.fileName = fileName;
        }

        public string ReadString(string section, string key, string def)
        {
            List<string> lines = Load();
            int end;
            int i = Find(lines, section, key, out end);
            return i < 0 ? def : lines[i].Substring(lines[i].IndexOf('=') + 1).Trim();
        }

        public int ReadInteger(string section, string key, int def)
        {
            int value;
            return Units.SysUtils.TryStrToInt(ReadString(section, key, ""), out value) ? value : def;
        }

        public bool ReadBool(string section, string key, bool def)
        {
            return ReadInteger(section, key, def ? 1 : 0) != 0;
        }

        public void WriteString(string section, string key, string value)
        {
            List<string> lines = Load();
            int end;
            int i = Find(lines, section, key, out end);
            string entry = key + "=" + value;
            if (i >= 0)
            {
                lines[i] = entry;
            }
            else if (end >= 0)
            {
                lines.Insert(end, entry);
            }
            else
            {
                lines.Add("[" + section + "]");
                lines.Add(entry);
            }
            File.WriteAllLines(fileName, lines);
        }

        public void WriteInteger(string section, string key, int value)
        {
            WriteString(section, key, Units.SysUtils.IntToStr(value));
        }

        public void WriteBool(string section, string key, bool value)
        {
            WriteString(section, key, value ? "1" : "0");
        }

        // Nothing is held open between calls.
        public void Free()
        {
        }

        private List<string> Load()
        {
            return File.Exists(fileName) ? new List<string>(File.ReadAllLines(fileName)) : new List<string>();
        }

        // Returns the index of the key's line or -1; end is where a new key of the section goes, -1 without the section.
        private static int Find(List<string> lines, string section, string key, out int end)
        {
            end = -1;
            bool inSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("["))
                {
                    inSection = string.Equals(line.Trim('[', ']').Trim(), section, StringComparison.OrdinalIgnoreCase);
                    if (inSection)
                    {
                        end = i + 1;
                    }
                }
                else if (inSection && line.Length > 0)
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0 && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    {
                        return i;
                    }
                    end = i + 1;
                }
            }
            return -1;
        }
    }

    // One search (FindFirst/FindNext); it holds its own list and position, so copies stay valid.
    public struct TSearchRec
    {
        public string Name;
        internal string[] Entries;
        internal int Next;
    }
}

namespace Borland.Vcl.Units
{
    public static class SysUtils
    {
        public const int faAnyFile = 63;

        private const int ErrorNoMoreFiles = 18;

        public static string IntToStr(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public static int StrToInt(string s)
        {
            int value;
            if (!TryStrToInt(s, out value))
            {
                // Delphi raises EConvertError at this point; this stub throws a .NET
                // FormatException with the same wording.
                throw new FormatException("'" + s + "' is not a valid integer value");
            }
            return value;
        }

        /// <summary>
        /// Only decimal digits with an optional sign are accepted, so a Delphi hex form such as $1F
        /// fails here. Delphi's integer parsing takes that form, and so ReadInteger returns def for
        /// it in this stub.
        /// </summary>
        public static bool TryStrToInt(string s, out int value)
        {
            return int.TryParse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value);
        }

        // Normal files always match; hidden (2), system (4) and directory (16) entries only when attr holds their bits.
        public static int FindFirst(string pattern, int attr, ref TSearchRec rec)
        {
            // A folder that does not exist, or a mask that matches nothing, returns 18 here.
            // Windows FindFirst reports a file-not-found or path-not-found code instead. Entries
            // also come back sorted by name, an order Windows does not promise.
            string dir = Path.GetDirectoryName(pattern);
            string mask = Path.GetFileName(pattern);
            List<string> names = new List<string>();
            if (dir.Length == 0)
            {
                dir = ".";
            }
            if (Directory.Exists(dir))
            {
                if ((attr & 16) != 0 && (mask == "*" || mask == "*.*"))
                {
                    names.Add(".");
                    names.Add("..");
                }
                string[] paths = Directory.GetFileSystemEntries(dir, mask);
                Array.Sort(paths, StringComparer.OrdinalIgnoreCase);
                foreach (string path in paths)
                {
                    if (((int)File.GetAttributes(path) & 22 & ~attr) == 0)
                    {
                        names.Add(Path.GetFileName(path));
                    }
                }
            }
            rec = new TSearchRec { Name = "", Entries = names.ToArray() };
            return FindNext(ref rec);
        }

        public static int FindNext(ref TSearchRec rec)
        {
            if (rec.Entries == null || rec.Next >= rec.Entries.Length)
            {
                return ErrorNoMoreFiles;
            }
            rec.Name = rec.Entries[rec.Next++];
            return 0;
        }

        public static void FindClose(ref TSearchRec rec)
        {
            rec.Entries = null;
        }

        public static bool FileExists(string path)
        {
            return File.Exists(path);
        }

        public static bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        public static void Sleep(uint ms)
        {
            Thread.Sleep((int)ms);
        }
    }

    public static class Math
    {
        // Delphi's Floor returns an integer, rounded toward minus infinity.
        public static int Floor(double x)
        {
            return (int)global::System.Math.Floor(x);
        }

        public static double ArcCos(double x)
        {
            return global::System.Math.Acos(x);
        }
    }

    public static class IniFiles
    {
    }
}
