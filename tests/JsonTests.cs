/*
 * Tests the SimpleJSON parser and writer: parsing into objects, arrays and leaves, reading and
 * editing by key and index, the three text forms and the binary form, escapes, and errors. Some
 * checks call the library directly; others run the program with the json argument and read what it
 * printed or wrote to the named file.
 */
using System;
using System.IO;
using System.Linq;
using SimpleJSON;
using Xunit;
using static Game;

public class JsonTests
{
    /// <summary>
    /// An object whose array holds a number and a string with an escaped quote, and whose object b
    /// holds true.
    /// </summary>
    const string Text = "{\"a\": [1, \"x\\\"y\"], \"b\": {\"c\": true}}";

    [Fact]
    public void J1_ParseMakesObjectsArraysAndLeaves()
    {
        JSONNode root = JSON.Parse(Text);
        Assert.IsType<JSONClass>(root);
        Assert.IsType<JSONArray>(root["a"]);
        Assert.Equal("x\"y", root["a"][1].Value);
        // A literal true is read back as the string "true" through Value.
        Assert.Equal("true", root["b"]["c"].Value);
    }

    [Fact]
    public void J2_ObjectsAreReadAndEdited()
    {
        JSONNode root = JSON.Parse(Text);
        Assert.Equal(2, root.Count);
        // Index 1 reaches the same node as key b, in the order the keys were parsed.
        Assert.Same(root["b"], root[1]);
        root.Add("d", new JSONData("4"));
        Assert.Same(root["a"], root.Remove("a"));
        Assert.Same(root["d"], root.Remove(root["d"]));
        Assert.Equal(new[] { root["b"] }, root.Children.ToArray());
        // A missing key, an index past the end, and a node that is not a child all give null
        // rather than throwing.
        Assert.Null(root.Remove("missing"));
        Assert.Null(root.Remove(5));
        Assert.Null(root.Remove(new JSONData("b")));
    }

    [Fact]
    public void J2_AMissingKeyIsAddedOnAWriteOnly()
    {
        JSONNode root = JSON.Parse("{}");
        JSONNode missing = root["x"]["y"];
        // Reading through missing keys adds nothing; the first write through that chain adds x and
        // then y.
        Assert.Equal(0, root.Count);
        missing["z"] = new JSONData("1");
        root["w"].Add("v", new JSONData("2"));
        Assert.Equal("{\"x\":{\"y\":{\"z\":\"1\"}}, \"w\":{\"v\":\"2\"}}", root.ToString());
    }

    [Fact]
    public void J3_TextOutComesInThreeForms()
    {
        string output = Start("json", Text);
        // The first printed line is the compact form, with ", " between items.
        Assert.StartsWith("{\"a\":[1, \"x\\\"y\"], \"b\":{\"c\":true}}\n", output.Replace("\r", ""));
        Assert.Contains("\"a\": [ \n    1, \n    \"x\\\"y\"\n    ]", output.Replace("\r", ""));
        // ToString("") indents each level by three spaces, with a space before each line break
        // inside brackets.
        Assert.Equal("{ \n   \"a\" : [ \n      1, \n      \"x\\\"y\"\n   ]\n}", JSON.Parse("{\"a\": [1, \"x\\\"y\"]}").ToString("").Replace("\r", ""));
    }

    [Fact]
    public void J4_SerializeWritesTagsCountsAndValues()
    {
        string file = Path.GetTempFileName();
        // A second argument names the file that Serialize writes: a tag byte, then for a container
        // an Int32 count and each key, and every leaf as a string.
        Start("json " + file, Text);
        var reader = new BinaryReader(File.OpenRead(file));
        Assert.Equal((byte)JSONBinaryTag.Class, reader.ReadByte());
        Assert.Equal(2, reader.ReadInt32());
        Assert.Equal("a", reader.ReadString());
        Assert.Equal((byte)JSONBinaryTag.Array, reader.ReadByte());
        Assert.Equal(2, reader.ReadInt32());
        Assert.Equal((byte)JSONBinaryTag.Value, reader.ReadByte());
        Assert.Equal("1", reader.ReadString());
    }

    [Fact]
    public void EscapesComeBackAsTheyWentIn()
    {
        string text = "q\" b\\ s/ n\n t\t u\u0001";
        string json = new JSONData(text).ToString();
        Assert.Equal("\"q\\\" b\\\\ s/ n\\n t\\t u\\u0001\"", json);
        Assert.Equal(text, JSON.Parse(json).Value);
        // "\/" is read as a plain slash, although the writer leaves slashes unescaped.
        Assert.Equal("é/", JSON.Parse("\"\\u00e9\\/\"").Value);
        Assert.Equal("1", JSON.Parse(JSON.Parse("{\"k\\\"\": 1}").ToJSON(0))["k\""].Value);
    }

    [Fact]
    public void MalformedTextFailsSayingWhatAndWhere()
    {
        // Position 8 is zero-based: { " a " : space 1 space puts ']' at index 8, where '}' was
        // expected.
        Assert.Equal("JSON parse error: expected '}' at position 8\n", Start("json", "{\"a\": 1 ]").Replace("\r", ""));
        Assert.Contains("unknown value 'tru'", Assert.Throws<FormatException>(() => JSON.Parse("[tru]")).Message);
        Assert.Contains("unterminated string", Assert.Throws<FormatException>(() => JSON.Parse("\"abc")).Message);
    }
}
