/*
 * Drives each toggle through its key or the menu and checks the ped's outfit, the vision flags and
 * the printed animations. Listed builds one data entry with the fields the data file holds, and
 * the item names are the menu labels that Host.Select moves the cursor to. Cases set main
 * characters against freemode models, listed OnId/OffId swaps against storing and restoring, the
 * hidden under top, and animations without '@'.
 */
using GTA;
using Xunit;

public class ToggleTests
{
    /// <summary>
    /// These must match the menu text exactly, since Select looks for " &gt; " followed by the name
    /// and a newline.
    /// </summary>
    const string HatItem = "Hat", GlassesItem = "Glasses", MaskItem = "Mask", OuterItem = "Outer top";

    /// <summary>
    /// With its default arguments an entry has no vision effect, no animations and HideUnderTop
    /// false.
    /// </summary>
    static object Listed(string model, string type, int onId, int offId, string effect = "None",
        string animationOn = "", string animationOff = "", bool hideUnderTop = false) =>
        new { PedModel = model, OnId = onId, OffId = offId, Effect = effect, AnimationOn = animationOn,
            AnimationOff = animationOff, Type = type, HideUnderTop = hideUnderTop };

    [Fact]
    public void HatIsStoredAndPutBackForMainCharactersAndSwappedWhenListed()
    {
        // Main characters take even a listed hat off, with the entry's animations.
        var script = Host.Start(PedHash.Michael, Host.Data(Listed("Michael", "Hat", 5, 6, "None", "dict@on", "dict@off")));
        Host.SetProp(0, 5, 1);
        // The entry's "dict@off" is printed as "dict / off": the dictionary and the name are the
        // parts on either side of the '@'.
        Assert.Contains("dict / off", script.Press("N"));
        Assert.Equal((-1, -1), Host.Prop(0));
        // Select opens the menu, picks Hat and closes it; the stored texture 1 comes back with id
        // 5.
        Assert.Contains("dict / on", script.Select(HatItem));
        Assert.Equal((5, 1), Host.Prop(0));

        // An unlisted hat with id 0 is no listed swap: it comes off like any other.
        script = Host.Start(PedHash.FreemodeMale01, "[]");
        Host.SetProp(0, 0, 1);
        script.Press("N");
        Assert.Equal((-1, -1), Host.Prop(0));

        script = Host.Start(PedHash.FreemodeMale01,
            Host.Data(Listed("FreemodeMale01", "Hat", 10, 11, "NightVision", "hat@sub@on", "hat@off")));
        Host.SetProp(0, 11, 3);
        // The entry's "hat@sub@on" prints as "hat@sub / on", so the split is at the last '@'. The
        // worn OffId 11 becomes OnId 10, keeping texture 3, and the NightVision effect switches
        // on.
        Assert.Contains("hat@sub / on", script.Press("N"));
        Assert.Equal((10, 3), Host.Prop(0));
        Assert.True(Game.IsNightVisionActive);
        // Back to OffId: the texture stays 3 and the effect goes off.
        Assert.Contains("hat / off", script.Press("N"));
        Assert.Equal((11, 3), Host.Prop(0));
        Assert.False(Game.IsNightVisionActive);
    }

    [Fact]
    public void GlassesSwapWhenListedAndAreStoredOtherwise()
    {
        var script = Host.Start(PedHash.FreemodeMale01,
            Host.Data(Listed("FreemodeMale01", "Glasses", 20, 21, "ThermalVision", "specs@on", "specs@off")));
        // Glasses are toggled through the menu in these tests. The worn OffId 21 becomes OnId 20
        // with texture 2, and thermal vision goes on.
        Host.SetProp(1, 21, 2);
        Assert.Contains("specs / on", script.Select(GlassesItem));
        Assert.Equal((20, 2), Host.Prop(1));
        Assert.True(Game.IsThermalVisionActive);
        script.Select(GlassesItem);
        Assert.Equal((21, 2), Host.Prop(1));
        Assert.False(Game.IsThermalVisionActive);

        // An id that is neither OnId nor OffId is stored and taken off, then put back with its
        // texture 1.
        Host.SetProp(1, 3, 1);
        script.Select(GlassesItem);
        Assert.Equal(-1, Host.Prop(1).Item1);
        script.Select(GlassesItem);
        Assert.Equal((3, 1), Host.Prop(1));
    }

    [Fact]
    public void MaskIsStoredWhenUnlistedAndSwapsItsOwnSlotWhenListed()
    {
        var script = Host.Start(PedHash.FreemodeMale01, Host.Data(Listed("FreemodeMale01", "Mask", 30, 31, "NightVision")));
        Host.SetComponent(1, 7, 2);
        // K takes an unlisted mask off by setting component 1 to (0, 0); Select then puts (7, 2)
        // back.
        script.Press("K");
        Assert.Equal((0, 0), Host.Component(1));
        script.Select(MaskItem);
        Assert.Equal((7, 2), Host.Component(1));

        Host.SetComponent(1, 31, 1);
        Host.SetProp(1, 3, 0);
        // The listed mask goes from OffId 31 to OnId 30, keeping texture 1. The glasses prop in
        // slot 1 is untouched, since prop slot 1 and component slot 1 are separate.
        script.Press("K");
        Assert.Equal((30, 1), Host.Component(1));
        Assert.Equal((3, 0), Host.Prop(1));
        Assert.True(Game.IsNightVisionActive);
    }

