// Stand-in for the game (ScriptHookVDotNet v3): one player whose ped wears props and components
// that the natives in Native.cs set and read back. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GTA
{
    public static class Game
    {
        internal static readonly HashSet<Keys> HeldKeys = new HashSet<Keys>();

        public static Player Player { get; } = new Player();

        public static bool IsNightVisionActive { get; internal set; }

        public static bool IsThermalVisionActive { get; internal set; }

        public static bool IsKeyPressed(Keys key)
        {
            return HeldKeys.Contains(key);
        }
    }

    public sealed class Player
    {
        public Ped Character { get; } = new Ped(1);

        /// <summary>
        /// Always returns true and keeps the same ped and handle, only recording the model. In
        /// ScriptHookVDotNet the call loads the model, can return false, and gives the player a new
        /// ped.
        /// </summary>
        public bool ChangeModel(Model model)
        {
            Character.Model = model;
            return true;
        }
    }

    public sealed class Ped
    {
        // slot -> (drawable or prop index, texture); a prop slot that was never set holds no prop
        internal readonly Dictionary<int, (int, int)> Props = new Dictionary<int, (int, int)>();
        internal readonly Dictionary<int, (int, int)> Components = new Dictionary<int, (int, int)>();

        internal Ped(int handle)
        {
            Handle = handle;
            Task = new TaskInvoker();
        }

        public int Handle { get; }

        public Model Model { get; internal set; }

        public TaskInvoker Task { get; }
    }

    public sealed class TaskInvoker
    {
        /// <summary>
        /// Only prints a line, where the library's method starts the animation on the ped.
        /// </summary>
        public void PlayAnimation(string animDict, string animName, float speed, int duration, AnimationFlags flags)
        {
            Console.WriteLine("Animation: " + animDict + " / " + animName + " (" + duration + " ms, " + flags + ")");
        }
    }

    public enum AnimationFlags
    {
        UpperBodyOnly = 16,
    }

    public enum PedPropType
    {
        Hats = 0,
        Glasses = 1,
    }

    public enum PedHash
    {
        Michael = 1,
        Franklin,
        Trevor,
        FreemodeMale01,
        FreemodeFemale01,
    }

    public struct Model
    {
        public Model(int hash)
        {
            Hash = hash;
        }

        public int Hash { get; }

        public static implicit operator Model(PedHash hash)
        {
            return new Model((int)hash);
        }

        public static bool operator ==(Model left, Model right)
        {
            return left.Hash == right.Hash;
        }

        public static bool operator !=(Model left, Model right)
        {
            return left.Hash != right.Hash;
        }

        public override bool Equals(object obj)
        {
            return obj is Model other && Hash == other.Hash;
        }

        public override int GetHashCode()
        {
            return Hash;
        }
    }
}
