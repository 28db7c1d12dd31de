// Stand-in for the native LZMA plugin's lzma class: encodes and decodes LZMA-alone files (5 property bytes, 8 size bytes, then the stream) with the SharpCompress package (plugin stand-in, not the plugin's code).
using System;
using System.IO;
using SharpCompress.Compressors.LZMA;

public static class lzma
{
    /// <summary>Decodes inFile into outFile; 1 means success.</summary>
    public static int LzmaUtilDecode(string inFile, string outFile)
    {
        try
        {
            using var input = File.OpenRead(inFile);
            var properties = new byte[5];
            var size = new byte[8];
            if (input.Read(properties, 0, 5) != 5 || input.Read(size, 0, 8) != 8) return 2;
            using var decoder = LzmaStream.Create(properties, input, input.Length - 13, BitConverter.ToInt64(size, 0), false);
            using var output = File.Create(outFile);
            decoder.CopyTo(output);
            return 1;
        }
        catch (Exception)
        {
            return 2;
        }
    }

    /// <summary>Encodes inFile into outFile; 1 means success.</summary>
    public static int LzmaUtilEncode(string inFile, string outFile)
    {
        try
        {
            var plain = File.ReadAllBytes(inFile);
            var packed = new MemoryStream();
            var encoder = LzmaStream.Create(new LzmaEncoderProperties(), false, packed);
            encoder.Write(plain, 0, plain.Length);
            encoder.Dispose();
            using var output = File.Create(outFile);
            output.Write(encoder.Properties, 0, encoder.Properties.Length);
            output.Write(BitConverter.GetBytes((long)plain.Length), 0, 8);
            packed.WriteTo(output);
            return 1;
        }
        catch (Exception)
        {
            return 2;
        }
    }
}
