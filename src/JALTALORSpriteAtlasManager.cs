/*
 * Loads sprite atlases through the bundle service and passes each loaded atlas to the callbacks
 * waiting under its name.
 */
using System;
using System.Collections.Generic;
using TellaDor;
using TellaDor.Services;
using UnityEngine.U2D;
using UnityEngine;

public class JALTALORSpriteAtlasManager
{
    private IBundleService bundleService;
    private SpriteAtlas atlas;
    private Stack<Action<UnityEngine.Object>> atlasResolvedCallback;
    /// <summary>
    /// A stack is created for a name on its first request and reused after that.
    /// </summary>
    private Dictionary<string, Stack<Action<UnityEngine.Object>>> atlasResolvedCallbacksByName = new Dictionary<string, Stack<Action<UnityEngine.Object>>>();

    public JALTALORSpriteAtlasManager (IBundleService bundleService)
    {
        this.bundleService = bundleService;
    }

    public SpriteAtlas GetSpriteAtlas (string atlasName, Action<UnityEngine.Object> onAtlasReady)
    {
        Stack<Action<UnityEngine.Object>> callbacks;
        if (!this.atlasResolvedCallbacksByName.TryGetValue(atlasName, out callbacks))
            this.atlasResolvedCallbacksByName[atlasName] = callbacks = new Stack<Action<UnityEngine.Object>>();

        callbacks.Push(onAtlasReady);
        // Each completion points the shared field at this name's stack before draining it.
        bundleService.LoadAsset(atlasName, data => { this.atlasResolvedCallback = callbacks; OnLoadCompleted(data); });
        // This is the last loaded atlas, which may be null or another name's atlas until this load
        // finishes.
        return atlas;
    }

    protected void OnLoadCompleted(UnityEngine.Object data)
    {
        // Null data pops nothing, so the callbacks stay queued for a later load.
        if (data.IsNotNull()) {
            atlas = (SpriteAtlas)data;
            if (atlasResolvedCallback.IsNotNull()) {
                while (atlasResolvedCallback.Count > 0)
                {
                    // The newest callback runs first.
                    atlasResolvedCallback.Pop()(atlas);
                }
            }
        }
    }
}
