/*
 * The base node answers every container call with nothing, null or zero, so callers can read any
 * node without checking its kind. Parse is a recursive-descent reader: ParseValue, ParseString,
 * SkipSpace and Expect share one index passed by ref. Each leaves the index just past what it
 * consumed. Error builds a FormatException with the position reached, and Escape writes strings
 * with the escapes ParseString reads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SimpleJSON {
    /// <summary>
    /// Base of the JSON nodes. The container members do nothing here: JSONClass and JSONArray
    /// override them, and a leaf reads through Value.
    /// </summary>
    public class JSONNode {
        public virtual JSONNode this[string aKey] { get { return null; } set { } }
        public virtual JSONNode this[int aIndex] { get { return null; } set { } }
        public virtual int Count { get { return 0; } }
        public virtual string Value { get { return ""; } }
        public virtual void Add(string aKey, JSONNode aItem) { }
        public virtual JSONNode Remove(string aKey) { return null; }
        public virtual JSONNode Remove(int aIndex) { return null; }
        public virtual JSONNode Remove(JSONNode aNode) { return null; }
        public virtual IEnumerable<JSONNode> Children { get { yield break; } }
        public virtual string ToString(string aPrefix) { return ToString(); }
        public virtual string ToJSON(int prefix) { return ToString(); }
        public virtual void Serialize(BinaryWriter aWriter) { }

        public static string Escape(string aText) {
            StringBuilder ret = new StringBuilder();
            foreach (char c in aText) {
                int k = "\\\"\n\r\t\b\f".IndexOf(c);
                if (k >= 0)
                    ret.Append('\\').Append("\\\"nrtbf"[k]);
                else if (c < ' ')
                    ret.Append("\\u").Append(((int)c).ToString("x4"));
                else
                    ret.Append(c);
            }
            return ret.ToString();
        }

        /// <summary>
        /// Objects become JSONClass, arrays JSONArray, and strings, numbers, true, false and null a
        /// JSONData holding the text. Malformed text throws a FormatException that says what and
        /// where.
        /// </summary>
        public static JSONNode Parse(string aJSON) {
            int i = 0;
            JSONNode node = ParseValue(aJSON, ref i);
            SkipSpace(aJSON, ref i);
            // Text left after the value is rejected: "1 2" fails at position 2.
            if (i < aJSON.Length)
                throw Error(i, "text after the value");
            return node;
        }

        private static JSONNode ParseValue(string s, ref int i) {
            SkipSpace(s, ref i);
            if (i >= s.Length)
                throw Error(i, "unexpected end of text");
            char c = s[i];
            if (c == '{' || c == '[') {
                JSONNode node = c == '{' ? new JSONClass() : (JSONNode)new JSONArray();
                char close = c == '{' ? '}' : ']';
                i++;
                SkipSpace(s, ref i);
                // An empty container closes here. A trailing comma fails: "[1,]" reaches
                // ParseValue at ']' and reports "unexpected ']'".
                if (i < s.Length && s[i] == close) {
                    i++;
                    return node;
                }
                while (true) {
                    SkipSpace(s, ref i);
                    if (c == '{') {
                        if (i >= s.Length || s[i] != '"')
                            throw Error(i, "expected a key string");
                        string key = ParseString(s, ref i);
                        SkipSpace(s, ref i);
                        Expect(s, ref i, ':');
                        node[key] = ParseValue(s, ref i);
                    } else
                        node.Add(null, ParseValue(s, ref i));
                    SkipSpace(s, ref i);
                    if (i < s.Length && s[i] == ',') {
                        i++;
                        continue;
                    }
                    Expect(s, ref i, close);
                    return node;
                }
            }
            if (c == '"')
                return new JSONData(ParseString(s, ref i));
            int start = i;
            // Scans a bare token of letters, digits, '-', '+' and '.'. It is kept as unquoted text
            // only if it is true, false or null, or if it starts with a non-letter and parses as a
            // double. So "-1.5e3" passes, and "NaN" and "TRUE" fail.
            while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '-' || s[i] == '+' || s[i] == '.'))
                i++;
            string token = s.Substring(start, i - start);
            if (token == "true" || token == "false" || token == "null"
                || (token.Length > 0 && !char.IsLetter(token[0]) && double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out _)))
                return new JSONData(token, false);
            // The position is where the token began; an empty token means c can't start any value,
            // e.g. ':'.
            throw Error(start, token.Length > 0 ? "unknown value '" + token + "'" : "unexpected '" + c + "'");
        }

        private static string ParseString(string s, ref int i) {
            StringBuilder ret = new StringBuilder();
            // i is at the opening quote on entry and ends just past the closing one.
            i++;
            while (i < s.Length) {
                char c = s[i++];
                if (c == '"')
                    return ret.ToString();
                if (c != '\\') {
                    ret.Append(c);
                    continue;
                }
                // A backslash as the last character leaves the loop and reports an unterminated
                // string.
                if (i >= s.Length)
                    break;
                char e = s[i++];
                int k = "\"\\/bfnrt".IndexOf(e);
                if (k >= 0)
                    ret.Append("\"\\/\b\f\n\r\t"[k]);
                else if (e == 'u' && i + 4 <= s.Length && ushort.TryParse(s.Substring(i, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out ushort u)) {
                    ret.Append((char)u);
                    i += 4;
                } else
                    throw Error(i - 2, "bad escape '\\" + e + "'");
            }
            throw Error(i, "unterminated string");
        }

        private static void SkipSpace(string s, ref int i) {
            while (i < s.Length && char.IsWhiteSpace(s[i]))
                i++;
        }

        private static void Expect(string s, ref int i, char c) {
            if (i >= s.Length || s[i] != c)
                throw Error(i, "expected '" + c + "'");
            i++;
        }

        private static Exception Error(int aPosition, string aWhat) {
            // Error returns rather than throws, so callers write throw Error(...); {"ab" 1} gives
            // "JSON parse error: expected ':' at position 6".
            return new FormatException("JSON parse error: " + aWhat + " at position " + aPosition);
        }
    }
}
