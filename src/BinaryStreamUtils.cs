using System.IO;
using UnityEngine;

/// <summary>
/// Binary layouts shared by the replay streams.
/// </summary>
public static class BinaryStreamUtils
{
    public static float ReadFloat(BinaryReader reader)
    {
        return reader.ReadSingle();
    }

    /// <summary>
    /// A colour is four floats: r, g, b, a.
    /// </summary>
    public static Color ReadColor(BinaryReader reader)
    {
        return new Color(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
    }

    public static void Write(BinaryWriter writer, Color color)
    {
        writer.Write(color.r);
        writer.Write(color.g);
        writer.Write(color.b);
        writer.Write(color.a);
    }
}
