// Stand-in for the Unity engine's UI (UnityEngine.UI and UnityEngine.Events): the components keep
// their state, and a Button's onClick runs its listeners when the host clicks it.
using System.Collections.Generic;

namespace UnityEngine.Events {
    public delegate void UnityAction();

    public class UnityEvent {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.UI {
    public class Button : Behaviour {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Image : Behaviour {
        public Sprite sprite;
    }

    public class Text : Behaviour {
        public string text;
    }

    public class InputField : Behaviour {
    }

    public class GraphicRaycaster : Behaviour {
    }
}
