/*
 * Static entry point that hands JSON text to the node parser.
 */
namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse (aJSON);
        }
    }
}
