// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, MonoBehaviour,
// ScriptableObject, Transform), its attributes, Debug and Application. Beyond Unity's own names it adds
// Frames, the frame driver that a host calls to run the game.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var woken = new List<MonoBehaviour>();
            // Only a GameObject can be cloned here: a component passed in becomes null and then
            // throws. Unity instead clones the component's whole GameObject and returns the copied
            // component.
            var copy = Clone(original as GameObject, original.name + "(Clone)", parent, woken);
            woken.ForEach(b => b.Wake());
            return copy as T;
        }

        /// <summary>New component objects first (their field initializers run), then the serialized fields copied.</summary>
        static GameObject Clone(GameObject original, string name, Transform parent, List<MonoBehaviour> woken)
        {
            var copy = new GameObject(name);
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localEulerAngles = original.transform.localEulerAngles;
            copy.transform.localScale = original.transform.localScale;
            foreach (var component in original.components.Where(c => c is not Transform))
            {
                var clone = copy.Attach((Component)Activator.CreateInstance(component.GetType(), true));
                // Field values are copied as they are, so a list is shared with the original, and
                // a reference to an object inside the original still points there. Unity gives the
                // copy its own serialized data and remaps such references to the clone.
                for (var type = component.GetType(); type != null; type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!field.IsInitOnly && (field.IsPublic || field.IsDefined(typeof(SerializeField)) || field.IsDefined(typeof(SerializeReference))))
                            field.SetValue(clone, field.GetValue(component));
                if (clone is MonoBehaviour behaviour) woken.Add(behaviour);
            }
            foreach (var child in original.transform.children) Clone(child.gameObject, child.gameObject.name, copy.transform, woken);
            return copy;
        }

        /// <summary>Takes the object and its children out of the scene at once, calling OnDisable.</summary>
        public static void Destroy(Object obj)
        {
            // A component passed in fails this cast, whereas Unity removes just that component.
            // Unity also waits until the end of the frame and calls OnDestroy, which is never
            // called here.
            var gameObject = (GameObject)obj;
            foreach (var child in gameObject.transform.children.ToList()) Destroy(child.gameObject);
            gameObject.transform.SetParent(null, false);
            SceneManager.objects.Remove(gameObject);
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>()) Call(behaviour, "OnDisable");
        }

        public static T[] FindObjectsOfType<T>() where T : Component =>
            SceneManager.objects.SelectMany(o => o.components.OfType<T>()).ToArray();

        /// <summary>Calls a message such as Awake or Start, if the object's class declares it.</summary>
        internal static void Call(object target, string message) =>
            target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                ?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        /// <summary>A prefab is built outside the scene.</summary>
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = Attach(new Transform());
            if (inScene) SceneManager.objects.Add(this);
        }

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds what [RequireComponent] names first, then calls Awake and OnEnable.</summary>
        public Component AddComponent(Type type)
        {
            foreach (var required in type.GetCustomAttributes<RequireComponent>(true).SelectMany(r => r.types))
                if (!components.Any(required.IsInstanceOfType)) AddComponent(required);
            var component = Attach((Component)Activator.CreateInstance(type, true));
            (component as MonoBehaviour)?.Wake();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        internal void Wake()
        {
            Call(this, "Awake");
            Call(this, "OnEnable");
        }
    }

    public class ScriptableObject : Object { }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new();

        public Vector3 localPosition { get; set; }
        public Vector3 localEulerAngles { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 position = this.position, euler = eulerAngles;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            // Only position and rotation are kept; localScale stays as it was, whereas Unity also
            // adjusts it to keep the world scale.
            if (!worldPositionStays) return;
            this.position = position;
            eulerAngles = euler;
        }

        Matrix4x4 rotation => (parentTransform?.rotation ?? Matrix4x4.identity) * Matrix4x4.Rotate(localEulerAngles);

        public Vector3 eulerAngles
        {
            get => rotation.EulerAngles();
            set => localEulerAngles = parentTransform == null ? value : (parentTransform.rotation.transpose * Matrix4x4.Rotate(value)).EulerAngles();
        }

        public Vector3 forward => rotation.MultiplyVector(new Vector3(0, 0, 1));
        public Vector3 right => rotation.MultiplyVector(new Vector3(1, 0, 0));

        public Matrix4x4 localToWorldMatrix =>
            (parentTransform?.localToWorldMatrix ?? Matrix4x4.identity) * Matrix4x4.TRS(localPosition, localEulerAngles, localScale);

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.localToWorldMatrix.MultiplyPoint3x4(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var local = Matrix4x4.Rotate(localEulerAngles).transpose.MultiplyVector(
                (parentTransform == null ? point : parentTransform.InverseTransformPoint(point)) - localPosition);
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type[] types;
        public RequireComponent(params Type[] types) => this.types = types;
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeReference : Attribute { }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static event Action quitting;
        /// <summary>
        /// This only raises quitting, and the program goes on until its host stops; a built Unity
        /// player shuts down.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    /// <summary>The host's frame driver: each frame starts new behaviours, updates them, then advances the tweens.</summary>
    public static class Frames
    {
        public const float DeltaTime = 1f / 60;

        public static void Run(float seconds)
        {
            for (int frame = 0; frame < Mathf.RoundToInt(seconds / DeltaTime); frame++)
            {
                var behaviours = Object.FindObjectsOfType<MonoBehaviour>();
                foreach (var behaviour in behaviours.Where(b => !b.started))
                {
                    behaviour.started = true;
                    Object.Call(behaviour, "Start");
                }
                foreach (var behaviour in behaviours) Object.Call(behaviour, "Update");
                DOTween.Update(DeltaTime);
            }
        }
    }
}

namespace UnityEngine.UI
{
    // The game names this namespace; nothing in it is used.
    internal class Placeholder { }
}

namespace UnityEngine.Windows
{
    // The game names this namespace; nothing in it is used.
    internal class Placeholder { }
}
