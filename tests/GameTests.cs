/*
 * Plays the game end to end from its scenes with xUnit, each test loading a scene through
 * Scenes.Load and advancing time with Frames.Run. Tests act only as a player would, through the
 * player's PlayerInput actions or by clicking buttons found in the loaded scene's UI tree. They
 * then check state on LevelManager.Instance (the cell grid, the enemy map, the player and its
 * inventory) or the classes and data of UI elements. LoadLevel and Perform are shared by other
 * code in the assembly, and Perform needs a level already loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using R3;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UIElements;
using Xunit;

// The scripts keep static state (LevelManager.Instance, the scene), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game from the start screen on, each test loading its scene through the example host's own scene code.</summary>
public class GameTests
{
    /// <summary>
    /// One frame of Frames.DeltaTime after the load lets the level's start-up run, so the grid,
    /// enemies and player are in place before any test reads them.
    /// </summary>
    internal static LevelManager LoadLevel()
    {
        Scenes.Load("TilesSample");
        Frames.Run(Frames.DeltaTime);
        return LevelManager.Instance;
    }

    /// <summary>Performs a player action, then runs a second of frames.</summary>
    internal static void Perform(string action, object value)
    {
        // Goes through the current level's player, so LevelManager.Instance and its Player must
        // already be set, as after LoadLevel.
        LevelManager.Instance.Player.GetComponent<PlayerInput>().actions[action].Perform(value);
        Frames.Run(1f);
    }

    /// <summary>
    /// Read on every use rather than kept, so each query goes to Scenes.Document as it stands after
    /// the latest scene load.
    /// </summary>
    static VisualElement Root => Scenes.Document.rootVisualElement;

    [Fact]
    public void StartScreenPlayLoadsTheLevelAndQuitRaisesQuitting()
    {
        Scenes.Load("StartScreen");
        var before = LevelManager.Instance;
        Root.Q<Button>("BTN_PLAY").Click();
        // The level loads from the click, so the active scene and the new LevelManager are checked
        // only after a frame has run.
        Frames.Run(Frames.DeltaTime);
        Assert.Equal("TilesSample", SceneManager.GetActiveScene().name);
        // A new LevelManager instance proves the level was loaded afresh, not just left over from
        // an earlier scene.
        Assert.NotSame(before, LevelManager.Instance);
        Assert.NotNull(LevelManager.Instance.Player);

        Scenes.Load("StartScreen");
        bool quitting = false;
        Action onQuitting = () => quitting = true;
        Application.quitting += onQuitting;
        Root.Q<Button>("BTN_QUIT").Click();
        // Application.quitting is static, so the handler is removed straight after the click to
        // keep it out of later tests.
        Application.quitting -= onQuitting;
        Assert.True(quitting);
    }

    [Fact]
    public void LevelStartBuildsMazeMeshEnemiesAndPlayer()
    {
        var level = LoadLevel();

        // 400 cells form a 20 by 20 grid, so x and y run from 0 to 19 in the border checks below.
        Assert.Equal(400, level.cellsData.Count);
        foreach (var cell in level.cellsData.Values)
        {
            // Wall index 1 faces x below 0, 3 faces x above 19, 2 faces y below 0 and 0 faces y
            // above 19, so the whole outer edge must be concrete.
            if (cell.Position.x == 0) Assert.Equal(SurfaceType.CONCRETE, cell.Walls[1]);
            if (cell.Position.x == 19) Assert.Equal(SurfaceType.CONCRETE, cell.Walls[3]);
            if (cell.Position.y == 0) Assert.Equal(SurfaceType.CONCRETE, cell.Walls[2]);
            if (cell.Position.y == 19) Assert.Equal(SurfaceType.CONCRETE, cell.Walls[0]);
            // Every cell with enemies has a key in enemiesDict, and only those cells do.
            Assert.Equal(cell.Enemies.Count > 0, level.enemiesDict.ContainsKey(cell.Position));
        }
        int walls = level.cellsData.Values.Sum(c => c.Walls.Count(w => w != SurfaceType.EMPTY));
        int slabs = level.cellsData.Values.Sum(c => c.MeshesCount) - walls;
        // Slabs take 8 vertices and walls 12: a cell with MeshesCount 3 and one non-empty wall
        // counts as 2 slabs and 1 wall, giving 8 * 2 + 12 = 28 vertices.
        Assert.Equal(8 * slabs + 12 * walls, level.GetComponent<MeshFilter>().mesh.vertices.Length);
        Assert.NotEmpty(level.enemiesDict);

        Assert.Equal(new Vector2Int(2, 0), level.Player.currentCell);
        Assert.Equal(6, level.Player.data.Inventory.Items.Count);
    }

    [Fact]
    public void MoveStepsOneCellUnlessAWallAMissingCellOrNoFloorBlocks()
    {
        var level = LoadLevel();
        var player = level.Player;
        var spawn = player.transform.position;
        GridCellData from = level.cellsData[new Vector2Int(2, 0)], right = level.cellsData[new Vector2Int(3, 0)];
        // The cell's original ground is saved so the last move can restore it.
        var ground = right.GroundType;

        // Each of these four moves is blocked for a different reason, so neither the cell nor the
        // position may change.
        Perform("Player/Move", new Vector2(0, -1)); // off the grid
        Perform("Player/Move", new Vector2(0, 1)); // the maze's wall on the lower side of (2,1)
        // Index 3 is the side toward x + 1, as the x = 19 border check shows, so this wall blocks
        // the move right.
        from.Walls[3] = SurfaceType.BRICKS;
        Perform("Player/Move", new Vector2(1, 0));
        from.Walls[3] = SurfaceType.EMPTY;
        right.GroundType = SurfaceType.EMPTY; // no floor
        Perform("Player/Move", new Vector2(1, 0));
        Assert.Equal(new Vector2Int(2, 0), player.currentCell);
        Assert.Equal(spawn, player.transform.position);

        right.GroundType = ground;
        Perform("Player/Move", new Vector2(1, 0));
        Assert.Equal(new Vector2Int(3, 0), player.currentCell);
        // The end point is the cell's world centre with y set to 0 and moved one unit toward
        // negative z.
        Assert.Equal(level.grid.GetCellCenterWorld(new Vector3Int(3, 0, 0)) with { y = 0 } - new Vector3(0, 0, 1), player.transform.position);
    }

    [Fact]
    public void LookTurnsNinetyDegreesAndMoveFollowsTheFacing()
    {
        var player = LoadLevel().Player;
        Perform("Player/Look", 1f);
        Assert.Equal(90f, player.transform.eulerAngles.y, 3);
        // After the 90 degree turn, forward (0, 1) leads toward x + 1, so (2, 0) becomes (3, 0).
        Perform("Player/Move", new Vector2(0, 1));
        Assert.Equal(new Vector2Int(3, 0), player.currentCell);
    }

    [Fact]
    public void FireHitsTheEnemyInTheCellUntilItDies()
    {
        var level = LoadLevel();
        var (cell, enemy) = level.enemiesDict.First();
        // The player is placed straight in the enemy's cell, without any Move.
        level.Player.currentCell = cell;
        float hp = enemy.HP;

        // The player disabled and enabled again: Fire does nothing while disabled, and hits once after.
        void Send(string message) => typeof(PlayerController).GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(level.Player, null);
        // OnDisable and OnEnable are private, so reflection stands in for the engine's own calls.
        Send("OnDisable");
        Perform("Player/Fire", 1f);
        Assert.Equal(hp, enemy.HP);
        Send("OnEnable");
        Perform("Player/Fire", 1f);
        // One hit costs the enemy exactly ComputedAttack.
        Assert.Equal(hp - level.Player.data.ComputedAttack, enemy.HP);
        // The hit flash is over after the second of frames Perform runs.
        Assert.Equal(0, enemy.GetComponent<SpriteRenderer>().material.GetFloat("_HitEffect"), 1e-3);
        while (enemy.HP > 0) Perform("Player/Fire", 1f);
        // A dead enemy leaves both the enemy map and the scene.
        Assert.False(level.enemiesDict.ContainsKey(cell));
        Assert.DoesNotContain(enemy, UnityEngine.Object.FindObjectsOfType<Enemy>());

        hp = enemy.HP;
        Perform("Player/Fire", 1f);
        // Firing into the now empty cell changes nothing, not even the dead enemy's HP.
        Assert.Equal(hp, enemy.HP);
    }

    [Fact]
    public void ComputedAttackAddsTheEquippedWeaponAndAttackPassivesAndTheInventoryKeepsItsCapacity()
    {
        var data = LoadLevel().Player.data;
        var items = data.Inventory.Items.ToList();
        var axe = items.OfType<Weapon>().Single(w => w.Title == "Axe");
        Weapon notified = null;
        // Skip(1) drops the first value the subscription sends, so notified only records the
        // change made by Equip; the using disposes the subscription at the end.
        using var subscription = data.EquipedWeapon.Skip(1).Subscribe(weapon => notified = weapon);

        // Equipping an item that is not a weapon leaves no weapon equipped.
        data.Inventory.Equip(items.First(i => i is not Weapon));
        Assert.Null(data.EquipedWeapon.Value);
        data.Inventory.Equip(axe);
        Assert.Same(axe, notified);
        // Base 1, the Axe's 2 and the Ring's ATTACK passive 1; the Shield's DEF passive adds nothing.
        Assert.Equal(1 + 2 + 1, data.ComputedAttack);

        // Adding an item that is already held leaves the count at six.
        data.Inventory.AddItem(axe);
        Assert.Equal(6, data.Inventory.Items.Count);
    }

    [Fact]
    public void InventoryPanelTogglesAndAPrimaryPressEquipsAWeapon()
    {
        var data = LoadLevel().Player.data;
        var inventory = Root.Q<VisualElement>("INVENTORY");
        Root.Q<Button>("BTN_INVENTORY").Click();
        Assert.True(inventory.ClassListContains("inventory--open"));
        Root.Q<Button>("BTN_INVENTORY").Click();
        Assert.False(inventory.ClassListContains("inventory--open"));

        // Queried afresh on each call, so entries rebuilt by the panel are read instead of stale
        // ones.
        List<VisualElement> Entries() => Root.Q<VisualElement>(className: "inventory__root").Children().ToList();
        // Entries follow the item order and carry their item as dataSource, which lets index
        // weapon also pick Items[weapon] below.
        Assert.Equal(data.Inventory.Items, Entries().Select(e => e.dataSource));
        foreach (string kind in new[] { "weapon", "consumable", "slotable" })
            Assert.Contains(Entries(), e => e.ClassListContains("inventory__item--" + kind));

        int weapon = Entries().FindIndex(e => e.dataSource is Weapon), other = Entries().FindIndex(e => e.dataSource is not Weapon);
        void Press(int entry, int button) => Entries()[entry].SendEvent(new PointerDownEvent { button = button });
        Press(weapon, 1);
        Press(other, 0);
        // Neither the secondary button on a weapon nor the primary button on a non-weapon equips
        // anything.
        Assert.Null(data.EquipedWeapon.Value);
        Press(weapon, 0);
        Assert.Same(data.Inventory.Items[weapon], data.EquipedWeapon.Value);
        Assert.Single(Entries(), e => e.ClassListContains("inventory__item--equiped"));
        Assert.Contains("inventory__item--equiped", Entries()[weapon].GetClasses());
        // A second primary press on the equipped weapon unequips it, so no entry keeps the
        // equipped class.
        Press(weapon, 0);
        Assert.DoesNotContain(Entries(), e => e.ClassListContains("inventory__item--equiped"));
    }

    [Fact]
    public void HudButtonsLogTheirPress()
    {
        LoadLevel();
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        Root.Q<Button>("BTN_MAP").Click();
        Root.Q<Button>("BTN_FORWARD").Click();
        // The console is restored before the asserts, so it is back in place even when one of them
        // fails.
        Console.SetOut(console);
        Assert.Contains("Game button clicked!: map", log.ToString());
        Assert.Contains("Movement button clicked: forward", log.ToString());
    }
}