    [Fact]
    public void OuterTopSwapsAndHidesThenRestoresUnderTop()
    {
        string data = Host.Data(Listed("FreemodeFemale01", "Outer", 40, 41, hideUnderTop: true));
        var script = Host.Start(PedHash.FreemodeFemale01, data);
        Host.SetComponent(11, 41, 2);
        Host.SetComponent(8, 15, 3);
        // Going to OnId 40 with HideUnderTop sets the under top's id to -1 after storing (15, 3);
        // going back to 41 restores it.
        script.Select(OuterItem);
        Assert.Equal((40, 2), Host.Component(11));
        Assert.Equal(-1, Host.Component(8).Item1);
        script.Select(OuterItem);
        Assert.Equal((41, 2), Host.Component(11));
        Assert.Equal((15, 3), Host.Component(8));

        // Starting from OnId, there is no under top stored to put back.
        script = Host.Start(PedHash.FreemodeFemale01, data);
        Host.SetComponent(11, 40, 2);
        Host.SetComponent(8, 15, 3);
        // The error is shown as a notification, and the worn under top (15, 3) is left as it was.
        Assert.Contains("Error! under/top could not be fetched", script.Select(OuterItem));
        Assert.Equal((15, 3), Host.Component(8));
    }

    [Fact]
    public void MainCharactersKeepMaskAndOuterTop()
    {
        var script = Host.Start(PedHash.Trevor, Host.Data(Listed("Trevor", "Outer", 40, 41)));
        Host.SetComponent(1, 7, 0);
        Host.SetComponent(11, 41, 0);
        // Trevor's mask and listed outer top both stay on after K and the menu pick.
        script.Press("K");
        script.Select(OuterItem);
        Assert.Equal((7, 0), Host.Component(1));
        Assert.Equal((41, 0), Host.Component(11));
    }

    [Fact]
    public void VisionIsNightOrThermalAndNoneTurnsBothOff()
    {
        var script = Host.Start(PedHash.FreemodeMale01, Host.Data(
            Listed("FreemodeMale01", "Hat", 10, 11, "NightVision"),
            Listed("FreemodeMale01", "Glasses", 20, 21, "ThermalVision")));
        Host.SetProp(0, 11, 0);
        Host.SetProp(1, 21, 0);
        // The hat's NightVision goes on first; switching the glasses to OnId then leaves thermal
        // on and night off, so one vision mode holds at a time.
        script.Press("N");
        script.Select(GlassesItem);
        Assert.False(Game.IsNightVisionActive);
        Assert.True(Game.IsThermalVisionActive);
        // The hat going back to OffId turns both modes off, not just night.
        script.Press("N");
        Assert.False(Game.IsNightVisionActive);
        Assert.False(Game.IsThermalVisionActive);
    }

    [Fact]
    public void WornItemOtherThanStoredIsTakenOffAndStoredInItsPlace()
    {
        var script = Host.Start(PedHash.FreemodeMale01, "[]");
        Host.SetProp(0, 5, 1);
        Host.SetProp(1, 3, 1);
        Host.SetComponent(1, 7, 1);
        // The first round stores hat (5, 1), glasses (3, 1) and mask (7, 1) and takes them off.
        script.Press("N");
        script.Select(GlassesItem);
        script.Press("K");

        Host.SetProp(0, 6, 2);
        Host.SetProp(1, 4, 2);
        Host.SetComponent(1, 8, 2);
        // Different items are worn now, so each is taken off again and stored over the first ones.
        script.Press("N");
        script.Select(GlassesItem);
        script.Press("K");
        Assert.Equal(-1, Host.Prop(0).Item1);
        Assert.Equal(-1, Host.Prop(1).Item1);
        // A mask that is off reads drawable 0, not -1 as for props.
        Assert.Equal(0, Host.Component(1).Item1);

        // The third round puts back the latest stored items, not those from the first round.
        script.Press("N");
        script.Select(GlassesItem);
        script.Press("K");
        Assert.Equal((6, 2), Host.Prop(0));
        Assert.Equal((4, 2), Host.Prop(1));
        Assert.Equal((8, 2), Host.Component(1));
    }

    [Fact]
    public void AnimationWithoutAtPlaysNoneOrThePlainHatFallback()
    {
        var script = Host.Start(PedHash.FreemodeMale01, Host.Data(Listed("FreemodeMale01", "Hat", 10, 11, "None", "on", "off")));
        Host.SetProp(0, 10, 0);
        // "on" and "off" have no '@', so a freemode model plays nothing and the hat still swaps to
        // OffId 11.
        Assert.DoesNotContain("Animation:", script.Press("N"));
        Assert.Equal(11, Host.Prop(0).Item1);

        script = Host.Start(PedHash.Franklin, Host.Data(Listed("Franklin", "Hat", 5, 6, "None", "on", "off")));
        Host.SetProp(0, 5, 0);
        // For Franklin the same names fall back to a plain take-off and put-on hat animation. The
        // listed hat comes off and returns to id 5 rather than swapping to 6.
        Assert.Contains("misscommon@std_take_off_masks / take_off_mask_ps", script.Press("N"));
        Assert.Contains("missheistdockssetup1hardhat@ / put_on_hat", script.Press("N"));
        Assert.Equal(5, Host.Prop(0).Item1);
    }
}
