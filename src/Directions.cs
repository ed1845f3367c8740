using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unit directions on the floor plane (XZ) and wall probes along them.
/// </summary>
public static class Directions
{
    private const float DIAGONAL = 0.70710678f;

    /// <summary>
    /// Clockwise from forward (+Z); a new array each call, so callers may change it.
    /// </summary>
    public static Vector3[] EightDirections
    {
        get
        {
            return new Vector3[]
            {
                new Vector3(0f, 0f, 1f),
                new Vector3(DIAGONAL, 0f, DIAGONAL),
                new Vector3(1f, 0f, 0f),
                new Vector3(DIAGONAL, 0f, -DIAGONAL),
                new Vector3(0f, 0f, -1f),
                new Vector3(-DIAGONAL, 0f, -DIAGONAL),
                new Vector3(-1f, 0f, 0f),
                new Vector3(-DIAGONAL, 0f, DIAGONAL),
            };
        }
    }

    /// <summary>
    /// The eight without straight back (-Z, toward the camera), where things would hide the one
    /// who places them.
    /// </summary>
    public static Vector3[] SevenDirections
    {
        get
        {
            List<Vector3> seven = new List<Vector3>(EightDirections);
            seven.RemoveAt(4);
            return seven.ToArray();
        }
    }

    public static Vector3[] GetAvailableDirections(Vector3[] directions, Vector3 origin, float distance, LayerMask wallMask)
    {
        return GetAvailableDirectionsList(directions, origin, distance, wallMask).ToArray();
    }

    /// <summary>
    /// The directions with no wall within distance of origin, in the given order.
    /// </summary>
    public static List<Vector3> GetAvailableDirectionsList(Vector3[] directions, Vector3 origin, float distance, LayerMask wallMask)
    {
        List<Vector3> available = new List<Vector3>();

        foreach (Vector3 direction in directions)
        {
            if (!IsWallThere(origin, direction, distance, wallMask))
            {
                available.Add(direction);
            }
        }

        return available;
    }

    public static bool IsWallThere(Vector3 origin, Vector3 direction, float distance, LayerMask wallMask)
    {
        return Physics.Raycast(origin, direction.normalized, distance, wallMask.value);
    }
}
