using UnityEngine;

/// <summary>
/// Global Class storing generic methods.
/// </summary>
public static class WorldOperators
{
    static RaycastHit info;
    public static Vector3 Vector20 = new Vector3(0, 20, 0);
    /// <summary>
    /// Calculates the sign of the area of the triangle formed by three points.
    /// </summary>
    /// <param name="P0">Shovel position, X and Z</param>
    /// <param name="P1">First comparisson value used.</param>
    /// <param name="P2">Second comparisson value used.</param>
    /// <returns>1 if the area is positive or zero, -1 otherwise.</returns>
    public static int signo_area(Vector2 P0, Vector2 P1, Vector2 P2)
    {
        // Twice the signed area of triangle P0, P1, P2, by the shoelace formula. Example: (0,0),
        // (1,0), (0,1) gives 1.
        float area = (1.0f * P1.x * P2.y + 1.0f * P2.x * P0.y + 1.0f * P0.x * P1.y - 1.0f * P1.x * P0.y - 1.0f * P0.x * P2.y - 1.0f * P2.x * P1.y);

        // Zero counts as positive, so a point on an edge or on a triangle's line counts toward
        // inside.
        if (area >= 0)
            return 1;
        else
            return -1;
    }
    /// <summary>
    /// Calculates if the shovel is inside the container.
    /// </summary>
    /// <param name="v">Input vector.</param>
    /// <param name="distance">Always set to zero.</param>
    /// <param name="transf">Transform component to be analyzed.</param>
    public static bool Contains(Vector3 v, out float distance, Transform transf, float d_x, float d_y)
    {
        distance = 0;
        Vector3 vert, vert2, vert3, vert4;
        bool inside = false;

        // The rectangle spans ±d_x and ±d_y in the transform's local XZ plane, with scale applied
        // by TransformPoint. It is tested as two triangles split along one diagonal.
        vert = transf.TransformPoint(new Vector3(d_x, 0, -d_y));
        vert2 = transf.TransformPoint(new Vector3(d_x, 0, d_y));
        vert3 = transf.TransformPoint(new Vector3(-d_x, 0, -d_y));
        vert4 = transf.TransformPoint(new Vector3(-d_x, 0, d_y));

        int resultado = signo_area(new Vector2(v.x, v.z), new Vector2(vert4.x, vert4.z),
            new Vector2(vert3.x, vert3.z)) + signo_area(new Vector2(v.x, v.z), new Vector2(vert3.x, vert3.z),
            new Vector2(vert2.x, vert2.z)) + signo_area(new Vector2(v.x, v.z), new Vector2(vert2.x, vert2.z),
            new Vector2(vert4.x, vert4.z));

        // A sum of ±3 means all three signs agree, so the point is inside whichever way the
        // triangle winds.
        if (resultado == 3 || resultado == -3)
        {
            inside = true;
        }
        else
        {
            resultado = signo_area(new Vector2(v.x, v.z), new Vector2(vert3.x, vert3.z),
                new Vector2(vert.x, vert.z)) + signo_area(new Vector2(v.x, v.z), new Vector2(vert.x, vert.z),
                new Vector2(vert2.x, vert2.z)) + signo_area(new Vector2(v.x, v.z), new Vector2(vert2.x, vert2.z),
                new Vector2(vert3.x, vert3.z));

            if (resultado == 3 || resultado == -3)
            {
                inside = true;
            }
        }

        return inside;
    }

    /// <summary>
    /// Calculates the distance of the shovel inside the container
    /// </summary>
    /// <param name="point">Input point</param>
    /// <param name="NE">Plane North East Corner</param>
    /// <param name="NW">Plane North West Corner</param>
    /// <param name="SE">Plane South East Corner</param>
    /// <param name="SW">Plane South West Corner</param>
    /// <param name="height">Height of the plane</param>
    /// <returns>Distance between a plane and a point in space.</returns>
    public static float plane(Vector3 point, Vector3 NE, Vector3 NW, Vector3 SE, Vector3 SW, float height)
    {
        // The plane passes through NE lowered by half the height.
        Vector3 X = new Vector3(NE.x, NE.y - height / 2.0f, NE.z);
        Vector3 Y = new Vector3(NW.x, NW.y - height / 2.0f, NW.z);
        Vector3 Z = new Vector3(SE.x, SE.y - height / 2.0f, SE.z);
        Vector3 W = new Vector3(SW.x, SW.y - height / 2.0f, SW.z);
        Vector3 U = NW - NE;
        Vector3 V = SE - NE;

        U.Normalize();
        V.Normalize();

        //Obtenemos el vector normal al plano.
        Vector3 N = new Vector3((U.y * V.z - U.z * V.y), (U.z * V.x - U.x * V.z), (U.x * V.y - U.y * V.x));
        N.Normalize();

        //ecuacion del plano que contienen al contenedor de arena
        //Distancia punto al plano
        return Vector3.Dot(N, (X - point)) / N.magnitude;
    }
}
