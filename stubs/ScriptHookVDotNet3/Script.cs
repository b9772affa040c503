// Stand-in for the script host (ScriptHookVDotNet v3), which neither a registry serves nor this
// machine can run. It holds only the members that the script, the NativeUI stand-in and the
// example call. The program that creates a script raises its events with RaiseKeyDown and
// RaiseTick, as the host does once a key is pressed and once a frame.
using System;
using System.Windows.Forms;

namespace GTA
{
    public abstract class Script
    {
        public event EventHandler Tick;
        public event KeyEventHandler KeyDown;

        /// <summary>
        /// There is no game loop to hand back to here, so waiting returns at once.
        /// </summary>
        public static void Wait(int ms)
        {
        }

        /// <summary>
        /// Presses a key: it stays held until the end of the next frame.
        /// </summary>
        public void RaiseKeyDown(KeyEventArgs e)
        {
            Game.HeldKeys.Add(e.KeyCode);
            KeyDown?.Invoke(this, e);
        }

        /// <summary>
        /// Runs one frame, then lets go of the keys pressed in it.
        /// </summary>
        public void RaiseTick()
        {
            Tick?.Invoke(this, EventArgs.Empty);
            Game.HeldKeys.Clear();
        }
    }
}
