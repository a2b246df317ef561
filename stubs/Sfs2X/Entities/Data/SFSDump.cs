// Stand-in for the SmartFox 2X client's data dump: the readable text behind GetDump of SFSObject/SFSArray.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Text;
using Sfs2X.Util;

namespace Sfs2X.Entities.Data
{
    internal static class SFSDump
    {
        // format: one "(type) key: value" per line, nested data indented by a tab; otherwise one line.
        public static void WriteObject(StringBuilder sb, SFSObject obj, int depth, bool format)
        {
            sb.Append(format ? "" : "{");
            string[] keys = obj.GetKeys();
            for (int i = 0; i < keys.Length; i++)
            {
                if (!format && i > 0) sb.Append(", ");
                WriteEntry(sb, keys[i] + ": ", obj.RawValue(keys[i]), depth, format);
            }
            sb.Append(format ? "" : "}");
        }

        public static void WriteArray(StringBuilder sb, ISFSArray arr, int depth, bool format)
        {
            sb.Append(format ? "" : "[");
            for (int i = 0; i < arr.Size(); i++)
            {
                if (!format && i > 0) sb.Append(", ");
                WriteEntry(sb, "", arr.GetElementAt(i), depth, format);
            }
            sb.Append(format ? "" : "]");
        }

        private static void WriteEntry(StringBuilder sb, string label, object val, int depth, bool format)
        {
            if (format) sb.Append('\t', depth);
            sb.Append('(').Append(TypeName(val)).Append(") ").Append(label);
            if (val is SFSObject || val is ISFSArray)
            {
                if (format) sb.Append('\n');
                if (val is SFSObject) WriteObject(sb, (SFSObject)val, depth + 1, format);
                else WriteArray(sb, (ISFSArray)val, depth + 1, format);
                return;
            }
            sb.Append(Text(val));
            if (format) sb.Append('\n');
        }

        private static string TypeName(object val)
        {
            if (val == null) return "null";
            if (val is ISFSObject) return "sfs_object";
            if (val is ISFSArray) return "sfs_array";
            if (val is ByteArray) return "byte_array";
            if (val is string) return "utf_string";
            string name = val.GetType().GetElementType() != null ? val.GetType().GetElementType().Name : val.GetType().Name;
            switch (name)
            {
                case "Boolean": name = "bool"; break;
                case "Int32": name = "int"; break;
                case "Int64": name = "long"; break;
                default: name = name.ToLowerInvariant(); break;
            }
            return val is Array ? name + "_array" : name;
        }

        private static string Text(object val)
        {
            if (val == null) return "null";
            if (val is ByteArray) return BitConverter.ToString(((ByteArray)val).Bytes);
            if (val is bool) return (bool)val ? "true" : "false";
            if (val is Array) return "[" + string.Join(", ", ((IEnumerable)val).Cast<object>().Select(Text)) + "]";
            return Convert.ToString(val, CultureInfo.InvariantCulture);
        }
    }
}
