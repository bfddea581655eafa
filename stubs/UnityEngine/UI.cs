// Stand-in for Unity's engine: the UI components that the scenes hold.
using System;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text { get; set; }
    }

    public class Button : Component
    {
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            Action calls;

            public void AddListener(Action call) => calls += call;

            public void Invoke() => calls?.Invoke();
        }
    }
}
