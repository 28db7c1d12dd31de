/*
 * Serializable asset describing one camera layer: its id, layer type, clear flags, culling mask,
 * rendering path and flare and SMAA switches.
 */
using System;
using UnityEngine;

public class LogicCameraLayer: ScriptableObject
{
	public String Id;

	public LOGIC_CAMERA_LAYER_TYPE LayerType;

	public CameraClearFlags ClearFlags;

	public LayerMask LayersToRender;

	public bool FlareLayer = false;

	public bool SMAA = false;

	public RenderingPath RenderingPath;
}
