/*
 * Holds five named actions in one group, Normal, and switches them on or off together: the outer
 * Enable and Disable forward to Normal, which loops over All.
 */
using UnityEngine.InputSystem;

public class InputActions
{
    public NormalActions Normal = new NormalActions();

    public void Enable()
    {
        Normal.Enable();
    }

    public void Disable()
    {
        Normal.Disable();
    }

    public class NormalActions
    {
        public InputAction Walk = new InputAction("Walk");
        public InputAction Jump = new InputAction("Jump");
        public InputAction Click = new InputAction("Click");
        public InputAction RotateObject = new InputAction("RotateObject");
        public InputAction LeaveLobby = new InputAction("LeaveLobby");

        /// <summary>
        /// Built anew on each use, so it always lists the current field values.
        /// </summary>
        InputAction[] All => new[] { Walk, Jump, Click, RotateObject, LeaveLobby };

        public void Enable()
        {
            foreach (InputAction action in All) action.Enable();
        }

        public void Disable()
        {
            foreach (InputAction action in All) action.Disable();
        }
    }
}
