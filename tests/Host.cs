using System;
using System.IO;
using System.Windows.Forms;
using GTA;
using GTA.Native;
using Newtonsoft.Json;
using Xunit;

// The script reads and writes its files beside the assembly and the stand-in game has one player,
// so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Does the host's part in the tests, as the example does: writes the data and settings beside the
/// assembly, dresses the player, creates the script and raises its keys.
/// </summary>
static class Host
{
    public static string DataPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WearableControlData.json");
    public static string IniPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WearableControl.ini");

    static Ped Player => Game.Player.Character;

    /// <summary>
    /// Starts the script for a player of the given model wearing nothing; a null ini leaves no
    /// settings file.
    /// </summary>
    public static WearableControl Start(PedHash model, string data, string ini = null)
    {
        File.WriteAllText(DataPath, data);
        File.Delete(IniPath);
        if (ini != null)
            File.WriteAllText(IniPath, ini);

        Game.Player.ChangeModel(model);
        Function.Call(Hash.CLEAR_PED_PROP, Player, 0);
        Function.Call(Hash.CLEAR_PED_PROP, Player, 1);
        foreach (int slot in new[] { 1, 8, 11 })
            SetComponent(slot, 0, 0);
        Function.Call(Hash.SET_NIGHTVISION, false);
        Function.Call(Hash.SET_SEETHROUGH, false);
        return new WearableControl();
    }

    public static string Data(params object[] entries) => JsonConvert.SerializeObject(entries);

    /// <summary>
    /// Raises a key such as "N" or "Shift+N" and one frame, and gives what they printed.
    /// </summary>
    public static string Press(this WearableControl script, string keys)
    {
        Keys keyData = Keys.None;
        foreach (string name in keys.Split('+'))
            keyData |= (Keys)Enum.Parse(typeof(Keys), name);

        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            script.RaiseKeyDown(new KeyEventArgs(keyData));
            script.RaiseTick();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>
    /// Opens the menu, moves down to the item, selects it and closes the menu again; gives what
    /// was printed.
    /// </summary>
    public static string Select(this WearableControl script, string item)
    {
        string output = script.Press("F7");
        while (!output.Substring(output.LastIndexOf("+-")).Contains(" > " + item + Environment.NewLine))
            output += script.Press("Down");
        output += script.Press("Enter");
        return output + script.Press("Escape");
    }

    public static void SetProp(int slot, int id, int texture) =>
        Function.Call(Hash.SET_PED_PROP_INDEX, Player, slot, id, texture, true);

    public static (int, int) Prop(int slot) =>
        (
            Function.Call<int>(Hash.GET_PED_PROP_INDEX, Player, slot),
            Function.Call<int>(Hash.GET_PED_PROP_TEXTURE_INDEX, Player, slot)
        );

    public static void SetComponent(int slot, int id, int texture) =>
        Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Player, slot, id, texture, 0);

    public static (int, int) Component(int slot) =>
        (
            Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Player, slot),
            Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, Player, slot)
        );
}
