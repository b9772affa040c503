/*
 * Checks the script's start-up. An old data entry is rewritten with a Type and its other fields
 * kept. A missing INI is written with per-item defaults, and an old [Settings] section is
 * replaced. The toggle and menu keys then follow the INI, where a set modifier must be held.
 */
using System.IO;
using GTA;
using Newtonsoft.Json.Linq;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartMigratesDataFileAndLoadsIt()
    {
        var script = Host.Start(
            PedHash.FreemodeMale01,
            Host.Data(new { PedModel = "FreemodeMale01", OnId = 10, OffId = 11, Note = "kept" })
        );

        // After Start the file holds the rewritten entry: it had no Type and now reads "Hat",
        // while the unknown Note field and its ids survive.
        JToken entry = JArray.Parse(File.ReadAllText(Host.DataPath))[0];
        Assert.Equal("Hat", (string)entry["Type"]);
        Assert.Equal("kept", (string)entry["Note"]);
        Assert.Equal(11, (int)entry["OffId"]);

        // Loaded as a listed hat, so it swaps to its other id rather than coming off.
        Host.SetProp(0, 10, 2);
        // Texture 2 is kept while id 10 becomes OffId 11.
        script.Press("N");
        Assert.Equal((11, 2), Host.Prop(0));
    }

    [Fact]
    public void MissingIniIsWrittenWithDefaultsAndOldOneIsMigrated()
    {
        Host.Start(PedHash.FreemodeMale01, "[]");
        string written = File.ReadAllText(Host.IniPath);
        // Carriage returns are dropped so the check holds with either line ending.
        Assert.Contains("[Hats]\nToggleKey=N", written.Replace("\r", ""));
        Assert.Contains("[Mask]\nToggleKey=K", written.Replace("\r", ""));
        Assert.Contains("[Menu]\nToggleKey=F7", written.Replace("\r", ""));

        // The old single ToggleKey=H becomes the hat key, as the H press below shows, and the menu
        // keeps F7.
        var script = Host.Start(PedHash.FreemodeMale01, "[]", "[Settings]\nToggleKey=H\nModifierKey=None");
        string migrated = File.ReadAllText(Host.IniPath);
        Assert.DoesNotContain("[Settings]", migrated);
        Assert.Contains("[Hats]", migrated);
        Assert.Contains("[Menu]", migrated);

        Host.SetProp(0, 5, 1);
        script.Press("H");
        Assert.Equal(-1, Host.Prop(0).Item1);
        Assert.Contains("Wearable Control", script.Press("F7"));
    }

    [Fact]
    public void IniKeysDriveTogglesAndSetModifierMustBeHeld()
    {
        var script = Host.Start(
            PedHash.FreemodeMale01,
            "[]",
            "[Hats]\nToggleKey=H\nModifierKey=Shift\n[Mask]\nToggleKey=J\nModifierKey=None\n"
                + "[Menu]\nToggleKey=F8\nModifierKey=Control\n"
        );
        Host.SetProp(0, 5, 1);
        Host.SetComponent(1, 7, 0);

        // With ModifierKey=Shift neither the default N nor a bare H touches the hat; only Shift+H
        // takes it off, while the mask's J needs no modifier.
        script.Press("N");
        script.Press("H");
        Assert.Equal((5, 1), Host.Prop(0));
        script.Press("Shift+H");
        Assert.Equal(-1, Host.Prop(0).Item1);

        script.Press("J");
        Assert.Equal((0, 0), Host.Component(1));

        // The menu key needs Control here, so a bare F8 draws nothing.
        Assert.DoesNotContain("Wearable Control", script.Press("F8"));
        Assert.Contains("Wearable Control", script.Press("Control+F8"));
    }

    [Fact]
    public void F7OpensMenuAndEnterRunsItsToggleOnce()
    {
        var script = Host.Start(PedHash.FreemodeMale01, "[]");
        Host.SetProp(1, 3, 2);

        // The cursor starts on the first item, Hat, and one Down moves it to Glasses.
        Assert.Contains(" > Hat", script.Press("F7"));
        Assert.Contains(" > Glasses", script.Press("Down"));
        script.Press("Enter");
        // A second run of the toggle would have put them back on.
        Assert.Equal(-1, Host.Prop(1).Item1);
        // Escape hides the menu, so that frame draws nothing.
        Assert.DoesNotContain("Wearable Control", script.Press("Escape"));
    }
}
