// Stand-in for Unity's Input System (UnityEngine.InputSystem): PlayerInput, its action asset and actions.
// Beyond Unity's own names it adds InputAction.Perform, for a host to act as a device.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public class PlayerInput : MonoBehaviour
    {
        [SerializeField] InputActionAsset m_Actions;

        public InputActionAsset actions => m_Actions;
    }

    public class InputActionAsset : ScriptableObject
    {
        public List<InputActionMap> actionMaps = new();

        /// <summary>Takes "Map/Action"; throws on a name the asset lacks.</summary>
        public InputAction this[string actionNameOrId]
        {
            get
            {
                string[] parts = actionNameOrId.Split('/');
                return actionMaps.FirstOrDefault(m => m.name == parts[0])?.actions.FirstOrDefault(a => a.name == parts[1])
                    ?? throw new KeyNotFoundException("No action " + actionNameOrId);
            }
        }
    }

    public class InputActionMap
    {
        public string name;
        public List<InputAction> actions = new();
    }

    public class InputAction
    {
        public string name;
        bool enabled;

        public event Action<CallbackContext> performed;

        public void Enable() => enabled = true;
        public void Disable() => enabled = false;

        /// <summary>Raises performed with the value, if the action is enabled.</summary>
        public void Perform(object value)
        {
            if (enabled) performed?.Invoke(new CallbackContext(value));
        }

        public readonly struct CallbackContext
        {
            readonly object value;
            internal CallbackContext(object value) => this.value = value;
            public TValue ReadValue<TValue>() where TValue : struct => (TValue)value;
        }
    }
}
