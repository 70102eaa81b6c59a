// Plain stand-in for the Unity engine: UI components and events, TextMesh Pro's dropdown, and the namespaces
// that src/ names in `using`, only the members that src/ and the host example call.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) => listeners.Add(call);
        public void Invoke() => listeners.ForEach(l => l());
    }

    public class UnityEvent<T>
    {
        readonly List<Action<T>> listeners = new List<Action<T>>();
        public void AddListener(Action<T> call) => listeners.Add(call);
        public void Invoke(T arg) => listeners.ForEach(l => l(arg));
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public float fillAmount = 1f;
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class Toggle : Component
    {
        public bool isOn;
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace TMPro
{
    public class TMP_Dropdown : Component
    {
        public List<string> options = new List<string>();
        /// <summary>
        /// A plain field here: setting it fires nothing, unlike TMP, which invokes onValueChanged.
        /// </summary>
        public int value;
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        public void ClearOptions() => options.Clear();
        public void AddOptions(List<string> options) => this.options.AddRange(options);
        /// <summary>
        /// Empty in this stub; TMP redraws the caption for the selected option.
        /// </summary>
        public void RefreshShownValue() { }
    }
}

namespace UnityEngine.Rendering
{
    class Placeholder { }
}

namespace Unity.VisualScripting
{
    class Placeholder { }
}
