/*
 * Holds the path and overlay flag of the input-method section for editing. LoadFromConfig copies
 * them out of the parsed INI data through WestonConfigService, and ApplyToConfig writes the
 * current values back into that same data.
 */
using IniParser.Model;
using HtpcSettings.Services;

namespace HtpcSettings.ViewModels;

public class InputMethodViewModel : ViewModelBase, IWestonSectionViewModel
{
    private string _path = "/usr/libexec/weston-keyboard";
    private bool _overlayKeyboard;

    public string Path
    {
        get => _path;
        set => SetField(ref _path, value);
    }

    public bool OverlayKeyboard
    {
        get => _overlayKeyboard;
        set => SetField(ref _overlayKeyboard, value);
    }

    public void LoadFromConfig(IniData data)
    {
        var m = WestonConfigService.GetInputMethod(data);
        Path = m.Path;
        OverlayKeyboard = m.OverlayKeyboard;
    }

    public void ApplyToConfig(IniData data)
    {
        WestonConfigService.SetInputMethod(data, Path, OverlayKeyboard);
    }
}
