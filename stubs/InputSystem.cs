// Stand-in for Unity's Input System; Press and Release let a host act as keyboard and mouse.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem;

public class InputAction
{
    static List<InputAction> all = new List<InputAction>();
    string name;
    bool enabled;
    public event Action<CallbackContext> started, performed, canceled;

    public InputAction(string name)
    {
        this.name = name;
        all.Add(this);
    }

    public void Enable() => enabled = true;
    public void Disable() => enabled = false;

    public static void Press(string name, object value = null)
    {
        foreach (InputAction a in Enabled(name))
        {
            var context = new CallbackContext { value = value };
            // These events fire inside Press, not during an Input System update as in Unity.
            a.started?.Invoke(context);
            a.performed?.Invoke(context);
        }
    }

    public static void Release(string name)
    {
        foreach (InputAction a in Enabled(name)) a.canceled?.Invoke(default);
    }

    static InputAction[] Enabled(string name) => all.Where(a => a.enabled && a.name == name).ToArray();

    public struct CallbackContext
    {
        internal object value;
        public T ReadValue<T>() => (T)value;
    }
}

public class Mouse
{
    public static Mouse current = new Mouse();
    /// <summary>
    /// Keeps its value until set; Unity's resets every frame.
    /// </summary>
    public Vector2Control delta = new Vector2Control();
}

public class Vector2Control { public AxisControl x = new AxisControl(), y = new AxisControl(); }

public class AxisControl
{
    public float value;
    public float ReadValue() => value;
}
