// Stand-in for the SmartFox 2X client's data dump: the readable text behind GetDump of SFSObject.
using System;
using System.Globalization;
using System.Text;

namespace Sfs2X.Entities.Data
{
    internal static class SFSDump
    {
        // The formatted dump: one "(type) key: value" per line, nested data indented by a tab.
        public static void WriteObject(StringBuilder sb, SFSObject obj, int depth)
        {
            foreach (string key in obj.GetKeys()) WriteEntry(sb, key + ": ", obj.RawValue(key), depth);
        }

        public static void WriteArray(StringBuilder sb, ISFSArray arr, int depth)
        {
            for (int i = 0; i < arr.Size(); i++) WriteEntry(sb, "", arr.GetElementAt(i), depth);
        }

        private static void WriteEntry(StringBuilder sb, string label, object val, int depth)
        {
            sb.Append('\t', depth);
            sb.Append('(').Append(TypeName(val)).Append(") ").Append(label);
            if (val is SFSObject || val is ISFSArray)
            {
                sb.Append('\n');
                if (val is SFSObject) WriteObject(sb, (SFSObject)val, depth + 1);
                else WriteArray(sb, (ISFSArray)val, depth + 1);
                return;
            }
            sb.Append(Text(val));
            sb.Append('\n');
        }

        private static string TypeName(object val)
        {
            if (val == null) return "null";
            if (val is ISFSObject) return "sfs_object";
            if (val is ISFSArray) return "sfs_array";
            if (val is string) return "utf_string";
            string name = val.GetType().Name;
            switch (name)
            {
                case "Boolean": name = "bool"; break;
                case "Int32": name = "int"; break;
                case "Int64": name = "long"; break;
            }
            return name;
        }

        private static string Text(object val)
        {
            if (val == null) return "null";
            if (val is bool) return (bool)val ? "true" : "false";
            return Convert.ToString(val, CultureInfo.InvariantCulture);
        }
    }
}
