/*
 * Runs the wearable toggles as a script. The constructor migrates the data file, loads the
 * clothing entries, prepares and reads the settings, builds the menu and hooks the tick and key
 * handlers, in that order. A key press or menu item leads to ToggleHat, ToggleMask, ToggleGlasses
 * or ToggleOuter. Each reads what the player's ped wears through natives and looks for an entry by
 * model, id and type. A match swaps between the entry's OnId and OffId and applies its vision
 * effect. Otherwise the worn item is removed and kept in the stored id and texture fields, so the
 * next press puts it back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GTA;
using GTA.Math;
using GTA.Native;
using GTA.UI;
using NativeUI;
using Newtonsoft.Json;
using Keys = System.Windows.Forms.Keys;

public partial class WearableControl : Script
{
    /// <summary>
    /// Key bindings filled by LoadSettings; a modifier of None means the key alone is enough.
    /// </summary>
    Keys _menuToggleKey;
    Keys _menuModifierKey;
    Keys _hatToggleKey,
        _hatModifierKey;
    Keys _maskToggleKey,
        _maskModifierKey;

    /// <summary>
    /// Only assigned when the JSON file exists, so it stays null if LoadClothesData finds no file.
    /// </summary>
    List<Clothing> _clothesData;

    //converts the temporary enums (in string form) to their actual enum versions
    Clothing ConvertToClothing(TempClothing tc)
    {
        // Enum.TryParse also accepts numeric text, so a model given as a hash number parses too;
        // null or unknown names fall back to the freemode male model.
        if (!Enum.TryParse(tc.PedModel, out PedHash pedModel))
        {
            pedModel = PedHash.FreemodeMale01; // Default value
        }

        if (!Enum.TryParse(tc.Effect, out VisionEffect effect))
        {
            effect = VisionEffect.None; // Default value
        }

        if (!Enum.TryParse(tc.Type, out ClothingType type))
        {
            type = ClothingType.Hat; // Default value
        }

        // Any negative id collapses to -1, the value the toggles treat as no prop worn, so an
        // OffId of -3 becomes -1. Null animation strings become empty, which ParseAnimation treats
        // as no animation.
        return new Clothing
        {
            PedModel = pedModel,
            OnId = tc.OnId < 0 ? -1 : tc.OnId,
            OffId = tc.OffId < 0 ? -1 : tc.OffId,
            Effect = effect,
            AnimationOn = tc.AnimationOn ?? "",
            AnimationOff = tc.AnimationOff ?? "",
            Type = type,
            HideUnderTop = tc.HideUnderTop,
        };
    }

    /// <summary>
    /// Populate the collection of clothing available for each character model.
    /// </summary>
    public void LoadClothesData()
    {
        // By the time the constructor calls this, UpdateJsonDataWithType has already given every
        // entry a Type field.
        string jsonPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WearableControlData.json");

        if (File.Exists(jsonPath))
        {
            string jsonContent = File.ReadAllText(jsonPath);
            // We now read as TempClothing with string enum fields
            var tempClothesData = JsonConvert.DeserializeObject<List<TempClothing>>(jsonContent);

            // Convert to the final enum-based list
            _clothesData = tempClothesData.Select(tc => ConvertToClothing(tc)).ToList();
        }
    }

    /// <summary>
    /// Each id and texture pair remembers an item taken off by a plain toggle, so the next press
    /// can put it back; null means nothing is stored. The under top pair is instead filled and
    /// cleared by HandleFunctionalComponentToggle.
    /// </summary>
    int? _storedMaskId = null,
        _storedMaskTexture = null;
    int? _storedHatId = null,
        _storedHatTexture = null;
    int? _storedGlassesId = null,
        _storedGlassesTexture = null;
    int? _storedUnderTopId = null,
        _storedUnderTopTexture = null;

    // for gta natives, this is the id that will be used
    private Dictionary<ClothingType, int> DrawableTypes = new Dictionary<ClothingType, int>();

    /// <summary>
    /// UpdateJsonDataWithType runs before LoadClothesData so parsed entries carry a Type.
    /// EnsureSettingsFileExists runs before LoadSettings so the [Menu] keys exist to be read.
    /// DrawableTypes is filled after the menu is built; the code that reads it only runs on later
    /// input.
    /// </summary>
    public WearableControl()
    {
        UpdateJsonDataWithType();
        LoadClothesData();
        EnsureSettingsFileExists();
        LoadSettings();
        _menuPool = new MenuPool();
        SetupMainMenu();
        _menuPool.Add(_mainMenu);

        // Component slot numbers passed to the drawable and texture natives. Hats and glasses are
        // props and have no entry here, so only Mask and Outer are passed to
        // HandleFunctionalComponentToggle.
        DrawableTypes.Add(ClothingType.Mask, 1);
        DrawableTypes.Add(ClothingType.Outer, 11);
        DrawableTypes.Add(ClothingType.UnderTop, 8);

        Tick += OnTick;
        KeyDown += OnKeyDown;
        // Menu key handling lives in its own handler, so it runs alongside OnKeyDown, and a key
        // bound to both the menu and a toggle triggers both. The modifier test needs every bit of
        // the modifier but allows extras: with ModifierKey=Shift, Ctrl+Shift+F7 also toggles the
        // menu.
        KeyDown += (sender, e) =>
        {
            if (
                e.KeyCode == _menuToggleKey
                && (_menuModifierKey == Keys.None || (e.Modifiers & _menuModifierKey) == _menuModifierKey)
            )
            {
                // Each matching press flips visibility, so one key both opens and closes the menu.
                if (!_mainMenu.Visible)
                {
                    _mainMenu.Visible = true;
                }
                else
                {
                    _mainMenu.Visible = false;
                }
            }
        };
    }

    private void SetupMainMenu()
    {
        // Create the main menu
        _mainMenu = new UIMenu("Wearable Control", "~b~Choose an option");
        // The menu is registered in the pool here, so _menuPool must exist before this method
        // runs.
        _menuPool.Add(_mainMenu);

        //create the items
        UIMenuItem hatOption = new UIMenuItem("Hat");
        _mainMenu.AddItem(hatOption);
        UIMenuItem glassesOption = new UIMenuItem("Glasses");
        _mainMenu.AddItem(glassesOption);
        UIMenuItem maskOption = new UIMenuItem("Mask");
        _mainMenu.AddItem(maskOption);
        UIMenuItem outerOption = new UIMenuItem("Outer top");
        _mainMenu.AddItem(outerOption);

        // Items are matched by reference to the local objects captured here. Glasses and the outer
        // top can be toggled only from this menu, because OnKeyDown binds only hats and masks.
        _mainMenu.OnItemSelect += (sender, item, index) =>
        {
            if (item == hatOption)
            {
                ToggleHat();
            }
            else if (item == glassesOption)
            {
                ToggleGlasses();
            }
            else if (item == maskOption)
            {
                ToggleMask();
            }
            else if (item == outerOption)
            {
                ToggleOuter();
            }
        };
    }
    private MenuPool _menuPool;
    private UIMenu _mainMenu;

    // Method to process NativeUI menus
    private void OnTick(object sender, EventArgs e)
    {
        // Draws any open menu and feeds it input every frame; without this call the menu never
        // appears or responds.
        _menuPool.ProcessMenus();
    }

    /// <summary>
    /// This deals with the plain and simple case of a hat being 'turned on or off', without any special handling
    /// </summary>
    /// <param name="currentHatIndex">The current index of the hat that is on</param>
    /// <param name="currentHatTexture">The texture the hat uses IRL</param>
    private void HandlePlainToggle(int currentHatIndex, int currentHatTexture, GTA.Ped playerPed)
    {
        // A bare head (-1) with nothing stored means there is nothing to take off or put back.
        if (currentHatIndex == -1 && !_storedHatId.HasValue)
            return;

        // The player wears some other hat than the remembered one, so the memory is dropped and
        // this press takes the new hat off instead.
        if (_storedHatId.HasValue && currentHatIndex != -1 && currentHatIndex != _storedHatId.Value)
        {
            _storedHatId = null;
            _storedHatTexture = null;
        }

        // With the head bare, the early return above guarantees a stored id, and that id is the
        // one to look up: stored 7 with current -1 looks up 7 and leads to the put-on branch.
        int lookupHatIndex = currentHatIndex == -1 ? _storedHatId.Value : currentHatIndex;

        // Unlike ToggleHat's lookup, this one ignores Type, so an entry of any type whose id
        // matches supplies the animations. When nothing matches, FirstOrDefault yields a default
        // Clothing, and wrapping it in Clothing? makes HasValue true. The toggle then still runs,
        // with null animations and the fallbacks below.
        Clothing? currentHatData = _clothesData.FirstOrDefault(clothing =>
            clothing.PedModel == playerPed.Model && (clothing.OnId == lookupHatIndex || clothing.OffId == lookupHatIndex)
        );

        if (currentHatData.HasValue)
        {
            // A stored id means the hat is currently off, so this press puts it back; otherwise
            // the worn hat is taken off.
            if (_storedHatId.HasValue)
            {
                // Attempt to put on the stored hat
                string fullAnimationOn = currentHatData.Value.AnimationOn;
                var (dictionaryOn, animationOn) = ParseAnimation(fullAnimationOn);

                // Fallback to default animation if parsing fails
                if (dictionaryOn == null || animationOn == null)
                {
                    animationOn = "put_on_hat";
                    dictionaryOn = "missheistdockssetup1hardhat@";
                }

                playerPed.Task.PlayAnimation(
                    dictionaryOn,
                    animationOn,
                    8.0f,
                    -1,
                    AnimationFlags.UpperBodyOnly
                );

                // Pauses this script so the prop changes partway through the animation rather than
                // before it starts.
                GTA.Script.Wait(800); //in ms
                Function.Call(
                    Hash.SET_PED_PROP_INDEX,
                    playerPed.Handle,
                    (int)PedPropType.Hats,
                    _storedHatId.Value,
                    _storedHatTexture.Value,
                    true
                );

                // Clear the temporary storage
                _storedHatId = null;
                _storedHatTexture = null;
            }
            else
            {
                // Store the current hat and remove it
                _storedHatId = currentHatIndex;
                // The texture is stored with the id so the same variant comes back: hat 4 with
                // texture 2 is later restored as 4 with texture 2.
                _storedHatTexture = currentHatTexture;

                // Attempt to take off the current hat
                string fullAnimationOff = currentHatData.Value.AnimationOff;
                var (dictionaryOff, animationOff) = ParseAnimation(fullAnimationOff);

                // Fallback to default animation if parsing fails
                if (dictionaryOff == null || animationOff == null)
                {
                    animationOff = "take_off_mask_ps";
                    dictionaryOff = "misscommon@std_take_off_masks";
                }

                // Play the animation
                playerPed.Task.PlayAnimation(
                    dictionaryOff,
                    animationOff,
                    8.0f,
                    -1,
                    AnimationFlags.UpperBodyOnly
                );

                GTA.Script.Wait(600); //in ms
                // The prop is cleared rather than swapped, so the next press reads -1 and restores
                // from storage.
                Function.Call(Hash.CLEAR_PED_PROP, playerPed.Handle, (int)PedPropType.Hats);
            }
        }
    }

    /// <summary>
    /// Splits an animation of the form "dictionary@name" at its last '@'
    /// </summary>
    /// <param name="fullAnimation">The full animation string</param>
    private (string, string) ParseAnimation(string fullAnimation)
    {
        // Null, empty and strings without '@' give (null, null), which every caller takes as no
        // usable animation.
        if (string.IsNullOrEmpty(fullAnimation) || fullAnimation.IndexOf('@') == -1)
            return (null, null);

        // Splitting at the last '@' keeps earlier '@' characters in the dictionary:
        // "mp_masks@on_foot@put_on_mask" gives ("mp_masks@on_foot", "put_on_mask"). A trailing '@'
        // yields an empty animation name rather than null.
        int separatorIndex = fullAnimation.LastIndexOf('@');
        if (separatorIndex == -1)
            return (null, null);

        string dictionary = fullAnimation.Substring(0, separatorIndex);
        string animation = fullAnimation.Substring(separatorIndex + 1);
        return (dictionary, animation);
    }

    /// <summary>
    /// This could be the RNG hat, the MP heist hacker hoodie, etc
    /// </summary>
    /// <param name="currentClothingIndex"></param>
    /// <param name="playerPed"></param>
    private void HandleFunctionalPropToggle(
        Clothing? currentClothingData,
        int currentClothingIndex,
        GTA.Ped playerPed,
        PedPropType prop
    )
    {
        // The caller has already matched the entry; repeating the id test here means an entry that
        // lists neither id does nothing.
        if (
            currentClothingData.HasValue
            && (currentClothingData?.OnId == currentClothingIndex || currentClothingData?.OffId == currentClothingIndex)
        )
        {
            // Moves to the opposite id: with OnId 5 and OffId 6, wearing 5 gives 6 and wearing 6
            // gives 5. If both ids are equal, the index stays the same.
            int toggledPropIndex =
                currentClothingData?.OnId == currentClothingIndex
                    ? currentClothingData.Value.OffId
                    : currentClothingData.Value.OnId;

            // The worn texture is read before the swap and reapplied, so the toggled variant keeps
            // the same texture index.
            int currentPropTexture = Function.Call<int>(Hash.GET_PED_PROP_TEXTURE_INDEX, playerPed.Handle, (int)prop);

            // Play animations if defined
            if (currentClothingData?.AnimationOn != null && currentClothingData?.AnimationOff != null)
            {
                // Moving to OnId plays AnimationOn and moving to OffId plays AnimationOff.
                string fullAnimation =
                    toggledPropIndex == currentClothingData?.OnId
                        ? currentClothingData?.AnimationOn
                        : currentClothingData?.AnimationOff;

                var (dictionary, animation) = ParseAnimation(fullAnimation);

                // Only play the animation if parsing succeeded
                if (dictionary != null && animation != null)
                {
                    playerPed.Task.PlayAnimation(
                        dictionary,
                        animation,
                        8.0f,
                        -1,
                        AnimationFlags.UpperBodyOnly
                    );
                }
            }

            // The wait happens even when no animation was played.
            GTA.Script.Wait(600); //in ms
            // After the prop is set, the vision effect follows the new state: the entry's Effect
            // when moving to OnId and None when moving to OffId. An entry with Effect NightVision
            // moved to its OffId turns night vision off.
            Function.Call(
                Hash.SET_PED_PROP_INDEX,
                playerPed.Handle,
                (int)prop,
                toggledPropIndex,
                currentPropTexture,
                true
            );

            // What effect, if any, does the clothing have
            ToggleVisionEffect(
                toggledPropIndex == currentClothingData?.OnId ? currentClothingData.Value.Effect : VisionEffect.None
            );
        }
    }

    /// <summary>
    /// This handles the toggling of clothing such as under top or hoodie. Needs testing
    /// </summary>
    /// <param name="currentClothingData"></param>
    /// <param name="currentClothingIndex"></param>
    /// <param name="playerPed"></param>
    /// <param name="clothing"></param>
    private void HandleFunctionalComponentToggle(
        Clothing? currentClothingData,
        int currentClothingIndex,
        GTA.Ped playerPed,
        ClothingType clothing
    )
    {
        // Same opposite-id rule as the prop version, applied to the component slot DrawableTypes
        // gives for the type. The type must have a DrawableTypes entry, which is why only Mask and
        // Outer are passed here.
        if (
            currentClothingData.HasValue
            && (currentClothingData?.OnId == currentClothingIndex || currentClothingData?.OffId == currentClothingIndex)
        )
        {
            int toggledClothingIndex =
                currentClothingData?.OnId == currentClothingIndex
                    ? currentClothingData.Value.OffId
                    : currentClothingData.Value.OnId;
            // The current texture is read first and reused, so the swapped drawable keeps its
            // texture index.
            int currentClothingTexture = Function.Call<int>(
                Hash.GET_PED_TEXTURE_VARIATION,
                playerPed.Handle,
                DrawableTypes[clothing]
            );

            // Play animations if defined
            if (currentClothingData?.AnimationOn != null && currentClothingData?.AnimationOff != null)
            {
                string fullAnimation =
                    toggledClothingIndex == currentClothingData?.OnId
                        ? currentClothingData?.AnimationOn
                        : currentClothingData?.AnimationOff;

                var (dictionary, animation) = ParseAnimation(fullAnimation);

                // Only play the animation if parsing succeeded
                if (dictionary != null && animation != null)
                {
                    playerPed.Task.PlayAnimation(
                        dictionary,
                        animation,
                        8.0f,
                        -1,
                        AnimationFlags.UpperBodyOnly
                    );
                }
            }

            GTA.Script.Wait(600); //in ms
            // This component call passes the Ped itself rather than its handle; the final 0 is the
            // palette.
            Function.Call(
                Hash.SET_PED_COMPONENT_VARIATION,
                playerPed,
                DrawableTypes[clothing],
                toggledClothingIndex,
                currentClothingTexture,
                0
            );
            if (!DrawableTypes.ContainsKey(ClothingType.UnderTop))
            {
                GTA.UI.Notification.Show("DrawableTypes does not contain a key for UnderTop!");
            }
            else
            {
                // Toggle under top instead of removing the hoodie as it seems alot of females need this
                if (currentClothingData.Value.HideUnderTop)
                {
                    // Wearing the OffId means this press moves to OnId, and that is when the under
                    // top is saved and set to -1. Moving back to OffId restores it. With OnId 63,
                    // OffId 62 and under top 15 with texture 0, a press at 62 saves 15/0 and hides
                    // it; the next press, at 63, puts 15/0 back.
                    if (currentClothingData.Value.OffId == currentClothingIndex)
                    {
                        // Call the native to get the current index
                        _storedUnderTopId = Function.Call<int>(
                            Hash.GET_PED_DRAWABLE_VARIATION,
                            playerPed.Handle,
                            DrawableTypes[ClothingType.UnderTop]
                        );

                        // Call the native to get the current texture index
                        _storedUnderTopTexture = Function.Call<int>(
                            Hash.GET_PED_TEXTURE_VARIATION,
                            playerPed.Handle,
                            DrawableTypes[ClothingType.UnderTop]
                        );

                        Function.Call(
                            Hash.SET_PED_COMPONENT_VARIATION,
                            playerPed,
                            DrawableTypes[ClothingType.UnderTop],
                            -1,
                            0,
                            0
                        );
                    }
                    else if (currentClothingData.Value.OnId == currentClothingIndex)
                    {
                        // With nothing saved there is no under top to restore; returning here also
                        // skips the vision effect update below.
                        if (!_storedUnderTopId.HasValue || !_storedUnderTopTexture.HasValue)
                        {
                            GTA.UI.Notification.Show(
                                "Error! under/top could not be fetched. Try swapping OnId and OffId"
                            );
                            return;
                        }

                        Function.Call(
                            Hash.SET_PED_COMPONENT_VARIATION,
                            playerPed,
                            DrawableTypes[ClothingType.UnderTop],
                            _storedUnderTopId.Value,
                            _storedUnderTopTexture.Value,
                            0
                        );

                        // Clear the temporary storage
                        _storedUnderTopId = null;
                        _storedUnderTopTexture = null;
                    }
                }

                // What effect, if any, does the clothing have
                ToggleVisionEffect(
                    toggledClothingIndex == currentClothingData?.OnId ? currentClothingData.Value.Effect : VisionEffect.None
                );
            }
        }
    }

    /// <summary>
    /// This handles:
    ///     1. Hats
    /// </summary>
    private void ToggleHat()
    {
        Ped playerPed = Game.Player.Character;
        int currentHatIndex = Function.Call<int>(Hash.GET_PED_PROP_INDEX, playerPed.Handle, (int)PedPropType.Hats);
        int currentHatTexture = Function.Call<int>(Hash.GET_PED_PROP_TEXTURE_INDEX, playerPed.Handle, (int)PedPropType.Hats);

        // Matches on model, either id and type Hat. When nothing matches, the default Clothing
        // comes back with PedModel and ids 0, and the model test below turns it away.
        Clothing? currentHatData = _clothesData.FirstOrDefault(clothing =>
            clothing.PedModel == playerPed.Model
            && (clothing.OnId == currentHatIndex || clothing.OffId == currentHatIndex)
            && clothing.Type == ClothingType.Hat
        );

        // The main characters always use the plain hat toggle
        if (
            playerPed.Model == PedHash.Michael
            || playerPed.Model == PedHash.Franklin
            || playerPed.Model == PedHash.Trevor
        )
        {
            // For the three main characters the data file is not consulted for hats, even if it
            // lists entries for them.
            HandlePlainToggle(currentHatIndex, currentHatTexture, playerPed);
        }
        else if (
            currentHatData.HasValue
            && (currentHatData.Value.OnId == currentHatIndex || currentHatData.Value.OffId == currentHatIndex)
            && currentHatData.Value.Type == ClothingType.Hat
            && currentHatData.Value.PedModel == playerPed.Model
        )
        {
            // Only a real entry for this model and worn index swaps between OnId and OffId.
            HandleFunctionalPropToggle(currentHatData, currentHatIndex, playerPed, PedPropType.Hats);
        }
        // just handle a normal hat as a fallback:
        else
        {
            // A hat without an entry is removed and restored through the stored id and texture.
            HandlePlainToggle(currentHatIndex, currentHatTexture, playerPed);
        }
    }

    /// <summary>
    /// This handles:
    ///     1. Masks (including the Richard hoodie)
    /// </summary>
    private void ToggleMask()
    {
        // Mask toggling does nothing for the three main characters.
        Ped playerPed = Game.Player.Character;

        // The main characters are skipped
        if (playerPed.Model == PedHash.Michael || playerPed.Model == PedHash.Franklin || playerPed.Model == PedHash.Trevor)
            return;

        // For this component, drawable 0 is treated as no mask, whereas for props -1 means nothing
        // worn.
        int currentMask = Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, playerPed.Handle, DrawableTypes[ClothingType.Mask]);
        int currentMaskTexture = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, playerPed.Handle, DrawableTypes[ClothingType.Mask]);
        Clothing? currentMaskData = _clothesData.FirstOrDefault(clothing =>
            clothing.PedModel == playerPed.Model
            && (clothing.OnId == currentMask || clothing.OffId == currentMask)
            && clothing.Type == ClothingType.Mask
        );

        // The Type test rejects the default Clothing from a failed lookup, since its Type is Hat,
        // so only real mask entries swap ids.
        if (
            currentMaskData.HasValue
            && (currentMaskData.Value.OnId == currentMask || currentMaskData.Value.OffId == currentMask)
            && currentMaskData.Value.Type == ClothingType.Mask
        )
        {
            HandleFunctionalComponentToggle(currentMaskData, currentMask, playerPed, ClothingType.Mask);
        }
        else
        {
            // Nothing is stored and there is no item to toggle back on
            if (currentMask == 0 && !_storedMaskId.HasValue)
                return;

            // Only the id is cleared, but that is enough to fail the next test, so a newly worn
            // different mask falls to the storing branch. With 12 stored while wearing 30, the
            // press stores 30 and takes it off.
            if (_storedMaskId.HasValue && currentMask != 0 && currentMask != _storedMaskId.Value)
            {
                _storedMaskId = null;
            }
            if (_storedMaskId.HasValue && _storedMaskTexture.HasValue)
            {
                // A different item is worn than the stored one? Set our memory of it equal to the active item.
                if (
                    (currentMask != _storedMaskId || currentMaskTexture != _storedMaskTexture)
                    && currentMask != 0
                )
                {
                    // Reached only when the stored mask is worn with another texture, because a
                    // different non-zero id was cleared above. The memory is updated to the worn
                    // texture, and nothing is removed on this press.
                    _storedMaskId = currentMask;
                    _storedMaskTexture = currentMaskTexture;
                }
                else
                {
                    // Equip the stored mask
                    playerPed.Task.PlayAnimation(
                        "mp_masks@on_foot",
                        "put_on_mask",
                        8.0f,
                        -1,
                        AnimationFlags.UpperBodyOnly
                    );
                    // Only 100 ms here, so the mask appears near the start of the put-on
                    // animation.
                    Script.Wait(100);
                    // Usually puts the stored mask back on a bare face. When the stored mask is
                    // already worn with the same texture, it is simply reapplied and the memory
                    // cleared.
                    Function.Call(
                        Hash.SET_PED_COMPONENT_VARIATION,
                        playerPed,
                        DrawableTypes[ClothingType.Mask],
                        (int)_storedMaskId,
                        (int)_storedMaskTexture,
                        0
                    );

                    // Clear the temporary storage
                    _storedMaskId = null;
                    _storedMaskTexture = null;
                }
            }
            else if (currentMask != 0)
            {
                // this is the first time the equipped mask is being removed meaning it needs storing first
                _storedMaskId = currentMask;
                _storedMaskTexture = currentMaskTexture;

                playerPed.Task.PlayAnimation(
                    "misscommon@std_take_off_masks",
                    "take_off_mask_ps",
                    8.0f,
                    -1,
                    AnimationFlags.UpperBodyOnly
                );

                GTA.Script.Wait(300); //in ms
                // Drawable 0 with texture 0 is the bare slot, matching the no-mask value tested
                // above.
                Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed.Handle, DrawableTypes[ClothingType.Mask], 0, 0, 0);
            }
        }
    }

    /// <summary>
    /// This handles:
    ///     1. Glasses (sort of).
    /// NOTE: This prop is of index 1 so make sure to understand that
    /// </summary>
    private void ToggleGlasses()
    {
        Ped playerPed = Game.Player.Character;
        // Glasses are a prop, so -1 marks none worn, as with hats.
        int currentGlassesIndex = Function.Call<int>(Hash.GET_PED_PROP_INDEX, playerPed.Handle, (int)PedPropType.Glasses);
        int currentGlassesTexture = Function.Call<int>(Hash.GET_PED_PROP_TEXTURE_INDEX, playerPed.Handle, (int)PedPropType.Glasses);

        Clothing? currentGlassesData = _clothesData.FirstOrDefault(clothing =>
            clothing.PedModel == playerPed.Model
            && (clothing.OnId == currentGlassesIndex || clothing.OffId == currentGlassesIndex)
            && clothing.Type == ClothingType.Glasses
        );

        // The Type test rejects the default Clothing that a failed lookup returns.
        if (
            currentGlassesData.HasValue
            && (currentGlassesData.Value.OnId == currentGlassesIndex || currentGlassesData.Value.OffId == currentGlassesIndex)
            && currentGlassesData.Value.Type == ClothingType.Glasses
        )
        {
            HandleFunctionalPropToggle(currentGlassesData, currentGlassesIndex, playerPed, PedPropType.Glasses);
        }
        else
        {
            // Nothing is stored and there is no item to toggle back on
            if (currentGlassesIndex == -1 && !_storedGlassesId.HasValue)
                return;

            // Wearing other glasses than those remembered drops the memory, so this press removes
            // the worn pair.
            if (_storedGlassesId.HasValue && currentGlassesIndex != -1 && currentGlassesIndex != _storedGlassesId.Value)
            {
                _storedGlassesId = null;
                _storedGlassesTexture = null;
            }

            if (_storedGlassesId.HasValue)
            {
                // Equip the stored Glasses
                string animationDict = "clothingspecs";
                string animationName = "take_off";
                // Putting glasses back reuses the take_off clip for 1000 ms at blend speed 8, with
                // the prop set after 600 ms.
                playerPed.Task.PlayAnimation(
                    animationDict,
                    animationName,
                    8.0f,
                    1000,
                    AnimationFlags.UpperBodyOnly
                );
                GTA.Script.Wait(600);
                Function.Call(
                    Hash.SET_PED_PROP_INDEX,
                    playerPed.Handle,
                    (int)PedPropType.Glasses,
                    (int)_storedGlassesId,
                    (int)_storedGlassesTexture,
                    true
                );

                // Clear the temporary storage
                _storedGlassesId = null;
                _storedGlassesTexture = null;
            }
            else
            {
                // normal Glasses handling
                // this is the first time the equipped Glasses is being removed meaning it needs storing first
                _storedGlassesId = currentGlassesIndex;
                _storedGlassesTexture = currentGlassesTexture;

                string animationDict = "clothingspecs";
                string animationName = "take_off";
                // Taking them off plays the same clip at blend speed 1.0 for 1650 ms, and the prop
                // is cleared after 900 ms.
                playerPed.Task.PlayAnimation(
                    animationDict,
                    animationName,
                    1.0f,
                    1650,
                    AnimationFlags.UpperBodyOnly
                );

                GTA.Script.Wait(900);
                Function.Call(Hash.CLEAR_PED_PROP, playerPed.Handle, (int)PedPropType.Glasses);
            }
        }
    }

    /// <summary>
    /// Toggle the outer top/pullover/hoodie/jacket/blazer/etc
    /// </summary>
    private void ToggleOuter()
    {
        Ped playerPed = Game.Player.Character;

        // Function.Call and fetching the clothing category ID is a bit janky I just figured out how to use cats 11 & 8 after trial and error
        int currentOuterIndex = Function.Call<int>(
            Hash.GET_PED_DRAWABLE_VARIATION,
            playerPed.Handle,
            DrawableTypes[ClothingType.Outer]
        );
        int currentOuterTexture = Function.Call<int>(
            Hash.GET_PED_TEXTURE_VARIATION,
            playerPed.Handle,
            DrawableTypes[ClothingType.Outer]
        );

        // Only a matching Outer entry does anything in this method. There is no plain fallback, so
        // an outer top missing from the data file, or any top on the three main characters, is
        // left as it is.
        Clothing? currentOuterData = _clothesData.FirstOrDefault(clothing =>
            clothing.PedModel == playerPed.Model
            && (clothing.OnId == currentOuterIndex || clothing.OffId == currentOuterIndex)
            && clothing.Type == ClothingType.Outer
        );

        // The main characters are left as they are
        if (
            playerPed.Model == PedHash.Michael
            || playerPed.Model == PedHash.Franklin
            || playerPed.Model == PedHash.Trevor
        )
        {
        }
        else if (
            currentOuterData.HasValue
            && (currentOuterData.Value.OnId == currentOuterIndex || currentOuterData.Value.OffId == currentOuterIndex)
            && currentOuterData.Value.Type == ClothingType.Outer
        )
        {
            // Through the component toggle, an entry with HideUnderTop also hides or restores the
            // under top.
            HandleFunctionalComponentToggle(currentOuterData, currentOuterIndex, playerPed, ClothingType.Outer);
        }
    }

    /// <summary>
    /// The two checks are independent, so a key bound to both hats and masks runs both toggles in
    /// one press, hat first. The menu key is handled by the separate handler added in the
    /// constructor.
    /// </summary>
    private void OnKeyDown(object sender, KeyEventArgs e)
    {
        if (
            e.KeyCode == _hatToggleKey
            && (_hatModifierKey == Keys.None || (e.Modifiers & _hatModifierKey) == _hatModifierKey)
        )
        {
            ToggleHat();
        }

        if (
            e.KeyCode == _maskToggleKey
            && (_maskModifierKey == Keys.None || (e.Modifiers & _maskModifierKey) == _maskModifierKey)
        )
        {
            ToggleMask();
        }
    }
}
