using System.IO;

namespace SimpleJSON {
    /// <summary>
    /// A leaf: the text of a string, number, true, false or null. Only strings are written back in
    /// quotes.
    /// </summary>
    public class JSONData : JSONNode {
        private string m_Data;
        private bool m_Quoted;

        public JSONData(string aData, bool aQuoted = true) {
            m_Data = aData;
            m_Quoted = aQuoted;
        }

        public override string Value {
            get { return m_Data; }
        }

        public override string ToString() {
            return m_Quoted ? "\"" + Escape(m_Data) + "\"" : m_Data;
        }

        public override void Serialize(BinaryWriter aWriter) {
            aWriter.Write((byte)JSONBinaryTag.Value);
            aWriter.Write(m_Data);
        }
    }
}
