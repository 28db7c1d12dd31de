// Stand-in for the native LZMA plugin's lzma class: no native decoder here, so decoding fails with the plugin's error result (native plugin stand-in, not the plugin's code).
public static class lzma
{
    /// <summary>Decodes inFile into outFile; 1 means success.</summary>
    public static int LzmaUtilDecode(string inFile, string outFile) => -1;
}
