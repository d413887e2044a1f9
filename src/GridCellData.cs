/*
 * Holds one grid cell's surfaces and enemy names, and counts the mesh pieces the cell needs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GridCellData
{
    public Vector2Int Position;
    public SurfaceType[] Walls = new SurfaceType[4]; // 0 = up, 1 = left, 2 = down, 3 = right
    public List<string> Enemies = new();
    public SurfaceType GroundType;
    public SurfaceType CeilingType;

    LevelManager lm {  get { return LevelManager.Instance; } }

    /// <summary>
    /// Counts the non-EMPTY walls plus ground and ceiling, e.g. 4 for a corner cell with two walls,
    /// a floor and a ceiling. GenerateGeometry sizes its array by this count, so it must match what
    /// that method emits.
    /// </summary>
    public int MeshesCount
    {
        get
        {
            int c = Walls.Count(w => w != SurfaceType.EMPTY);

            if (GroundType != SurfaceType.EMPTY)
                c += 1;

            if (CeilingType != SurfaceType.EMPTY)
                c += 1;

            return c;
        }
    }

    public bool HasWalls { get { return Walls.Count(w => w != SurfaceType.EMPTY) > 0; } }

    public GridCellData(Vector2Int pos)
    {
        Position = pos;
    }

}
