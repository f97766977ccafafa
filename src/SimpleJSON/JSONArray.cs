/*
 * Keeps a JSON array's elements in a list, in insertion order. Out-of-range reads and removes
 * return null and out-of-range writes do nothing, so the list grows only through Add, which the
 * parser calls with a null key. ToString gives a compact form, while ToString(prefix) and ToJSON
 * give indented ones. Serialize writes the binary form, with the element count before the
 * children.
 */
using System.Collections.Generic;
using System.IO;

namespace SimpleJSON {
    /// <summary>
    /// JSON array node backed by a list. Add appends and ignores the key.
    /// </summary>
    public class JSONArray : JSONNode {
        private List<JSONNode> m_List = new List<JSONNode>();

        public override JSONNode this[int aIndex] {
            get {
                if (aIndex < 0 || aIndex >= m_List.Count)
                    return null;
                return m_List[aIndex];
            }
            set {
                if (aIndex < 0 || aIndex >= m_List.Count)
                    return;
                m_List[aIndex] = value;
            }
        }

        public override int Count {
            get { return m_List.Count; }
        }

        public override void Add(string aKey, JSONNode aItem) {
            m_List.Add(aItem);
        }

        public override JSONNode Remove(int aIndex) {
            if (aIndex < 0 || aIndex >= m_List.Count)
                return null;
            JSONNode tmp = m_List[aIndex];
            m_List.RemoveAt(aIndex);
            return tmp;
        }

        public override JSONNode Remove(JSONNode aNode) {
            // Removes only the first matching element and returns it, or null when none matches.
            return m_List.Remove(aNode) ? aNode : null;
        }

        public override IEnumerable<JSONNode> Children {
            get { return m_List; }
        }

        public override string ToString() {
            string ret = "[";
            foreach (JSONNode N in m_List) {
                // ret starts as "[", so a length above 1 means an element was already written; an
                // empty array gives "[]".
                if (ret.Length > 1)
                    ret += ", ";
                ret += N.ToString();
            }
            ret += "]";
            return ret;
        }

        public override string ToString(string aPrefix) {
            string ret = "[ ";
            foreach (JSONNode N in m_List) {
                if (ret.Length > 2)
                    ret += ", ";
                ret += "\n" + aPrefix + "   " + N.ToString(aPrefix + "   ");
            }
            ret += "\n" + aPrefix + "]";
            return ret;
        }

        public override string ToJSON(int prefix) {
            string s = new string(' ', (prefix + 1) * 2);
            string ret = "[ ";
            foreach (JSONNode N in m_List) {
                // For [1, 2] at prefix 0, s is two spaces and the result is "[ \n  1, \n  2\n  ]";
                // the closing bracket is indented like the elements.
                if (ret.Length > 3)
                    ret += ", ";
                ret += "\n" + s + N.ToJSON(prefix + 1);
            }
            ret += "\n" + s + "]";
            return ret;
        }

        public override void Serialize(BinaryWriter aWriter) {
            aWriter.Write((byte)JSONBinaryTag.Array);
            // Tag byte 1, the count as a 4-byte int, then each child's own tagged form in order.
            aWriter.Write(m_List.Count);
            foreach (JSONNode N in m_List)
                N.Serialize(aWriter);
        }
    }
}
