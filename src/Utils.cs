/*
 * Maps each SurfaceType to integer tile coordinates and expands them into repeated sets of four UV
 * corners. It also provides a coroutine that runs a callback one frame later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Values are passed to GetSerfaceUVsByType to pick a tile.
/// </summary>
public enum SurfaceType
{
    EMPTY,
    DIRT,
    CONCRETE,
    BRICKS,
    ASSPHALT1,
    ASSPHALT2,
    ASSPHALT3,
    ASSPHALT4,
    ASSPHALT5,
    VENT1,
    VENT2,
    VENT3,
    CEILING1,
    CEILING2,
    CLOSED_VENT,
    WALL_BLOCK1,
    WALL_BLOCK2,
}
public static class Utils
{
    /// <summary>
    /// Corners are in tile units, not 0–1 texture space, in the order (x,y), (x,y+1), (x+1,y),
    /// (x+1,y+1); for example, coords (2, 5) gives (2,5), (2,6), (3,5), (3,6).
    /// </summary>
    public static Vector2[] GetSerfaceUVsByCoords(Vector2 coords, bool isWall = false)
    {
        // Walls get the same four corners three times, for 12 entries, and other surfaces get them
        // twice, for 8 entries, so the vertices receiving them must follow the same order.
        return isWall ? new[]
        {
            new Vector2(coords.x,     coords.y),
            new Vector2(coords.x,     coords.y + 1),
            new Vector2(coords.x + 1, coords.y),
            new Vector2(coords.x + 1, coords.y + 1),
            new Vector2(coords.x,     coords.y),
            new Vector2(coords.x,     coords.y + 1),
            new Vector2(coords.x + 1, coords.y),
            new Vector2(coords.x + 1, coords.y + 1),
            new Vector2(coords.x,     coords.y),
            new Vector2(coords.x,     coords.y + 1),
            new Vector2(coords.x + 1, coords.y),
            new Vector2(coords.x + 1, coords.y + 1),
        } : new[]
        {
            new Vector2(coords.x,     coords.y),
            new Vector2(coords.x,     coords.y + 1),
            new Vector2(coords.x + 1, coords.y),
            new Vector2(coords.x + 1, coords.y + 1),
            new Vector2(coords.x,     coords.y),
            new Vector2(coords.x,     coords.y + 1),
            new Vector2(coords.x + 1, coords.y),
            new Vector2(coords.x + 1, coords.y + 1),
        };
    }
    /// <summary>
    /// Each case returns a fixed tile position; the numbered ASSPHALT, VENT and CEILING variants
    /// sit in one column on adjacent rows.
    /// </summary>
    public static Vector2[] GetSerfaceUVsByType(SurfaceType surfaceType, bool isWall = false)
    {
        return surfaceType switch
        {
            SurfaceType.BRICKS => GetSerfaceUVsByCoords(new Vector2(0, 3), isWall),
            SurfaceType.CONCRETE => GetSerfaceUVsByCoords(new Vector2(2, 5), isWall),
            SurfaceType.DIRT => GetSerfaceUVsByCoords(new Vector2(0, 15), isWall),
            SurfaceType.ASSPHALT1 => GetSerfaceUVsByCoords(new Vector2(11, 15), isWall),
            SurfaceType.ASSPHALT2 => GetSerfaceUVsByCoords(new Vector2(11, 14), isWall),
            SurfaceType.ASSPHALT3 => GetSerfaceUVsByCoords(new Vector2(11, 13), isWall),
            SurfaceType.ASSPHALT4 => GetSerfaceUVsByCoords(new Vector2(11, 12), isWall),
            SurfaceType.ASSPHALT5 => GetSerfaceUVsByCoords(new Vector2(11, 11), isWall),
            SurfaceType.VENT1 => GetSerfaceUVsByCoords(new Vector2(8, 15), isWall),
            SurfaceType.VENT2 => GetSerfaceUVsByCoords(new Vector2(8, 14), isWall),
            SurfaceType.VENT3 => GetSerfaceUVsByCoords(new Vector2(8, 13), isWall),
            SurfaceType.CEILING1 => GetSerfaceUVsByCoords(new Vector2(14, 14), isWall),
            SurfaceType.CEILING2 => GetSerfaceUVsByCoords(new Vector2(14, 13), isWall),
            SurfaceType.CLOSED_VENT => GetSerfaceUVsByCoords(new Vector2(9, 15), isWall),
            SurfaceType.WALL_BLOCK1 => GetSerfaceUVsByCoords(new Vector2(0, 2), isWall),
            SurfaceType.WALL_BLOCK2 => GetSerfaceUVsByCoords(new Vector2(1, 2), isWall),
            _ => GetSerfaceUVsByCoords(new Vector2(0, 15), isWall)
        };
    }

    /// <summary>
    /// Must run through StartCoroutine: yielding null pauses until the next frame before cb runs,
    /// while calling the method directly only builds the iterator and cb never runs.
    /// </summary>
    public static IEnumerator WaitUntilNextFrame(Action cb)
    {
        yield return null;
        cb();
    }
}
