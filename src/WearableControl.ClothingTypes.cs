using System;
using System.Windows.Forms;
using GTA;
using GTA.Math;
using GTA.Native;
using GTA.UI;
// required by newtonsoft
using Newtonsoft.Json;
using Keys = System.Windows.Forms.Keys;

public partial class WearableControl
{
    /// <summary>
    /// These names are matched against the JSON "Type" strings by Enum.TryParse, so renaming a
    /// member stops matching existing data.
    /// </summary>
    public enum ClothingType
    {
        Hat,
        Glasses,
        Mask,
        Outer,
        UnderTop,
    }

    // These are enumerated ints within this plugin that represent each spec visual
    public enum VisionEffect
    {
        /// <summary>
        /// Order matters: None must stay 0, so that a default Clothing has no effect.
        /// </summary>
        None,
        NightVision,
        ThermalVision,
    }

    // newtonsoft handles enums poorly via json files so we must convert first
    private class TempClothing
    {
        public string PedModel { get; set; }
        public int OnId { get; set; }
        public int OffId { get; set; }
        public string Effect { get; set; }
        public string AnimationOn { get; set; }
        public string AnimationOff { get; set; }
        public string Type { get; set; }
        public bool HideUnderTop { get; set; }
    }

    /// <summary>
    /// Being a struct, a default Clothing from FirstOrDefault has OnId and OffId 0 rather than
    /// being null. The callers' checks of its ids, type and model are what tell a real match apart.
    /// </summary>
    private struct Clothing
    {
        public PedHash PedModel;
        public int OnId;
        public int OffId;
        public VisionEffect Effect;
        public string AnimationOn;
        public string AnimationOff;
        public ClothingType Type;
        public bool HideUnderTop;
    }
}
