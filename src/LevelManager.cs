/*
 * Builds the level at startup and answers movement queries. Awake sets the static Instance, loads
 * assets, seeds one random generator and sizes the Grid. Start then fills cellsData with bordered,
 * randomly surfaced cells and slices them into rooms, merges every surface into one mesh, spawns
 * the enemies listed in cells, and spawns the player. Geometry and enemies read cellsData, so that
 * order is required. enemiesDict and cellsData, keyed by (x, row), are shared with Enemy and read
 * by IsCellWalkable.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer), typeof(Grid))]
public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Holds at most one enemy per key, because Add throws when a second enemy is added for the
    /// same cell.
    /// </summary>
    public Dictionary<Vector2Int, Enemy> enemiesDict = new();
    public Grid grid { get; private set; }
    /// <summary>
    /// Key y is the grid row, which is placed along world z.
    /// </summary>
    public Dictionary<Vector2Int, GridCellData> cellsData = new();
    public List<GridCellData> cellsDataList => cellsData.Values.ToList();
    private const float CELL_MARGIN = 0.2f;
    /// <summary>
    /// Sets both the Grid cell size and the mesh extents; with the 0.2 gap, cells sit 2.2 units
    /// apart.
    /// </summary>
    private const float CELL_SIZE = 2f;

    private int mazeSize = 20;
    private int minRoomSize = 1;
    /// <summary>
    /// A fixed seed yields the same layout on each run, as long as the sequence of random draws
    /// stays the same.
    /// </summary>
    private int randomSeed = 80085;
    /// <summary>
    /// Depth limit for RecursiveLevelSlicer: iterations 0 to 4 run, so at most 1+2+4+8+16 = 31
    /// walls are cut.
    /// </summary>
    private int mazeComplexity = 5;
    private int enemiesCount = 8;
    public PlayerController Player { get; private set; }
    private MeshFilter meshFilter;
    public static LevelManager Instance;
    public static AssetsManager AssetsManager;
    public Vector2Int SpawnPoint;
    /// <summary>
    /// All generation draws come from here in a fixed order: for each cell the enemy roll, the
    /// floor and two ceiling draws, then the slicer's draws. Adding or moving a draw changes every
    /// result after it.
    /// </summary>
    private System.Random randomWithSeed;

    private void Awake()
    {
        // Created in Awake so assets are loaded before any Start runs, including this object's
        // GenerateEnemies and SpawnPlayer.
        AssetsManager = new AssetsManager();
        randomWithSeed = new System.Random(randomSeed);

        LevelManager.Instance = this;
        meshFilter = GetComponent<MeshFilter>();
        grid = GetComponent<Grid>();

        grid.cellSize = new Vector3(CELL_SIZE, CELL_SIZE, CELL_SIZE);
        grid.cellGap = new Vector3(CELL_MARGIN, CELL_MARGIN, CELL_MARGIN);
    }

    void Start()
    {
        GenerateLevel();
        GenerateGeometry();
        GenerateEnemies();

        SpawnPlayer();
    }

    /// <summary>
    /// Matches the GridCellData.Walls slots: 0 up, 1 left, 2 down, 3 right. Any other vector, such
    /// as a diagonal or zero, throws.
    /// </summary>
    int DirectionToIndex(Vector2Int dir)
    {
        if (dir == Vector2Int.up) return 0;
        if (dir == Vector2Int.right) return 3;
        if (dir == Vector2Int.down) return 2;
        if (dir == Vector2Int.left) return 1;
        throw new System.Exception("Invalid direction");
    }

    /// <summary>
    /// Returns true when the neighbour in the given direction exists, has ground and has no wall on
    /// the shared edge. Walls are stored on one side only: the slicer writes right and down slots,
    /// and the border writes outward slots. So the facing slots of both cells are checked; e.g.
    /// moving right from (3,4) checks Walls[3] of (3,4) and Walls[1] of (4,4). If from is not a
    /// known cell, the wall checks are skipped.
    /// </summary>
    public bool IsCellWalkable(Vector2Int from, Vector2Int direction)
    {
        Debug.Log("from " + from.x + " " + from.y);
        Debug.Log("direction " + direction.x + " " + direction.y);
        Vector2Int to = from + direction;

        if (!cellsData.TryGetValue(to, out var targetCell))
            return false;

        if (targetCell.GroundType == SurfaceType.EMPTY)
            return false;

        if (cellsData.TryGetValue(from, out var fromCell))
        {
            int dirIndex = DirectionToIndex(direction);
            if (fromCell.Walls[dirIndex] != SurfaceType.EMPTY) return false;

            // Opposite slots are two apart: 0 and 2, 1 and 3.
            int opposite = (dirIndex + 2) % 4;
            if (targetCell.Walls[opposite] != SurfaceType.EMPTY) return false;
        }

        return true;

    }

    /// <summary>
    /// Splits the region [xOffset, xSize) by [yOffset, ySize) with one wall that has a single
    /// opening, then recurses into both halves with the other orientation. The size parameters are
    /// exclusive end coordinates, not widths. Recursion stops at mazeComplexity depth or when a
    /// region is too thin to cut.
    /// </summary>
    void RecursiveLevelSlicer(Dictionary<Vector2Int, GridCellData> map, int xOffset, int xSize, int yOffset, int ySize, bool isVertical, int iteration)
    {
        if (iteration >= mazeComplexity)
            return;

        int cutPos;
        int gapPos;
        int wallSlot;
        int min;
        int max;


        if (isVertical)
        {
            int minCut = xOffset + minRoomSize;
            // Next's upper bound is exclusive, so with minRoomSize 1 and the range 0 to 20, cutPos
            // falls in 1 to 18. A range of 10 to 12 gives minCut 11 and maxCut 11, so it stops.
            int maxCut = xSize - minRoomSize;

            if (minCut >= maxCut || maxCut < 0 || minCut < 0)
                return;

            cutPos = randomWithSeed.Next(minCut, maxCut);
            // One cell along the wall stays open so both halves remain connected.
            gapPos = randomWithSeed.Next(yOffset, ySize);
            // Vertical walls go on the right side of column cutPos.
            wallSlot = 3;
            min = yOffset;
            max = ySize;
        }
        else
        {
            int minCut = yOffset + minRoomSize;
            int maxCut = ySize - minRoomSize;
            if (minCut >= maxCut || maxCut < 0 || minCut < 0)
                return;
            cutPos = randomWithSeed.Next(minCut, maxCut);
            gapPos = randomWithSeed.Next(xOffset, xSize);
            // Horizontal walls go on the down side of row cutPos, between rows cutPos-1 and
            // cutPos.
            wallSlot = 2;
            min = xOffset;
            max = xSize;
        }

        for (int k = min; k < max; k++)
        {
            if (k == gapPos)
                continue;

            Vector2Int pos;
            if (isVertical)
            {
                pos = new Vector2Int(cutPos, k);
            }
            else
            {
                pos = new Vector2Int(k, cutPos);
            }

            // The cut bounds keep these slots off the outer border: a vertical cut is at most
            // mazeSize-2 and a horizontal one at least 1, so the concrete right and down edges are
            // never replaced. A slot that already has a wall may get a new texture.
            map[pos].Walls[wallSlot] = GetRandomWallTexture();
        }

        if (isVertical)
        {
            // Column cutPos, whose right side holds the new wall, goes to the left half only: the
            // left half's exclusive end and the right half's start are both cutPos + 1.
            RecursiveLevelSlicer(map, xOffset, cutPos + 1, yOffset, ySize, false, iteration + 1);
            RecursiveLevelSlicer(map, cutPos + 1, xSize, yOffset, ySize, false, iteration + 1);
        }
        else
        {
            // Row cutPos, whose lower side holds the new wall, goes to the upper half only: the lower
            // half's exclusive end and the upper half's start are both cutPos.
            RecursiveLevelSlicer(map, xOffset, xSize, yOffset, cutPos, true, iteration + 1);
            RecursiveLevelSlicer(map, xOffset, xSize, cutPos, ySize, true, iteration + 1);
        }

    }

    /// <summary>
    /// Next(1, 6) yields 1 to 5, and 1 lands in default, so each of the five floors has a 1 in 5
    /// chance.
    /// </summary>
    private SurfaceType GetRandomFloorTexture()
    {
        switch (randomWithSeed.Next(1, 6))
        {
            case 2:
                {
                    return SurfaceType.ASSPHALT2;
                }
            case 3:
                {
                    return SurfaceType.ASSPHALT3;
                }
            case 4:
                {
                    return SurfaceType.ASSPHALT4;
                }
            case 5:
                {
                    return SurfaceType.ASSPHALT5;
                }
            default:
                {
                    return SurfaceType.ASSPHALT1;
                }
        }
    }

    /// <summary>
    /// Draws 0 to 19: each block wall has a 1 in 20 chance and bricks 18 in 20.
    /// </summary>
    private SurfaceType GetRandomWallTexture()
    {
        switch (randomWithSeed.Next(0, 20))
        {
            case 0:
                {
                    return SurfaceType.WALL_BLOCK1;
                }
            case 1:
                {
                    return SurfaceType.WALL_BLOCK2;
                }
            default:
                {
                    return SurfaceType.BRICKS;
                }
        }
    }

    /// <summary>
    /// Always makes two draws, which keeps the random sequence steady. The first draw picks a vent
    /// kind or EMPTY, and the second uses that pick only 1 time in 10. So a plain ceiling comes up
    /// 9 in 10 times, and EMPTY or each vent kind 1 in 50 (1/5 × 1/10).
    /// </summary>
    private SurfaceType GetRandomCeilingTexture()
    {
        SurfaceType exitValue;
        switch (randomWithSeed.Next(0, 5))
        {
            case 0:
                {
                    exitValue = SurfaceType.VENT1;
                    break;
                }
            case 1:
                {
                    exitValue = SurfaceType.VENT2;
                    break;
                }
            case 2:
                {
                    exitValue = SurfaceType.VENT3;
                    break;
                }
            case 3:
                {
                    exitValue = SurfaceType.CLOSED_VENT;
                    break;
                }
            default:
                {
                    exitValue = SurfaceType.EMPTY;
                    break;
                }
        }

        if (randomWithSeed.Next(0, 10) == 0)
            return exitValue;

        return SurfaceType.CEILING1;
    }

    /// <summary>
    /// Builds every cell into a local dictionary, slices it into rooms, and only then publishes it
    /// as cellsData. i is the x column and j the row; border cells get concrete on their outward
    /// slots, with two slots for corners.
    /// </summary>
    private void GenerateLevel()
    {
        Dictionary<Vector2Int, GridCellData> grid = new();

        for (int i = 0; i < mazeSize; i++)
        {
            for (int j = 0; j < mazeSize; j++)
            {
                SurfaceType[] walls = new SurfaceType[4];
                List<string> enemiesBases = new();
                if (i == 0)
                    walls[1] = SurfaceType.CONCRETE;

                if (i == mazeSize - 1)
                    walls[3] = SurfaceType.CONCRETE;

                if (j == 0)
                    walls[2] = SurfaceType.CONCRETE;

                if (j == mazeSize - 1)
                    walls[0] = SurfaceType.CONCRETE;

                // About 1 cell in 20 gets this enemy base name; GenerateEnemyInCell skips names
                // that are not among the loaded enemy assets.
                if (randomWithSeed.Next(0,20) == 0)
                    enemiesBases.Add("TestSimon");

                grid.Add(new Vector2Int(i, j), new GridCellData(new Vector2Int(i, j))
                {
                    GroundType = GetRandomFloorTexture(),
                    Walls = walls,
                    Enemies = enemiesBases,
                    CeilingType = GetRandomCeilingTexture()
                });
            }
        }

        RecursiveLevelSlicer(grid, 0, mazeSize, 0, mazeSize, false, 0);
        cellsData = grid;
        SpawnPoint = new Vector2Int(2, 0);
    }

    /// <summary>
    /// Merges all cell surfaces into one mesh in two passes. The first pass sums MeshesCount to
    /// size the CombineInstance array. The second builds one mesh for each non-EMPTY ground, wall
    /// and ceiling under the same conditions, so index ends equal to that sum. Each piece is built
    /// with the cell's corner as origin and placed by the matrix of a temporary child GameObject at
    /// the cell's Grid position.
    /// </summary>
    void GenerateGeometry()
    {
        int meshesCount = 0;        
        foreach(GridCellData cell in cellsDataList)
        {
            meshesCount += cell.MeshesCount;
        }
        Debug.Log(meshesCount);

        CombineInstance[] meshes = new CombineInstance[meshesCount];
        int index = 0;

        cellsDataList.ForEach(c => 
        {
            GameObject tmpContainer;
            Transform contTransform;

            // The ground is a slab from y 0 down to -0.1 that extends 0.1 past each edge. It is
            // 2.2 units wide, matching the 2.2 cell pitch, so neighbouring slabs meet.
            if(c.GroundType != SurfaceType.EMPTY)
            {
                float gap = 0.1f;
                Mesh groundCellMesh = new Mesh();
                Vector3[] verticesGround = new Vector3[]
                {
                    new Vector3(-gap, 0, -gap),
                    new Vector3(-gap, 0, CELL_SIZE + gap),
                    new Vector3(CELL_SIZE + gap, 0, -gap),
                    new Vector3(CELL_SIZE + gap, 0, CELL_SIZE + gap),
                    new Vector3(-gap, -gap, -gap),
                    new Vector3(-gap, -gap, CELL_SIZE + gap),
                    new Vector3(CELL_SIZE + gap, -gap, -gap),
                    new Vector3(CELL_SIZE + gap, -gap, CELL_SIZE + gap),
                };

                // Twelve triangles, two for each face of the slab's eight corners.
                int[] trianglesGround = new int[]
                {
                    0,1,2,2,1,3,
                    4,0,6,6,0,2,
                    6,2,7,7,2,3,
                    7,3,1,5,3,1,
                    5,1,4,4,1,0,
                    7,5,4,6,7,4,
                };

                groundCellMesh.vertices = verticesGround;
                groundCellMesh.triangles = trianglesGround;
                groundCellMesh.uv = Utils.GetSerfaceUVsByType(c.GroundType);

                tmpContainer = new GameObject() { transform = { parent = transform } };
                contTransform = tmpContainer.transform;
                // The Grid z index carries the row; e.g. cell (3,4) sits at local (6.6, 0, 8.8).
                contTransform.localPosition = grid.CellToLocal(new Vector3Int(c.Position.x, 0, c.Position.y));

                CombineInstance GroundMeshCombineInstance = new CombineInstance
                {
                    mesh = groundCellMesh,
                    transform = contTransform.localToWorldMatrix
                };
                meshes[index] = GroundMeshCombineInstance;
                // Matrix4x4 is a struct, so the CombineInstance keeps its own copy, and Destroy
                // only takes effect at the end of the frame.
                Destroy(tmpContainer);
                index += 1;
            }

            if(c.HasWalls)
            {
                for (int wIndex = 0; wIndex < c.Walls.Length; wIndex++)
                {
                    SurfaceType wall = c.Walls[wIndex];
                    if (wall != SurfaceType.EMPTY)
                    {                        
                        Mesh mesh = new Mesh(); 
                        Vector3[] verticesWall;
                        float gap = 0.1f;
                        float halfGap = gap*0.5f;
                        float bottom = 0 - halfGap;
                        // Walls run from -0.05 to 2.05 in height, slightly past the floor top at 0
                        // and the ceiling bottom at 2.
                        float top = CELL_SIZE + halfGap;

                        // Each case rings one wall with 12 vertices, six bottom/top pairs. The
                        // wall lies just outside the cell, 0.1 thick inside the 0.2 gap, with
                        // pointed ends. Slot 0 sits at z = CELL_SIZE, slot 1 at x = 0, slot 2 at z
                        // = 0, and the default case (slot 3) at x = CELL_SIZE.
                        switch(wIndex)
                        {
                            case 0:
                                {
                                    verticesWall = new Vector3[]
                                    {   new Vector3(-gap, bottom, CELL_SIZE), new Vector3(-gap, top, CELL_SIZE),
                                        new Vector3(gap+CELL_SIZE, bottom, CELL_SIZE), new Vector3(gap+CELL_SIZE, top, CELL_SIZE),
                                        new Vector3(gap+CELL_SIZE+halfGap, bottom, CELL_SIZE + halfGap), new Vector3(gap+CELL_SIZE+halfGap, top, CELL_SIZE + halfGap),
                                        new Vector3(gap+CELL_SIZE, bottom, CELL_SIZE+gap), new Vector3(gap+CELL_SIZE, top, CELL_SIZE+gap),
                                        new Vector3(-gap, bottom, CELL_SIZE+gap), new Vector3(-gap, top, CELL_SIZE+gap),
                                        new Vector3(-gap-halfGap, bottom, CELL_SIZE+halfGap), new Vector3(-gap-halfGap, top, CELL_SIZE+halfGap)};
                                    break;
                                }

                            case 1:
                                {
                                    verticesWall = new Vector3[]
                                    {   new Vector3(0, bottom, -gap), new Vector3(0, top, -gap),
                                        new Vector3(0, bottom, gap+CELL_SIZE), new Vector3(0, top, gap+CELL_SIZE),
                                        new Vector3(- halfGap, bottom, gap+CELL_SIZE+halfGap), new Vector3(- halfGap, top, gap+CELL_SIZE+halfGap),
                                        new Vector3(- gap, bottom, gap+CELL_SIZE), new Vector3(- gap, top, gap+CELL_SIZE),
                                        new Vector3(- gap, bottom, - gap), new Vector3(- gap, top, - gap),
                                        new Vector3(- halfGap, bottom, -gap-halfGap), new Vector3(- halfGap, top, -gap-halfGap)};
                                    break;
                                }

                                case 2:
                                {
                                    verticesWall = new Vector3[]
                                    {   new Vector3(-gap, bottom, 0), new Vector3(-gap, top, 0),
                                        new Vector3(gap+CELL_SIZE, bottom, 0), new Vector3(gap+CELL_SIZE, top, 0),
                                        new Vector3(gap+CELL_SIZE+halfGap, bottom, -halfGap), new Vector3(gap+CELL_SIZE+halfGap, top, -halfGap),
                                        new Vector3(gap+CELL_SIZE, bottom, -gap), new Vector3(gap+CELL_SIZE, top, -gap),
                                        new Vector3(-gap, bottom, -gap), new Vector3(-gap, top, -gap),
                                        new Vector3(-gap-halfGap, bottom, -halfGap), new Vector3(-gap-halfGap, top, -halfGap)};
                                    break;
                                }

                            default:
                                {
                                    verticesWall = new Vector3[]
                                    {   new Vector3(CELL_SIZE, bottom, -gap), new Vector3(CELL_SIZE, top, -gap),
                                        new Vector3(CELL_SIZE, bottom, gap+CELL_SIZE), new Vector3(CELL_SIZE, top, gap+CELL_SIZE),
                                        new Vector3(CELL_SIZE+halfGap, bottom, gap+CELL_SIZE+halfGap), new Vector3(CELL_SIZE+halfGap, top, gap+CELL_SIZE+halfGap),
                                        new Vector3(gap+CELL_SIZE, bottom, gap+CELL_SIZE), new Vector3(gap+CELL_SIZE, top, gap+CELL_SIZE),
                                        new Vector3(gap+CELL_SIZE, bottom, -gap), new Vector3(gap+CELL_SIZE, top, -gap),
                                        new Vector3(CELL_SIZE+halfGap, bottom, -gap-halfGap), new Vector3(CELL_SIZE+halfGap, top, -gap-halfGap)};
                                    break;
                                }
                        }

                        int[] trianglesWall;

                        // The two tables list the same quads with opposite winding. Slots 2 and 3
                        // mirror the vertex rings of slots 0 and 1, so they use the other order.
                        if(wIndex > 1)
                        {
                            trianglesWall = new int[]
                            {   
                                1,0,2,3,1,2,
                                3,2,4,5,3,4,
                                5,4,6,7,5,6,
                                7,6,8,9,7,8,
                                9,8,10,11,9,10,
                                11,10,0,1,11,0
                            };
                        }
                        else
                        {
                            trianglesWall = new int[]
                            {   
                                2,0,1,2,1,3,
                                4,2,3,4,3,5,
                                6,4,5,6,5,7,
                                8,6,7,8,7,9,
                                10,8,9,10,9,11,
                                0,10,11,0,11,1
                            };
                        }


                        mesh.vertices = verticesWall;
                        mesh.triangles = trianglesWall;
                        mesh.uv = Utils.GetSerfaceUVsByType(wall, true);

                        tmpContainer = new GameObject() { transform = { parent = transform } };
                        contTransform = tmpContainer.transform;
                        contTransform.localPosition = grid.CellToLocal(new Vector3Int(c.Position.x, 0, c.Position.y));

                        CombineInstance wallMeshCombineInstance = new CombineInstance
                        {
                            mesh = mesh,
                            transform = contTransform.localToWorldMatrix
                        };

                        meshes[index] = wallMeshCombineInstance;
                        Destroy(tmpContainer);
                        index += 1;
                    }
                }
            }

            if (c.CeilingType != SurfaceType.EMPTY)
            {
                // The ceiling slab spans y 2.0 to 2.1 and extends past the edges like the ground.
                float gap = 0.1f;
                Mesh cellMesh = new Mesh();

                Vector3[] verticesCeiling = new Vector3[]
                {
                        new Vector3(-gap, CELL_SIZE , -gap),
                        new Vector3(-gap, CELL_SIZE, CELL_SIZE + gap),
                        new Vector3(CELL_SIZE + gap, CELL_SIZE , -gap),
                        new Vector3(CELL_SIZE + gap, CELL_SIZE, CELL_SIZE + gap),
                        new Vector3(-gap, CELL_SIZE+gap, -gap),
                        new Vector3(-gap, CELL_SIZE + gap, CELL_SIZE + gap),
                        new Vector3(CELL_SIZE + gap, CELL_SIZE +gap, -gap),
                        new Vector3(CELL_SIZE + gap, CELL_SIZE + gap, CELL_SIZE + gap),
                    };

                int[] trianglesCeiling = new int[]
                {
                        2,1,0,3,1,2,
                        6,0,4,2,0,6,
                        7,2,6,3,2,7,
                        1,3,7,1,3,5,
                        4,1,5,0,1,4,
                        4,5,7,4,7,6,
                    };

                cellMesh.vertices = verticesCeiling;
                cellMesh.triangles = trianglesCeiling;
                cellMesh.uv = Utils.GetSerfaceUVsByType(c.CeilingType);

                tmpContainer = new GameObject() { transform = { parent = transform } };
                contTransform = tmpContainer.transform;
                contTransform.localPosition = grid.CellToLocal(new Vector3Int(c.Position.x, 0, c.Position.y));

                CombineInstance ceilingMeshCombineInstance = new CombineInstance
                {
                    mesh = cellMesh,
                    transform = contTransform.localToWorldMatrix
                };
                meshes[index] = ceilingMeshCombineInstance;
                Destroy(tmpContainer);
                index += 1;
            }
        });

        Mesh mergedMesh = new Mesh();
        // mergeSubMeshes true puts everything into one submesh, so one material covers the whole
        // level.
        mergedMesh.CombineMeshes(meshes, mergeSubMeshes: true);

        // Assign to MeshFilter
        meshFilter.mesh = mergedMesh;
        // The MeshFilter holds this same Mesh, so recalculating after the assignment still takes
        // effect.
        mergedMesh.RecalculateNormals();
        mergedMesh.RecalculateBounds();
        mergedMesh.RecalculateTangents();
    }

    /// <summary>
    /// Runs after GenerateLevel, so each cell's name list is final.
    /// </summary>
    void GenerateEnemies()
    {
        cellsDataList.ForEach(c =>
        {
            if (c.Enemies.Count > 0)
            {
                c.Enemies.ForEach(e =>
                {
                    GenerateEnemyInCell(c.Position, e);
                });
            }
        });
    }

    public void GenerateEnemyInCell(Vector2Int cell, string enemyBaseName)
    {
        if(AssetsManager.EnemiesBasesDict.TryGetValue(enemyBaseName, out var enemyBase))
        {
            // Needs a prefab named "Enemy" that has an Enemy component.
            Enemy enemy = Instantiate(AssetsManager.Prefabs["Enemy"], transform).GetComponent<Enemy>();
            // The row goes into z and y is 1, matching the Grid's XZ layout.
            enemy.Setup(enemyBase, new Vector3Int(cell.x, 1, cell.y));
            // Throws if the cell already has an enemy; GenerateLevel lists at most one name per
            // cell.
            enemiesDict.Add(cell, enemy);
        }
    }

    /// <summary>
    /// Needs a prefab named "Player". Every loaded item is offered to the inventory, which ignores
    /// items once its capacity (6 by default) is reached. With more than 6 item assets, only the
    /// first 6 in enumeration order are kept.
    /// </summary>
    void SpawnPlayer()
    {
        GameObject prefab = AssetsManager.Prefabs["Player"];
        Player = Instantiate(prefab, transform).GetComponent<PlayerController>();

        Player.Setup(SpawnPoint);
        AssetsManager.Items.Values.ToList().ForEach(i => { Player.data.Inventory.AddItem(i); });
    }

}
