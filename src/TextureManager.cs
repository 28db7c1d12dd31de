/*
 * Saves and restores the deformation render textures of DeformableSurface objects as binary files
 * under the streaming assets folder, and copies those files to a client over the network. Each
 * file holds a pixel count followed by one float per pixel, taken from the red channel only.
 * SaveTexture writes a file and records its name; SendNetTextures later streams every recorded
 * file in chunks, and ReadNetTexture on the receiving side joins the chunks per surface id, writes
 * the same layout and raises OnFilesInPI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Sirenix.OdinInspector;
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using UnityEngine;
using UnityEngine.Networking;

public class TextureManager
{
    private ICoroutineService _coroutineService;
    private string _scenary;
    /// <summary>
    /// Raised by ReadNetTexture with the name of each file completed from network chunks.
    /// </summary>
    public event FilesInPI OnFilesInPI;
    public delegate void FilesInPI(string file);

    /// <summary>
    /// Number of floats handled between yields in the coroutine store and load variants.
    /// </summary>
    public int writtingBufferSize = 512;
    /// <summary>
    /// Largest number of floats sent in one network message by SendNetTexture.
    /// </summary>
    public int writtingBufferSizeNet = 16000;

    string _folder = "/DeformableSurfaces/";
    /// <summary>
    /// Names of files saved or received, which SendNetTexture sends and RemoveFiles deletes.
    /// </summary>
    List<string> _loadedTexturesFiles = new List<string>();
    /// <summary>
    /// Floats received so far per surface id, kept until the full pixel count has arrived.
    /// </summary>
    Dictionary<int, List<float>> texturesDictionary = new Dictionary<int, List<float>>();


    public TextureManager(ICoroutineService coroutineService, string scenary)
    {
        _coroutineService = coroutineService;
        _scenary = scenary;
        // Creates the storage folder up front so later File.Open calls find their directory.
        if (!Directory.Exists(GetPath("")))
        {
            Directory.CreateDirectory(GetPath(""));
        }
    }

    public List<string> LoadedTexturesFiles
    {
        get
        {
            return _loadedTexturesFiles;
        }
    }
    string GetPath(string filename)
    {
        return Application.streamingAssetsPath + _folder + filename;
    }

    /// <summary>
    /// Writes the surface's render texture at once under the surface's object name and records the
    /// name only once, so repeated saves do not duplicate list entries.
    /// </summary>
    public void SaveTexture(DeformableSurface deformableSurface)
    {
        string smallRtFile = GetPath(deformableSurface.name);
        TextureFormat smallRtFormat = deformableSurface.Data.MapsQuality;
        StoreTexture(smallRtFile, deformableSurface.DeformRt, smallRtFormat);
        if (!_loadedTexturesFiles.Contains(deformableSurface.name))
            _loadedTexturesFiles.Add(deformableSurface.name);
    }

    public void LoadTexture(DeformableSurface deformableSurface)
    {
        string smallRtFile = GetPath(deformableSurface.name);
        TextureFormat smallRtFormat = deformableSurface.Data.MapsQuality;
        LoadTexture(smallRtFile, deformableSurface.DeformRt, smallRtFormat);
    }

    /// <summary>
    /// Coroutine form of StoreTexture that spreads the copy, readback and write over several steps,
    /// yielding after each stage and after every writtingBufferSize floats.
    /// </summary>
    IEnumerator<float> StoreBinaryTexture(string path, RenderTexture _rt, TextureFormat format)
    {
        float startTime = Time.deltaTime;
        // Copies into an ARGB32 render texture first, so the readback always starts from that
        // format whatever _rt uses.
        RenderTexture replica_RenderTexture = new RenderTexture(_rt.width, _rt.height, 0, RenderTextureFormat.ARGB32);
        Graphics.Blit(_rt, replica_RenderTexture);
        yield return CoroutineUtils.WaitForTheNextFrame();

        Texture2D readableTexture = new Texture2D(replica_RenderTexture.width, replica_RenderTexture.height, TextureFormat.ARGB32, false);
        yield return CoroutineUtils.WaitForTheNextFrame();

        // ReadPixels reads from RenderTexture.active, so the copy is made active for the read and
        // the active target is cleared afterwards.
        RenderTexture.active = replica_RenderTexture;
        readableTexture.ReadPixels(new Rect(0, 0, replica_RenderTexture.width, replica_RenderTexture.height), 0, 0);
        readableTexture.Apply();
        RenderTexture.active = null;
        yield return CoroutineUtils.WaitForTheNextFrame();

        Color[] colors = readableTexture.GetPixels();
        yield return CoroutineUtils.WaitForTheNextFrame();

        using (BinaryWriter writer = new BinaryWriter(File.Open(path, FileMode.OpenOrCreate)))
        {
            // The leading count tells readers how many floats follow; OpenOrCreate does not
            // truncate, so this count, not the file length, marks where the data ends.
            writer.Write(colors.Length);
            int counter = 0;
            for (int i = 0; i < colors.Length; i++)
            {
                // Only the red channel is stored.
                writer.Write(colors[i].r);
                counter++;
                if (counter >= writtingBufferSize)
                {
                    counter = 0;
                    yield return CoroutineUtils.WaitForTheNextFrame();
                }
            }
            writer.Close();
        }
        Debug.Log("Stored time " + path + (Time.realtimeSinceStartup - startTime));
        readableTexture = null;
        DestroyRenderTexture(replica_RenderTexture);
    }

    /// <summary>
    /// Coroutine form of the loader: rebuilds the pixels from a stored file, yielding every
    /// writtingBufferSize floats, then copies the result into rt with Graphics.CopyTexture.
    /// </summary>
    IEnumerator<float> LoadBinaryTexture(string filename, RenderTexture rt, TextureFormat format)
    {
        float startTime = 0;

        Texture2D texture = new Texture2D(rt.width, rt.height, TextureFormat.ARGB32, false);

        if (File.Exists(filename))
        {
            using (BinaryReader reader = new BinaryReader(System.IO.File.Open(filename, System.IO.FileMode.Open)))
            {

                int colorSize = reader.ReadInt32();
                Color[] colors = new Color[colorSize];
                int counter = 0;
                for (int i = 0; i < colorSize; i++)
                {
                    // Only red is restored; green, blue and alpha keep the array's default of 0.
                    colors[i].r = reader.ReadSingle();
                    counter++;
                    if (counter >= writtingBufferSize)
                    {
                        counter = 0;
                        yield return CoroutineUtils.WaitForTheNextFrame();
                    }
                }
                yield return CoroutineUtils.WaitForTheNextFrame();

                texture.SetPixels(colors);
                yield return CoroutineUtils.WaitForTheNextFrame();

                texture.Apply();
            }
        }

        Debug.Log("Loaded " + filename + " time " + (Time.realtimeSinceStartup - startTime));

        Graphics.CopyTexture(texture, rt);
        texture = null;
    }

    void StoreTexture(string path, RenderTexture _rt, TextureFormat format)
    {
        RenderTexture replica_RenderTexture = new RenderTexture(_rt.width, _rt.height, 0, RenderTextureFormat.ARGB32);
        Graphics.Blit(_rt, replica_RenderTexture);
        float startTime = Time.deltaTime;

        Texture2D readableTexture = new Texture2D(replica_RenderTexture.width, replica_RenderTexture.height, TextureFormat.ARGB32, false);

        RenderTexture.active = replica_RenderTexture;
        readableTexture.ReadPixels(new Rect(0, 0, replica_RenderTexture.width, replica_RenderTexture.height), 0, 0);
        readableTexture.Apply();
        RenderTexture.active = null;

        Color[] colors = readableTexture.GetPixels();
        using (BinaryWriter writer = new BinaryWriter(File.Open(path, FileMode.OpenOrCreate)))
        {
            writer.Write(colors.Length);
            for (int i = 0; i < colors.Length; i++)
            {
                writer.Write(colors[i].r);
            }
            writer.Close();
        }
        Debug.Log("Stored time " + path + (Time.realtimeSinceStartup - startTime));
        readableTexture = null;
        DestroyRenderTexture(replica_RenderTexture);
    }

    /// <summary>
    /// Reads a file written by StoreTexture into a temporary texture and blits it onto rt; when the
    /// file is missing, the new unfilled texture is still blitted.
    /// </summary>
    void LoadTexture(string filename, RenderTexture rt, TextureFormat format)
    {
        float startTime = 0;

        Texture2D texture = new Texture2D(rt.width, rt.height, TextureFormat.ARGB32, false);

        if (File.Exists(filename))
        {
            using (BinaryReader reader = new BinaryReader(System.IO.File.Open(filename, System.IO.FileMode.Open)))
            {

                int colorSize = reader.ReadInt32();
                Color[] colors = new Color[colorSize];
                for (int i = 0; i < colorSize; i++)
                {
                    colors[i].r = reader.ReadSingle();
                }
                texture.SetPixels(colors);
                texture.Apply();
            }
        }
        Graphics.Blit(texture, rt);
        Debug.Log("Loaded " + filename + " time " + (Time.realtimeSinceStartup - startTime));
        texture = null;
    }

    /// <summary>
    /// Starts SendNetTexture on the coroutine service and returns at once.
    /// </summary>
    public void SendNetTextures(INetworkMessageService _netMessage, NetworkMessage netMsg)
    {
        _coroutineService.StartCoroutine(this, SendNetTexture(_netMessage, netMsg));
    }

    /// <summary>
    /// For each recorded file, sends its floats to netMsg.conn in chunks of writtingBufferSizeNet,
    /// with the last chunk holding the remainder and a 0.5 second wait after each send. For 40000
    /// floats the chunks are 16000, 16000 and 8000, and each carries the total so the receiver
    /// knows when it is done; a file with zero floats sends nothing.
    /// </summary>
    IEnumerator<float> SendNetTexture(INetworkMessageService _netMessage, NetworkMessage netMsg)
    {
        for (int i = 0; i < LoadedTexturesFiles.Count; i++)
        {
            string filePath = GetPath(LoadedTexturesFiles[i]);
            // The surface id is the digits of the file name, which ReadNetTexture turns back into
            // a name with GetFilename.
            int id = GetIndex(LoadedTexturesFiles[i]);
            if (File.Exists(filePath))
            {
                using (BinaryReader reader = new BinaryReader(System.IO.File.Open(filePath, System.IO.FileMode.Open)))
                {
                    int pixelsCount = reader.ReadInt32();

                    List<float> pixels = new List<float>();
                    int counter = 0;
                    for (int j = 0; j < pixelsCount; j++)
                    {
                        pixels.Add(reader.ReadSingle());
                        counter++;
                        if (counter >= writtingBufferSizeNet || j >= pixelsCount - 1)
                        {
                            _netMessage.ServerSendMessageToClient(netMsg.conn, NetMessageType.DEFORMABLEMESH_INITIALSTATUS,
                                new DefSurfInitialStatusMessage(id, pixelsCount, pixels.Count, pixels.ToArray()));
                            counter = 0;
                            pixels.Clear();
                            yield return CoroutineUtils.WaitForSeconds(0.5f);
                        }
                    }
                }
            }
        }
    }

    int GetIndex(string filename)
    {
        // Drops every non-digit and parses the rest, so abc_ds_12(Clone) gives 12.
        return int.Parse(Regex.Replace(filename, "[^0-9]", ""));
    }
    /// <summary>
    /// Appends one received chunk to the list for its id; once the list holds the total pixel
    /// count, writes it in the StoreTexture layout, records the name and raises OnFilesInPI.
    /// </summary>
    public void ReadNetTexture(DefSurfInitialStatusMessage message)
    {
        List<float> pixels;

        if (texturesDictionary.TryGetValue(message.id, out pixels))
            pixels.AddRange(message.texture);
        else
        {
            texturesDictionary.Add(message.id, message.texture.ToList());
            pixels = texturesDictionary[message.id];
        }
        // Until the count is reached each call returns here without touching the disk.
        if (pixels.Count < message.pixelsLength)
            return;

        string filename = GetFilename(message.id);
        string filePath = GetPath(filename);
        using (BinaryWriter writer = new BinaryWriter(File.Open(filePath, FileMode.OpenOrCreate)))
        {
            writer.Write(pixels.Count);
            foreach (float p in pixels)
            {
                writer.Write(p);
            }
            writer.Close();
        }
        _loadedTexturesFiles.Add(filename);
        if (ObjectUtil.IsNotNull(OnFilesInPI))
            OnFilesInPI.Invoke(filename);
    }

    string GetFilename(int id)
    {
        // Rebuilds the sender's file name: the scenary in lower case, _ds_, the id and (Clone), so
        // id 12 in scenary Town gives town_ds_12(Clone).
        return _scenary.ToLower() + "_ds_" + id + "(Clone)";
    }

    /// <summary>
    /// Deletes the whole folder with its contents and sets the file list to null, so later calls
    /// that use the list throw.
    /// </summary>
    public void Release()
    {
        string directory = GetPath("");
        if (Directory.Exists(directory))
            Directory.Delete(directory, true);
        _loadedTexturesFiles.Clear();
        _loadedTexturesFiles = null;
    }

    /// <summary>
    /// Deletes only the recorded files and keeps the folder and this instance usable; File.Delete
    /// does not throw for a file that is already gone.
    /// </summary>
    public void RemoveFiles()
    {
        string directory = GetPath("");
        foreach (string file in _loadedTexturesFiles)
        {
            System.IO.File.Delete(directory + "/" + file);
        }
        _loadedTexturesFiles.Clear();
    }


    /// <summary>
    /// Frees the GPU memory of a temporary render texture once its pixels have been read.
    /// </summary>
    void DestroyRenderTexture(RenderTexture rt)
    {
        rt.DiscardContents();
        rt.Release();
        rt = null;
    }
}
