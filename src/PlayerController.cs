/*
 * Moves the player one grid cell at a time and turns it in 90-degree steps, driven by Input System
 * actions. Move and Look check walkability through LevelManager and start DOTween tweens, and the
 * isMoving and isRotating flags drop new input until a tween's OnComplete clears them. Each
 * placement leaves the body one unit behind its cell's center, against its facing, with y at zero.
 * Interact attacks the enemy stored for the current cell.
 */
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine.VFX;
using UnityEngine.Windows;

[RequireComponent(typeof(PlayerInput))]
public class PlayerController : MonoBehaviour
{
    private float movementDistance = 2.2f;
    /// <summary>
    /// Length in seconds of every move and turn tween.
    /// </summary>
    private float smoothDuration = .1f;
    private VisualEffect attackVfx;
    private InputAction move;
    private InputAction look;
    private InputAction interact;
    private bool isRotating = false;
    private bool isMoving = false;

    public readonly PlayerData data = new();

    public Vector2Int currentCell;
    /// <summary>
    /// Looks up the cell data on each access, so it follows currentCell as moves update it.
    /// </summary>
    public GridCellData currentCellData => levelManager.cellsData[currentCell];
    LevelManager levelManager = LevelManager.Instance;

    void Awake()
    {
        attackVfx = GetComponent<VisualEffect>();
        // Actions are fetched by their map/action path in Awake, which Unity runs before OnEnable
        // subscribes to them.
        var _playerActions = GetComponent<PlayerInput>().actions;
        move = _playerActions["Player/Move"];
        look = _playerActions["Player/Look"];
        interact = _playerActions["Player/Fire"];
    }

    void OnEnable()
    {
        move.Enable();
        move.performed += Move;
        look.Enable();
        look.performed += Look;
        interact.Enable();
        interact.performed += Interact;
    }

    void OnDisable()
    {
        // Unsubscribing here pairs with OnEnable, so re-enabling the component does not attach
        // each handler twice.
        move.Disable();
        move.performed -= Move;
        look.Disable();
        look.performed -= Look;
        interact.Disable();
        interact.performed -= Interact;
    }

    public void Setup(Vector2Int cell)
    {
        currentCell = cell;
        // The grid's z axis carries the cell's y component.
        var _globalPos = LevelManager.Instance.grid.GetCellCenterWorld(new Vector3Int(currentCell.x, 0, currentCell.y));
        _globalPos.y = 0f;
        // Steps back one unit against the facing: for example, a cell center of (3, 0.5, 4) facing
        // +z gives a position of (3, 0, 3).
        var _direction = transform.forward * -1f;
        _globalPos += _direction;
        transform.position = _globalPos;
    }

    void Move(InputAction.CallbackContext context)
    {
        if (isMoving) return;
        var _val = context.ReadValue<Vector2>();
        // Input becomes a world direction relative to the facing, and its x and z are then rounded
        // to a grid step; when facing +x, forward (0, 1) gives (1, 0) and right (1, 0) gives (0,
        // -1).
        var _localDir = transform.right * _val.x + transform.forward * _val.y;
        var _dir = new Vector2Int(Mathf.RoundToInt(_localDir.x), Mathf.RoundToInt(_localDir.z));

        if (levelManager.IsCellWalkable(currentCell, _dir))
        {
            // currentCell changes before the tween starts, so later checks and Interact already
            // use the target cell.
            currentCell = currentCell + _dir;
            Debug.Log($"new currentCell {currentCell.x} {currentCell.y}");
            MovePlayer();
        }
    }

    void Look(InputAction.CallbackContext context)
    {
        if (isRotating) return;
        // A value of 1 or -1 turns 90 degrees one way or the other; 0 is ignored.
        var _dir = context.ReadValue<float>();
        if (_dir != 0)
        {
            RotatePlayer(_dir);
        }
    }

    void RotatePlayer(float direction)
    {
        isRotating = true;
        // isMoving is also set so that no step starts mid-turn, while transform.forward is still
        // changing.
        isMoving = true;
        var _anglesDeg = direction * 90f;
        var _newRot = transform.eulerAngles + new Vector3(0f, _anglesDeg, 0f);
        var _globalPos = LevelManager.Instance.grid.GetCellCenterWorld(new Vector3Int(currentCell.x, 0, currentCell.y));
        _globalPos.y = 0f;
        // Uses the right vector from before the turn, which for either sign points along the new
        // facing, so this puts the body one unit behind the center after the turn.
        var _direction = transform.right * -direction;
        _globalPos += _direction;

        // Rotation and move run together; both flags clear only when the whole sequence finishes.
        DOTween.Sequence()
            .Append(transform.DORotate(_newRot, smoothDuration).SetEase(Ease.OutQuad))
            .Join(transform.DOMove(_globalPos, smoothDuration).SetEase(Ease.OutQuad))
            .OnComplete(() =>
        {
            isRotating = false;
            isMoving = false;
        });
    }

    void MovePlayer()
    {
        isMoving = true;
        var _globalPos = LevelManager.Instance.grid.GetCellCenterWorld(new Vector3Int(currentCell.x, 0, currentCell.y));
        _globalPos.y = 0f;
        // transform.forward is settled here because steps are blocked during turns.
        var _direction = transform.forward * -1f;
        _globalPos += _direction;

        transform.DOMove(_globalPos, smoothDuration).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            isMoving = false;
        });
    }

    void Interact(InputAction.CallbackContext context)
    {
        Debug.Log($"ATTACK {data.ComputedAttack}");
        // Attacks only when the cell data lists an enemy; the Enemy itself comes from enemiesDict
        // under the same cell key.
        if (currentCellData.Enemies.Count > 0)
        {
            Attack(LevelManager.Instance.enemiesDict[currentCell]);
        }
    }

    void Attack(Enemy enemy)
    {
        attackVfx.Play();
        enemy.TakeDamage(data.ComputedAttack);
    }
}
