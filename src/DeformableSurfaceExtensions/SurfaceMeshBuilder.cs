/*
 * Builds the arrays for a grid mesh lying in the XZ plane. The grid can be flat or take its
 * heights from a heightmap, and it gets two triangles per cell, constant tangents, two UV sets and
 * a bounding box. Every method reads the same SurfaceMeshParams, whose Width and Length count
 * vertices per side. Each per-vertex array is therefore filled row by row along z and indexed as x
 * + Width * z.
 */
using UnityEngine;

namespace DeformableSurfaceExtensions {
	
	public static class SurfaceMeshBuilder {

		public static Vector3 [] GetVertices (SurfaceMeshParams p){
			var vertices = new Vector3 [p.Size];
			int index = 0;
			for (int z = 0; z < p.Length; z++){
				for (int x = 0; x < p.Width; x++)
					vertices [index++] = new Vector3 (x * p.Scale, 0, z * p.Scale);
			}
			return vertices;
		}

		/// <summary>
		/// The grid index is scaled by heightmapResolution over the texture size to get the sample
		/// coordinate, e.g. x = 2, resolution 4 and a 64-pixel width give u = 8 / 64 = 0.125. The
		/// red channel is used unscaled as height.
		/// </summary>
		public static Vector3 [] GetVertices (SurfaceMeshParams p, Texture2D heightMap, int heightmapResolution){
			var vertices = new Vector3 [p.Size];
			int index = 0;
			for (int z = 0; z < p.Length; z++){
				for (int x = 0; x < p.Width; x++){
					Vector2 uv = new Vector2 ((float)(x * heightmapResolution) / heightMap.width, (float)(z * heightmapResolution) / heightMap.height);
					float h = heightMap.GetPixelBilinear (uv.x, uv.y).r;
					vertices [index++] = new Vector3 (x * p.Scale, h, z * p.Scale);
				}
			}
			return vertices;
		}

		public static int [] GetTriangles (SurfaceMeshParams p){
			var triangles = new int [(p.Width - 1) * (p.Length - 1) * 6];
			int index = 0;
			// The loop bound stops before the last row, and the skip drops each vertex in the last
			// column, so each cell is emitted once. For example, Width = Length = 3 visits i = 0,
			// 1, 3, 4, which is 4 cells and 24 indices.
			for (int i = 0; i < p.Width * p.Length - p.Width - 1; i++){
				if ((i + 1) % p.Width == 0)
					continue;
				triangles [index++] = i;
				triangles [index++] = i + p.Width;
				triangles [index++] = i + p.Width + 1;

				triangles [index++] = i;
				triangles [index++] = i + p.Width + 1;
				triangles [index++] = i + 1;
			}
			return triangles;
		}

		public static Vector4 [] GetTangents (SurfaceMeshParams p){
			var tangents = new Vector4 [p.Size];
			for (int i = 0; i < tangents.Length; i++)
				tangents [i] = new Vector4 (1, 0, 0, -1);
			return tangents;
		}

		/// <summary>
		/// Raw grid coordinates, so a texture repeats once per cell.
		/// </summary>
		public static Vector2 [] GetUV1 (SurfaceMeshParams p){
			var uv = new Vector2 [p.Size];
			for (int z = 0; z < p.Length; z++){
				for (int x = 0; x < p.Width; x++)
					uv [x + p.Width * z] = new Vector2 (x, z);
			}
			return uv;
		}

		/// <summary>
		/// Normalised to 0..1 across the whole grid.
		/// </summary>
		public static Vector2 [] GetUV2 (SurfaceMeshParams p){
			var uv = new Vector2 [p.Size];
			for (int z = 0; z < p.Length; z++){
				for (int x = 0; x < p.Width; x++)
					uv [x + p.Width * z] = new Vector2 (x / (p.Width - 1f), z / (p.Length - 1f));
			}
			return uv;
		}

		/// <summary>
		/// The box spans the grid from its origin corner and covers heights 0 to maxHeight.
		/// </summary>
		public static Bounds GetBounds (SurfaceMeshParams p, float maxHeight){
			var size = new Vector2 ((p.Width - 1) * p.Scale, (p.Length - 1) * p.Scale);
			var center = new Vector3 (size.x * 0.5f, maxHeight * 0.5f, size.y * 0.5f);
			var bounds = new Vector3 (size.x, maxHeight, size.y);
			return new Bounds (center, bounds);
		}
	}

	public struct SurfaceMeshParams {
		/// <summary>
		/// Arguments count cells, so one is added per side, e.g. 2 by 2 cells gives 3 by 3 = 9
		/// vertices.
		/// </summary>
		public SurfaceMeshParams (int width, int length, float scale) : this (){
			Width = width + 1;
			Length = length + 1;
			Scale = scale;
			Size = Width * Length;
		}
		public int Width;
		public int Length;
		public float Scale { get; private set; }
		public int Size { get; private set; }
	}
}
