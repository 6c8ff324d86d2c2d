using IniParser.Model;
using HtpcSettings.Services;

namespace HtpcSettings.ViewModels;

/// <summary>
/// Edits the program that Weston starts with the session; values stay in memory until the main
/// window's save writes them back.
/// </summary>
public class AutolaunchViewModel : ViewModelBase, IWestonSectionViewModel
{
    private string _path = "";
    private bool _watch;

    public string Path
    {
        get => _path;
        set => SetField(ref _path, value);
    }

    public bool Watch
    {
        get => _watch;
        set => SetField(ref _watch, value);
    }

    /// <inheritdoc />
    public void LoadFromConfig(IniData data)
    {
        var a = WestonConfigService.GetAutolaunch(data);
        Path = a.Path;
        Watch = a.Watch;
    }

    /// <inheritdoc />
    public void ApplyToConfig(IniData data)
    {
        WestonConfigService.SetAutolaunch(data, Path, Watch);
    }
}
