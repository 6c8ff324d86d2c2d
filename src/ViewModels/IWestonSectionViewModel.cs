using IniParser.Model;

namespace HtpcSettings.ViewModels;

/// <summary>
/// A page that edits one part of weston.ini; the main window's save and reload go through it.
/// </summary>
public interface IWestonSectionViewModel
{
    /// <summary>
    /// Replaces every property with what the config holds, dropping unsaved edits.
    /// </summary>
    void LoadFromConfig(IniData data);

    /// <summary>
    /// Writes every property back into the config; the file is written later by the save.
    /// </summary>
    void ApplyToConfig(IniData data);
}
