// Stand-in for Unity's UI and TextMeshPro.
namespace UnityEngine.Events
{
    public class UnityEvent<T>
    {
        event System.Action<T> calls;
        public void AddListener(System.Action<T> call) => calls += call;
        public void Invoke(T arg) => calls?.Invoke(arg);
    }
}

namespace UnityEngine.UI
{
    public class Selectable<T> : MonoBehaviour
    {
        protected T current;
        public Events.UnityEvent<T> onValueChanged = new();
        protected void Set(T value) { if (!Equals(value, current)) onValueChanged.Invoke(current = value); }
    }

    public class Slider : Selectable<float>
    {
        public float value { get => current; set => Set(Mathf.Clamp(value, 0, 1)); }
        public void SetValueWithoutNotify(float input) => current = Mathf.Clamp(input, 0, 1);
    }

    public class Toggle : Selectable<bool> { public bool isOn { get => current; set => Set(value); } }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour { public string text = ""; }
    /// <summary>
    /// text starts null in this stub, whereas TextMeshPro's input field starts with an empty
    /// string.
    /// </summary>
    public class TMP_InputField : UnityEngine.UI.Selectable<string> { public string text { get => current; set => Set(value); } }
}
