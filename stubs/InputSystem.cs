// Stand-in for Unity's Input System; Feed, its own entry, gives a control a value for the example.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem;

public enum InputActionType { Button, PassThrough }

public class InputAction
{
    static readonly List<InputAction> enabled = new();
    InputActionType type;
    string path;
    public event Action<CallbackContext> started, performed, canceled;
    public InputAction(string name, InputActionType type, string binding) => (this.type, path) = (type, binding);
    public void Enable() => enabled.Add(this);
    public void Disable() => enabled.Remove(this);

    // A Button starts and performs on a press (above 0) and cancels on release.
    public static void Feed(string path, object value)
    {
        var context = new CallbackContext { value = value };
        foreach (var a in enabled.Where(a => a.path == path).ToList())
        {
            if (a.type != InputActionType.Button) a.performed?.Invoke(context);
            else if ((float)value > 0) { a.started?.Invoke(context); a.performed?.Invoke(context); }
            else a.canceled?.Invoke(context);
        }
    }

    public struct CallbackContext
    {
        internal object value;
        public T ReadValue<T>() => (T)value;
    }
}
