/*
 * Wires a UI Toolkit HUD: Awake looks up the named buttons, where the inventory button toggles an
 * open class and the others only log a key. Start subscribes to the player's inventory add and
 * remove events and to EquipedWeapon, and any change clears and rebuilds the whole item list.
 * Clicking a weapon item with the primary button toggles it as the equipped weapon, and that
 * change in turn triggers the rebuild.
 */
using System;
using R3;
using UnityEngine;
using UnityEngine.UIElements;

public class PlayerUIController : MonoBehaviour
{
    /// <summary>
    /// Template instantiated once per inventory item in DrawInventory.
    /// </summary>
    public VisualTreeAsset InventoryItem;

    private Button gambleButton;
    private Button depButton;
    private Button mapButton;
    private Button inventoryButton;
    private Button menuButton;
    private Button forwardButton;
    private Button turnLeftButton;
    private Button turnRightButton;
    private Button leftButton;
    private Button backButton;
    private Button rightButton;

    private VisualElement root;
    private VisualElement inventory;
    private VisualElement inventoryItemsContainer;

    private void Awake()
    {
        var _uiDocument = GetComponent<UIDocument>();
        // Without a UIDocument nothing is bound and every element stays null.
        if (_uiDocument != null)
        {
            root = _uiDocument.rootVisualElement;
            gambleButton = root.Q<Button>("BTN_GAMBLE");
            depButton = root.Q<Button>("BTN_DEP");
            mapButton = root.Q<Button>("BTN_MAP");
            inventoryButton = root.Q<Button>("BTN_INVENTORY");
            menuButton = root.Q<Button>("BTN_MENU");
            forwardButton = root.Q<Button>("BTN_FORWARD");
            turnLeftButton = root.Q<Button>("BTN_TURN_LEFT");
            turnRightButton = root.Q<Button>("BTN_TURN_RIGHT");
            leftButton = root.Q<Button>("BTN_LEFT");
            backButton = root.Q<Button>("BTN_BACK");
            rightButton = root.Q<Button>("BTN_RIGHT");

            inventory = root.Q<VisualElement>("INVENTORY");
            inventoryItemsContainer = inventory.Q<VisualElement>(className: "inventory__root");

            // Each button is bound only if it is found, so a layout that lacks one still loads;
            // each lambda fixes the key string passed to the shared handler.
            if (gambleButton != null) gambleButton.clicked += () => OnButtonClicked("gamble");
            if (depButton != null) depButton.clicked += () => OnButtonClicked("dep");
            if (mapButton != null) mapButton.clicked += () => OnButtonClicked("map");
            if (inventoryButton != null) inventoryButton.clicked += () => OnInventoryClick();
            if (menuButton != null) menuButton.clicked += () => OnButtonClicked("menu");

            if (forwardButton != null) forwardButton.clicked += () => onMovementButton("forward");
            if (turnLeftButton != null) turnLeftButton.clicked += () => onMovementButton("turn-left");
            if (turnRightButton != null) turnRightButton.clicked += () => onMovementButton("turn-right");
            if (leftButton != null) leftButton.clicked += () => onMovementButton("left");
            if (backButton != null) backButton.clicked += () => onMovementButton("back");
            if (rightButton != null) rightButton.clicked += () => onMovementButton("right");
        }
    }

    
    void Start()
    {
        // Add and remove both lead to the same full redraw; the event arguments are not used.
        LevelManager.Instance.Player.data.Inventory.Items.ItemAdded += (s, e) =>
        {
            OnInventoryItemUpdated();
        };
        LevelManager.Instance.Player.data.Inventory.Items.ItemRemoved += (s, e) =>
        {
            OnInventoryItemUpdated();
        };

        // Skip(1) drops the current value that an R3 ReactiveProperty emits on subscribe, because
        // DrawInventory below already draws the initial state.
        LevelManager.Instance.Player.data.EquipedWeapon.Skip(1).Subscribe(_ =>
        {
            OnInventoryItemUpdated();
        });
        DrawInventory();
    }

    private void OnButtonClicked(string key)
    {
        Debug.Log("Game button clicked!: " + key);
    }

    private void onMovementButton(string way)
    {
        Debug.Log("Movement button clicked: " + way);
    }

    private void OnInventoryClick()
    {
        inventory.ToggleInClassList("inventory--open");
    }

    /// <summary>
    /// Clearing first matters: DrawInventory only appends, so a redraw without it would show every
    /// item twice.
    /// </summary>
    private void OnInventoryItemUpdated()
    {
        inventoryItemsContainer.Clear();
        DrawInventory();
    }
    
    private void DrawInventory()
    {
        foreach (var item in LevelManager.Instance.Player.data.Inventory.Items)
        {
            var _inventoryItemElement = InventoryItem.Instantiate();
            // Setting dataSource lets the template's bindings read from this item.
            _inventoryItemElement.dataSource = item;
            _inventoryItemElement.AddToClassList("inventory__item");
            if (item is Weapon _weapon)
            {
                _inventoryItemElement.AddToClassList("inventory__item--weapon");
                // Compares by reference with the equipped weapon, so only weapons can get the
                // equipped class.
                if (LevelManager.Instance.Player.data.EquipedWeapon.Value == item)
                {
                    _inventoryItemElement.AddToClassList("inventory__item--equiped");
                }
            }
            if (item.IsConsumable)
            {
                _inventoryItemElement.AddToClassList("inventory__item--consumable");
            }
            if (item.AddedToSlots)
            {
                _inventoryItemElement.AddToClassList("inventory__item--slotable");
            }
            // Each element captures its own item, so a click reaches the right entry even after
            // later redraws.
            _inventoryItemElement.RegisterCallback<PointerDownEvent>((PointerDownEvent e) => HandleInventoryItemClick(e, item));
            inventoryItemsContainer.Add(_inventoryItemElement);
        }
    }

    public void HandleInventoryItemClick(PointerDownEvent e, Item item)
    {
        // Button 0 is the primary pointer button; other buttons do nothing.
        if (e.button == 0)
        {
            if (item is Weapon _weapon)
            {
                var _isEquiped = LevelManager.Instance.Player.data.EquipedWeapon.Value == _weapon;
                // Clicking the equipped weapon unequips it, and any other weapon replaces it; the
                // new value reaches the Start subscription, which rebuilds the list and discards
                // the clicked element.
                LevelManager.Instance.Player.data.EquipedWeapon.Value = _isEquiped ? null : _weapon;
            }
        }
    }
}
