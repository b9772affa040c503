// Stand-in for the game's natives (ScriptHookVDotNet v3): the ones that the script calls, working
// on the stand-in player's ped and vision mode in Game.cs.
using System;

namespace GTA.Native
{
    public enum Hash
    {
        SET_PED_PROP_INDEX,
        GET_PED_PROP_INDEX,
        GET_PED_PROP_TEXTURE_INDEX,
        CLEAR_PED_PROP,
        SET_PED_COMPONENT_VARIATION,
        GET_PED_DRAWABLE_VARIATION,
        GET_PED_TEXTURE_VARIATION,
        SET_NIGHTVISION,
        SET_SEETHROUGH,
    }

    /// <summary>
    /// Converts only from int, bool and Ped, unlike the library's InputArgument, which takes many
    /// more types.
    /// </summary>
    public sealed class InputArgument
    {
        internal readonly object Value;

        private InputArgument(object value)
        {
            Value = value;
        }

        public static implicit operator InputArgument(int value)
        {
            return new InputArgument(value);
        }

        public static implicit operator InputArgument(bool value)
        {
            return new InputArgument(value);
        }

        public static implicit operator InputArgument(Ped value)
        {
            return new InputArgument(value.Handle);
        }
    }

    public static class Function
    {
        public static void Call(Hash hash, params InputArgument[] arguments)
        {
            Invoke(hash, arguments);
        }

        public static T Call<T>(Hash hash, params InputArgument[] arguments)
        {
            return (T)Convert.ChangeType(Invoke(hash, arguments), typeof(T));
        }

        /// <summary>
        /// Handles only the natives in Hash, and only on the player's ped; another handle throws
        /// ArgumentException and another native NotSupportedException. The real Function.Call runs
        /// whatever native the hash names.
        /// </summary>
        private static object Invoke(Hash hash, InputArgument[] arguments)
        {
            switch (hash)
            {
                case Hash.SET_NIGHTVISION:
                    Game.IsNightVisionActive = (bool)arguments[0].Value;
                    return null;
                case Hash.SET_SEETHROUGH:
                    Game.IsThermalVisionActive = (bool)arguments[0].Value;
                    return null;
            }

            Ped ped = Game.Player.Character;
            if ((int)arguments[0].Value != ped.Handle)
                throw new ArgumentException("No ped has the handle " + arguments[0].Value);
            int slot = (int)arguments[1].Value;

            switch (hash)
            {
                case Hash.SET_PED_PROP_INDEX:
                    ped.Props[slot] = ((int)arguments[2].Value, (int)arguments[3].Value);
                    return null;
                case Hash.CLEAR_PED_PROP:
                    ped.Props.Remove(slot);
                    return null;
                case Hash.GET_PED_PROP_INDEX:
                    return ped.Props.TryGetValue(slot, out var prop) ? prop.Item1 : -1;
                case Hash.GET_PED_PROP_TEXTURE_INDEX:
                    return ped.Props.TryGetValue(slot, out prop) ? prop.Item2 : -1;
                case Hash.SET_PED_COMPONENT_VARIATION:
                    ped.Components[slot] = ((int)arguments[2].Value, (int)arguments[3].Value);
                    return null;
                case Hash.GET_PED_DRAWABLE_VARIATION:
                    return ped.Components.TryGetValue(slot, out var component) ? component.Item1 : 0;
                case Hash.GET_PED_TEXTURE_VARIATION:
                    return ped.Components.TryGetValue(slot, out component) ? component.Item2 : 0;
            }
            throw new NotSupportedException(hash.ToString());
        }
    }
}
