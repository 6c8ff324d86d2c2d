using IniParser.Model;
using HtpcSettings.Services;

namespace HtpcSettings.ViewModels;

/// <summary>View model for weston.ini [xwayland] section.</summary>
public class XWaylandViewModel : ViewModelBase, IWestonSectionViewModel
{
    /// <summary>Absolute path to the Xwayland binary.</summary>
    public string Path { get => _path; set => SetField(ref _path, value); }

    /// <summary>
    /// Default path shown and saved when no config value has been loaded.
    /// </summary>
    private string _path = "/usr/bin/Xwayland";

    /// <summary>
    /// Parameterless constructor so the view can create the model; the default path above stays
    /// until LoadFromConfig runs.
    /// </summary>
    public XWaylandViewModel() { }

    /// <inheritdoc />
    public void LoadFromConfig(IniData data) => Path = WestonConfigService.GetXWaylandPath(data);

    /// <inheritdoc />
    public void ApplyToConfig(IniData data) => WestonConfigService.SetXWayland(data, Path);
}
