// Stand-in for Unity's UI module (UnityEngine.UI): the text, button and image members that src/ and
// example/ call. Nothing is drawn; the host clicks a button with onClick.Invoke().
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {

public class Text : Component {
    public string text = "";
}

public class Image : Component {
    public Color color = new Color(1f, 1f, 1f, 1f);
}

public class Button : Component {
    public ButtonClickedEvent onClick = new ButtonClickedEvent();

    public class ButtonClickedEvent {
        List<Action> listeners = new List<Action>();
        public void AddListener(Action call) { listeners.Add(call); }
        public void Invoke() { foreach (Action call in listeners.ToArray()) call(); }
    }
}
}
