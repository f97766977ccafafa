namespace SimpleJSON {
    /// <summary>
    /// What a missing key of an object reads as. Reading through it adds nothing; the first write
    /// (setting a key or Add) puts a new object under that key into the node it came from.
    /// </summary>
    public class JSONLazyCreator : JSONNode {
        private JSONNode m_Node;
        private string m_Key;
        private JSONClass m_Created;

        public JSONLazyCreator(JSONNode aNode, string aKey) {
            m_Node = aNode;
            m_Key = aKey;
        }

        private JSONClass Create() {
            if (m_Created == null) {
                m_Created = new JSONClass();
                m_Node[m_Key] = m_Created;
            }
            return m_Created;
        }

        public override JSONNode this[string aKey] {
            get { return m_Created != null ? m_Created[aKey] : new JSONLazyCreator(this, aKey); }
            set { Create()[aKey] = value; }
        }

        public override void Add(string aKey, JSONNode aItem) {
            Create().Add(aKey, aItem);
        }
    }
}
