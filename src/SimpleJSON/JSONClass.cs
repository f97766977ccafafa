/*
 * Models a JSON object as a string-keyed dictionary of child nodes. Reads by key, reads and writes
 * by position, and removal all go through that one dictionary. Its three text forms and the binary
 * form walk the entries in the dictionary's order and call each child's matching method for nested
 * values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace SimpleJSON {
    public class JSONClass : JSONNode, IEnumerable {
        private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey] {
            // A missing key returns a JSONLazyCreator tied to this object and key instead of null,
            // so chained reads of absent paths do not throw.
            get {
                if (m_Dict.ContainsKey(aKey))
                    return m_Dict[aKey];
                else
                    return new JSONLazyCreator(this, aKey);
            }
            // Assigning to an existing key replaces its node; a new key is added, so the setter
            // never throws on duplicates.
            set {
                if (m_Dict.ContainsKey(aKey))
                    m_Dict[aKey] = value;
                else
                    m_Dict.Add(aKey, value);
            }
        }

        /// <summary>
        /// Positions follow the dictionary's enumeration order, and ElementAt walks entries one by
        /// one. An out-of-range get returns null and an out-of-range set does nothing.
        /// </summary>
        public override JSONNode this[int aIndex] {
            get {
                if (aIndex < 0 || aIndex >= m_Dict.Count)
                    return null;
                return m_Dict.ElementAt(aIndex).Value;
            }
            set {
                if (aIndex < 0 || aIndex >= m_Dict.Count)
                    return;
                string key = m_Dict.ElementAt(aIndex).Key;
                m_Dict[key] = value;
            }
        }

        public override int Count {
            get { return m_Dict.Count; }
        }

        public override void Add(string aKey, JSONNode aItem) {
            // A null or empty key is stored under a fresh GUID string, so each unnamed item gets
            // its own entry instead of overwriting another.
            if (!string.IsNullOrEmpty(aKey)) {
                if (m_Dict.ContainsKey(aKey))
                    m_Dict[aKey] = aItem;
                else
                    m_Dict.Add(aKey, aItem);
            } else
                m_Dict.Add(Guid.NewGuid().ToString(), aItem);
        }

        public override JSONNode Remove(string aKey) {
            if (!m_Dict.ContainsKey(aKey))
                return null;
            JSONNode tmp = m_Dict[aKey];
            m_Dict.Remove(aKey);
            return tmp;
        }

        public override JSONNode Remove(int aIndex) {
            if (aIndex < 0 || aIndex >= m_Dict.Count)
                return null;
            var item = m_Dict.ElementAt(aIndex);
            m_Dict.Remove(item.Key);
            return item.Value;
        }

        public override JSONNode Remove(JSONNode aNode) {
            try {
                // First throws when no entry holds this node; the catch turns that into a null
                // result.
                var item = m_Dict.Where(k => k.Value == aNode).First();
                m_Dict.Remove(item.Key);
                return aNode;
            }
            catch {
                return null;
            }
        }

        public override IEnumerable<JSONNode> Children {
            get {
                foreach (KeyValuePair<string, JSONNode> N in m_Dict)
                    yield return N.Value;
            }
        }

        public IEnumerator GetEnumerator() {
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
                yield return N;
        }

        public override string ToString() {
            string ret = "{";
            foreach (KeyValuePair<string, JSONNode> N in m_Dict) {
                // ret is only "{" (length 1) before the first entry, so the separator goes before
                // every entry except the first.
                if (ret.Length > 2)
                    ret += ", ";
                ret += "\"" + JSONNode.Escape(N.Key) + "\"" + ":" + N.Value.ToString();
            }
            ret += "}";
            return ret;
        }

        public override string ToString(string aPrefix) {
            string ret = "{ ";
            foreach (KeyValuePair<string, JSONNode> N in m_Dict) {
                // Same separator rule, but the opening "{ " has length 2, hence the threshold of
                // 3.
                if (ret.Length > 3)
                    ret += ", ";
                ret += "\n" + aPrefix + "   ";
                ret += "\"" + JSONNode.Escape(N.Key) + "\" : " + N.Value.ToString(aPrefix + "   ");
            }
            ret += "\n" + aPrefix + "}";
            return ret;
        }

        public override string ToJSON(int prefix) {
			// Indent is two spaces per nesting level plus one; prefix 0 gives 2 spaces, prefix 1
			// gives 4.
			string s = new string(' ', (prefix + 1) * 2);
			string ret = "{ ";
			foreach (KeyValuePair<string, JSONNode> N in m_Dict)
			{
				if (ret.Length > 3) ret += ", ";
				ret += "\n" + s;
				ret += string.Format("\"{0}\": {1}", JSONNode.Escape(N.Key), N.Value.ToJSON(prefix + 1));
			}
			ret += "\n" + s + "}";
			return ret;
        }

        public override void Serialize(System.IO.BinaryWriter aWriter) {
            // Binary layout is the tag byte, the entry count, then each key followed by that
            // child's own serialized form.
            aWriter.Write((byte)JSONBinaryTag.Class);
            aWriter.Write(m_Dict.Count);
            foreach (string key in m_Dict.Keys) {
                aWriter.Write(key);
                m_Dict[key].Serialize(aWriter);
            }
        }
    }
}
