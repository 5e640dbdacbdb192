// Stand-in for the Unity engine's UI components and UnityEvents (no drawing, no input): they keep their state.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events {
    /// <summary>
    /// UnityEvents here keep only runtime listeners, combined into one private delegate that Invoke
    /// calls in the order they were added; Unity's persistent, inspector-set listeners are never
    /// invoked by this stub.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase {
        private protected Delegate _calls;
    }

    [Serializable]
    public class UnityEvent : UnityEventBase {
        public void AddListener(UnityAction call) { _calls = Delegate.Combine(_calls, call); }
        public void Invoke() { (_calls as UnityAction)?.Invoke(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase {
        public void AddListener(UnityAction<T0> call) { _calls = Delegate.Combine(_calls, call); }
        public void Invoke(T0 arg0) { (_calls as UnityAction<T0>)?.Invoke(arg0); }
    }
}

namespace UnityEngine.EventSystems {
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI {
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour {
        public Color color = Color.white;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic {
        [SerializeField]
        string _text = "";

        public string text { get => _text; set => _text = value ?? ""; }
    }

    public class Image : MaskableGraphic {
        public Sprite sprite;
    }

    public class RawImage : MaskableGraphic {
        public Rect uvRect = new Rect(0, 0, 1, 1);
    }

    public class Selectable : UIBehaviour {
        public bool interactable = true;
    }

    [RequireComponent(typeof(RectTransform))]
    public class Button : Selectable {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }
    }
}
