// Replaces the Delphi for .NET runtime (Borland.Delphi, Borland.Delphi.Units.System): working replacement.
// Attributes and the metaclass machinery are compile-only; Free, text files, Random and the string compare are real.
using System;
using System.Globalization;
using System.IO;

namespace Borland.Delphi
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class TUnitNameAttribute : Attribute
    {
        public TUnitNameAttribute(string name)
        {
        }
    }

    public sealed class TIdentifierAttribute : Attribute
    {
        public TIdentifierAttribute(string name)
        {
        }
    }

    public sealed class TMethodAttribute : Attribute
    {
        public TMethodAttribute(uint kind)
        {
        }
    }

    public sealed class TAliasTypeAttribute : Attribute
    {
        public TAliasTypeAttribute(Type type)
        {
        }
    }

    public sealed class TSetElementTypeAttribute : Attribute
    {
        public TSetElementTypeAttribute(Type type)
        {
        }
    }

    // The metaclass (Delphi "class of TObject").
    public class TClass
    {
        public RuntimeTypeHandle FInstanceTypeHandle;
        public TClass FClassParent;
    }

    public static class TObjectHelper
    {
        public static void Free(object obj)
        {
            try
            {
                (obj as IDisposable)?.Dispose();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        public static TClass ClassType(object obj)
        {
            return new TClass { FInstanceTypeHandle = obj.GetType().TypeHandle };
        }

        public static string ClassName(TClass self)
        {
            return ClassInfo(self).Name;
        }

        public static bool ClassNameIs(TClass self, string name)
        {
            return string.Equals(ClassName(self), name, StringComparison.OrdinalIgnoreCase);
        }

        public static TClass ClassParent(TClass self)
        {
            return self.FClassParent;
        }

        public static Type ClassInfo(TClass self)
        {
            return Type.GetTypeFromHandle(self.FInstanceTypeHandle);
        }

        public static bool InheritsFrom(TClass self, TClass other)
        {
            return other != null && ClassInfo(other).IsAssignableFrom(ClassInfo(self));
        }

        public static System.Reflection.MemberInfo MethodAddress(TClass self, string name)
        {
            return Array.Find(ClassInfo(self).GetMethods(), m => m.Name == name);
        }

        public static string MethodName(TClass self, System.Reflection.MemberInfo code)
        {
            return code?.Name;
        }

        public static object FieldAddress(object obj, string name)
        {
            return obj.GetType().GetField(name);
        }

        // No class declares message handlers, so there is nothing to dispatch to.
        public static void Dispatch(object obj, ref object message)
        {
        }
    }

    // Console output (Delphi Write/WriteLn on the standard output).
    public class TextOutput
    {
        public static readonly TextOutput Output = new TextOutput();

        public TextOutput WriteWideString(string s, int width)
        {
            Console.Write((s ?? "").PadLeft(Math.Max(width, 0)));
            return this;
        }

        public TextOutput WriteInteger(int value, int width)
        {
            return WriteWideString(value.ToString(CultureInfo.InvariantCulture), width);
        }

        public void WriteLn()
        {
            Console.WriteLine();
        }
    }

    // A text file opened for reading; Reset reads it whole, so no handle stays open.
    public class Text
    {
        internal string Path;
        private string data = "";
        private int pos;

        internal void Reset()
        {
            data = File.ReadAllText(Path);
            pos = 0;
        }

        // Read(F, Integer): skips blanks and line breaks, reads one token; 0 at end of file.
        public int ReadInteger()
        {
            while (pos < data.Length && char.IsWhiteSpace(data[pos]))
            {
                pos++;
            }
            int start = pos;
            while (pos < data.Length && !char.IsWhiteSpace(data[pos]))
            {
                pos++;
            }
            if (start == pos)
            {
                return 0;
            }
            return int.Parse(data.Substring(start, pos - start), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
        }

        public void ReadLn()
        {
            int end = data.IndexOf('\n', pos);
            pos = end < 0 ? data.Length : end + 1;
        }
    }
}

namespace Borland.Delphi.Units
{
    // The System unit; inside it "System" means this class, hence global::System.
    public static class System
    {
        // The generator state itself: Random depends on nothing else.
        public static int RandSeed;

        // Current-exception slot, written by exception handlers and never read.
        public static object ExceptObject;

        public static void Randomize()
        {
            RandSeed = unchecked((int)global::System.DateTime.Now.Ticks);
        }

        public static double Random()
        {
            RandSeed = unchecked(RandSeed * 134775813 + 1);
            return (uint)RandSeed / 4294967296.0;
        }

        public static int Random(int range)
        {
            return (int)(Random() * range);
        }

        public static double Sin(double x)
        {
            return global::System.Math.Sin(x);
        }

        public static double ArcTan(double x)
        {
            return global::System.Math.Atan(x);
        }

        public static void AssignFile(ref Text f, string path)
        {
            f = new Text { Path = path };
        }

        public static void Reset(Text f)
        {
            f.Reset();
        }

        // Checks the result of the Write just made; writes to the console do not fail.
        public static void IOTest()
        {
        }

        // Delphi string comparison: ordinal, case-sensitive, nil as ''.
        public static int WStrCmp(string a, string b)
        {
            return string.CompareOrdinal(a ?? "", b ?? "");
        }
    }
}
