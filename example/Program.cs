// Does the script host's part for WearableControl on the stand-in game: sets the player's model
// and outfit from the command line, creates the script, then raises each key read from standard
// input as KeyDown followed by one Tick and prints the outfit after it.
//
//   mono Example.exe MODEL [hat=ID:TEXTURE] [glasses=..] [mask=..] [outer=..] [under=..]
//   keys, one a line: N, F7, Down, Enter, Shift+N, ...
using System;
using System.Windows.Forms;
using GTA;
using GTA.Native;

/// <summary>
/// The host's part for WearableControl is done once at start-up; after that each key line from
/// standard input drives the script.
/// </summary>
static class Program
{
    static int Main(string[] args)
    {
        // Enum.TryParse matches PedHash names with case counted and also takes a plain number, so
        // "Trevor" and "3" both work. A missing or unknown model prints the usage and the names,
        // then exits with 2.
        if (args.Length == 0 || !Enum.TryParse(args[0], out PedHash model))
        {
            Console.Error.WriteLine(
                "usage: Example.exe MODEL [hat=ID:TEXTURE] [glasses=ID:TEXTURE] [mask=ID:TEXTURE] [outer=ID:TEXTURE] [under=ID:TEXTURE]"
            );
            Console.Error.WriteLine("MODEL: " + string.Join(", ", Enum.GetNames(typeof(PedHash))));
            return 2;
        }

        // ChangeModel here only records the model on the same Ped, so this reference, taken
        // beforehand, still names the ped that the loop dresses and PrintOutfit reads.
        Ped ped = Game.Player.Character;
        Game.Player.ChangeModel(model);
        foreach (string arg in args)
        {
            // Splitting on '=' and ':' turns "hat=5:1" into three parts. The model argument, or
            // "hat=5", gives fewer parts and is skipped; a non-number makes int.Parse throw; an
            // unknown name falls through the switch.
            string[] parts = arg.Split('=', ':');
            if (parts.Length != 3)
                continue;
            int id = int.Parse(parts[1]);
            int texture = int.Parse(parts[2]);
            switch (parts[0])
            {
                // Hat and glasses are prop slots 0 and 1, while mask, outer and under are
                // component slots 1, 11 and 8, the same slots PrintOutfit reads back.
                case "hat":
                    Function.Call(Hash.SET_PED_PROP_INDEX, ped, 0, id, texture, true);
                    break;
                case "glasses":
                    Function.Call(Hash.SET_PED_PROP_INDEX, ped, 1, id, texture, true);
                    break;
                case "mask":
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 1, id, texture, 0);
                    break;
                case "outer":
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 11, id, texture, 0);
                    break;
                case "under":
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 8, id, texture, 0);
                    break;
            }
        }

        var script = new WearableControl();
        PrintOutfit(ped);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
                continue;
            Keys keyData = Keys.None;
            // Names are parsed ignoring case and ORed, so "shift+n" gives Keys.Shift | Keys.N. The
            // script holds only the KeyCode part (N) as pressed, and Shift stays in the event's
            // modifiers.
            foreach (string name in line.Split('+'))
                keyData |= (Keys)Enum.Parse(typeof(Keys), name.Trim(), true);

            Console.WriteLine("> " + line.Trim());
            // The key counts as held for this one Tick only, and anything printed during it comes
            // before the outfit line.
            script.RaiseKeyDown(new KeyEventArgs(keyData));
            script.RaiseTick();
            PrintOutfit(ped);
        }
        return 0;
    }

    static void PrintOutfit(Ped ped)
    {
        // A prop slot holding nothing reads -1 and a component never set reads 0; night vision is
        // shown ahead of thermal when both flags are on.
        Console.WriteLine(
            "hat {0}:{1}  glasses {2}:{3}  mask {4}:{5}  outer {6}:{7}  under {8}:{9}  vision {10}",
            Function.Call<int>(Hash.GET_PED_PROP_INDEX, ped, 0),
            Function.Call<int>(Hash.GET_PED_PROP_TEXTURE_INDEX, ped, 0),
            Function.Call<int>(Hash.GET_PED_PROP_INDEX, ped, 1),
            Function.Call<int>(Hash.GET_PED_PROP_TEXTURE_INDEX, ped, 1),
            Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, ped, 1),
            Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, ped, 1),
            Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, ped, 11),
            Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, ped, 11),
            Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, ped, 8),
            Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, ped, 8),
            Game.IsNightVisionActive ? "night" : Game.IsThermalVisionActive ? "thermal" : "none"
        );
    }
}
