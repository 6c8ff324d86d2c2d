/*
 * Mirrors the keyboard section of the INI data as nine bindable properties, each raising change
 * notification through SetField. LoadFromConfig copies every value from
 * WestonConfigService.GetKeyboard into those properties. ApplyToConfig passes them all back to
 * SetKeyboard, so edits reach the INI data only when ApplyToConfig runs.
 */
using IniParser.Model;
using HtpcSettings.Services;

namespace HtpcSettings.ViewModels;

public class KeyboardViewModel : ViewModelBase, IWestonSectionViewModel
{
    /// <summary>
    /// These initial values stand only until LoadFromConfig runs; after that every field holds
    /// whatever GetKeyboard returned.
    /// </summary>
    private string _keymapRules = "evdev";
    private string _keymapModel = "pc105";
    private string _keymapLayout = "us";
    private string _keymapVariant = "";
    private string _keymapOptions = "";
    private int _repeatRate = 40;
    private int _repeatDelay = 400;
    /// <summary>
    /// Starts false, as the default for bool, while VtSwitching below starts true.
    /// </summary>
    private bool _numlockOn;
    private bool _vtSwitching = true;

    public string KeymapRules
    {
        get => _keymapRules;
        set => SetField(ref _keymapRules, value);
    }

    public string KeymapModel
    {
        get => _keymapModel;
        set => SetField(ref _keymapModel, value);
    }

    public string KeymapLayout
    {
        get => _keymapLayout;
        set => SetField(ref _keymapLayout, value);
    }

    public string KeymapVariant
    {
        get => _keymapVariant;
        set => SetField(ref _keymapVariant, value);
    }

    public string KeymapOptions
    {
        get => _keymapOptions;
        set => SetField(ref _keymapOptions, value);
    }

    public int RepeatRate
    {
        get => _repeatRate;
        set => SetField(ref _repeatRate, value);
    }

    public int RepeatDelay
    {
        get => _repeatDelay;
        set => SetField(ref _repeatDelay, value);
    }

    public bool NumlockOn
    {
        get => _numlockOn;
        set => SetField(ref _numlockOn, value);
    }

    public bool VtSwitching
    {
        get => _vtSwitching;
        set => SetField(ref _vtSwitching, value);
    }

    public void LoadFromConfig(IniData data)
    {
        var k = WestonConfigService.GetKeyboard(data);
        KeymapRules = k.Rules;
        KeymapModel = k.Model;
        KeymapLayout = k.Layout;
        KeymapVariant = k.Variant;
        KeymapOptions = k.Options;
        RepeatRate = k.RepeatRate;
        RepeatDelay = k.RepeatDelay;
        NumlockOn = k.NumlockOn;
        VtSwitching = k.VtSwitching;
    }

    public void ApplyToConfig(IniData data)
    {
        // SetKeyboard takes these by position, so this order must stay in step with its parameter
        // list. Swapping RepeatRate and RepeatDelay, both int, would still compile but exchange
        // the two settings.
        WestonConfigService.SetKeyboard(
            data,
            KeymapRules,
            KeymapModel,
            KeymapLayout,
            KeymapVariant,
            KeymapOptions,
            RepeatRate,
            RepeatDelay,
            NumlockOn,
            VtSwitching);
    }
}
