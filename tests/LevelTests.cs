using System.Linq;
using UnityEngine;
using Xunit;

// The scripts keep static state (LevelManager.Instance, the scene), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelTests
{
    [Fact]
    public void LevelStartBuildsMazeMeshEnemiesAndPlayer()
    {
        var level = new GameObject("Level").AddComponent<LevelManager>();
        Frames.Run(Frames.DeltaTime);

        Assert.Equal(400, level.cellsData.Count);
        foreach (var cell in level.cellsData.Values)
        {
            if (cell.Position.x == 0) Assert.Equal(SurfaceType.CONCRETE, cell.Walls[1]);
            if (cell.Position.x == 19) Assert.Equal(SurfaceType.CONCRETE, cell.Walls[3]);
            if (cell.Position.y == 0) Assert.Equal(SurfaceType.CONCRETE, cell.Walls[2]);
            if (cell.Position.y == 19) Assert.Equal(SurfaceType.CONCRETE, cell.Walls[0]);
            Assert.Equal(cell.Enemies.Count > 0, level.enemiesDict.ContainsKey(cell.Position));
        }
        int walls = level.cellsData.Values.Sum(c => c.Walls.Count(w => w != SurfaceType.EMPTY));
        int slabs = level.cellsData.Values.Sum(c => c.MeshesCount) - walls;
        Assert.Equal(8 * slabs + 12 * walls, level.GetComponent<MeshFilter>().mesh.vertices.Length);
        Assert.NotEmpty(level.enemiesDict);

        Assert.Equal(new Vector2Int(2, 0), level.Player.currentCell);
        Assert.Equal(6, level.Player.data.Inventory.Items.Count);
    }
}
