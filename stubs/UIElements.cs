// Stand-in for Unity's UI Toolkit (UnityEngine.UIElements): documents, visual trees read from UXML as XML
// (element names, name, class, text), queries, class lists, callbacks and button clicks. Beyond Unity's own
// names it adds Button.Click, for a host to press a button. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace UnityEngine.UIElements
{
    public class UIDocument : MonoBehaviour
    {
        VisualElement root;
        public VisualTreeAsset visualTreeAsset { get; set; }
        public VisualElement rootVisualElement => root ??= visualTreeAsset.Instantiate();
    }

    public class VisualTreeAsset : Object
    {
        readonly XElement uxml;
        internal VisualTreeAsset(XElement uxml) => this.uxml = uxml;

        /// <summary>A new tree holding the document's elements.</summary>
        public VisualElement Instantiate() => Build(uxml);

        static VisualElement Build(XElement element)
        {
            var built = (VisualElement)Activator.CreateInstance(
                typeof(VisualElement).Assembly.GetType("UnityEngine.UIElements." + element.Name.LocalName) ?? typeof(VisualElement));
            built.name = (string)element.Attribute("name");
            foreach (string className in ((string)element.Attribute("class") ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries))
                built.AddToClassList(className);
            if (built is TextElement text) text.text = (string)element.Attribute("text");
            foreach (var child in element.Elements()) built.Add(Build(child));
            return built;
        }
    }

    public delegate void EventCallback<in TEventType>(TEventType evt);

    public abstract class EventBase { }

    public class PointerDownEvent : EventBase
    {
        public int button { get; set; }
    }

    public class VisualElement
    {
        readonly List<string> classes = new();
        readonly List<VisualElement> children = new();
        readonly List<(Type type, Action<EventBase> callback)> callbacks = new();

        public string name { get; set; }
        public object dataSource { get; set; }

        public void Add(VisualElement child) => children.Add(child);
        public void Clear() => children.Clear();
        public IEnumerable<VisualElement> Children() => children;

        public void AddToClassList(string className)
        {
            if (!classes.Contains(className)) classes.Add(className);
        }

        public void ToggleInClassList(string className)
        {
            if (!classes.Remove(className)) classes.Add(className);
        }

        public bool ClassListContains(string className) => classes.Contains(className);
        public IEnumerable<string> GetClasses() => classes;

        /// <summary>The first element, this one or a descendant, of type T with the name and class given.</summary>
        public T Q<T>(string name = null, string className = null) where T : VisualElement =>
            this is T match && (name == null || this.name == name) && (className == null || ClassListContains(className))
                ? match
                : children.Select(c => c.Q<T>(name, className)).FirstOrDefault(found => found != null);

        /// <summary>
        /// Registering the same callback twice keeps both entries here, so it runs twice; Unity
        /// keeps only one registration.
        /// </summary>
        public void RegisterCallback<TEventType>(EventCallback<TEventType> callback) where TEventType : EventBase =>
            callbacks.Add((typeof(TEventType), e => callback((TEventType)e)));

        /// <summary>
        /// Only this element's own callbacks run, at once and in registration order; unlike Unity,
        /// which dispatches through the panel with trickle-down and bubble-up, this stub never
        /// reaches parents or children.
        /// </summary>
        public void SendEvent(EventBase e)
        {
            foreach (var (type, callback) in callbacks.ToList())
                if (type.IsInstanceOfType(e)) callback(e);
        }
    }

    public class TextElement : VisualElement
    {
        public string text { get; set; }
    }

    public class Label : TextElement { }

    public class Button : TextElement
    {
        public event Action clicked;
        public void Click() => clicked?.Invoke();
    }
}
