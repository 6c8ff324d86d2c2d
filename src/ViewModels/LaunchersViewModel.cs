/*
 * Edits one launcher entry at a time through three Selected fields while the other entries wait in
 * a private list. Changing SelectedIndex first writes the edit fields back into the entry being
 * left, then fills them from the newly chosen entry. LoadFromConfig rebuilds the list and the
 * parallel DisplayNames collection from the INI data. ApplyToConfig writes every entry back,
 * taking the live edit fields for the selected one.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using IniParser.Model;
using HtpcSettings.Services;

namespace HtpcSettings.ViewModels;

public class LaunchersViewModel : ViewModelBase, IWestonSectionViewModel
{
    /// <summary>
    /// Key is carried unchanged from load to apply and tells SetLauncher which entry to write.
    /// DisplayNames holds one label per element, in the same order.
    /// </summary>
    private readonly List<(string Key, string Icon, string DisplayName, string Path)> _launchers = new();

    public ObservableCollection<string> DisplayNames { get; } = new();

    private int _selectedIndex = -1;
    public int SelectedIndex
    {
        get => _selectedIndex;
        set
        {
            // The flush runs before SetField, even when value equals the current index, so
            // re-selecting the same entry still keeps its edits. While the index is -1 nothing is
            // flushed.
            if (_selectedIndex >= 0 && _selectedIndex < _launchers.Count)
            {
                var prev = _launchers[_selectedIndex];
                _launchers[_selectedIndex] = (prev.Key, SelectedIcon, SelectedDisplayName, SelectedPath);
            }
            if (SetField(ref _selectedIndex, value))
            {
                // An out-of-range value such as -1 is still stored, but the edit fields keep their
                // last values.
                if (value >= 0 && value < _launchers.Count)
                {
                    var entry = _launchers[value];
                    SelectedIcon = entry.Icon;
                    SelectedDisplayName = entry.DisplayName;
                    SelectedPath = entry.Path;
                }
            }
        }
    }

    private string _selectedIcon = "";
    public string SelectedIcon
    {
        get => _selectedIcon;
        set => SetField(ref _selectedIcon, value);
    }

    private string _selectedDisplayName = "";
    public string SelectedDisplayName
    {
        get => _selectedDisplayName;
        set => SetField(ref _selectedDisplayName, value);
    }

    private string _selectedPath = "";
    public string SelectedPath
    {
        get => _selectedPath;
        set => SetField(ref _selectedPath, value);
    }

    public void LoadFromConfig(IniData data)
    {
        // Leaving the old index first flushes the edit fields into the entries being dropped,
        // not into the newly loaded entry at that index.
        SelectedIndex = -1;
        _launchers.Clear();
        DisplayNames.Clear();
        foreach (var (key, icon, displayName, path) in WestonConfigService.GetLaunchers(data))
        {
            _launchers.Add((key, icon, displayName, path));
            // A blank or whitespace-only display name falls back to the key, so the list never
            // shows an empty label for an entry.
            DisplayNames.Add(string.IsNullOrWhiteSpace(displayName) ? key : displayName);
        }
        if (_launchers.Count > 0)
        {
            SelectedIndex = 0;
            // Moving from -1 to 0 has already loaded these values in the setter, so these
            // assignments only repeat them.
            var first = _launchers[0];
            SelectedIcon = first.Icon;
            SelectedDisplayName = first.DisplayName;
            SelectedPath = first.Path;
        }
    }

    public void ApplyToConfig(IniData data)
    {
        for (int i = 0; i < _launchers.Count; i++)
        {
            var key = _launchers[i].Key;
            // The selected entry's edits may exist only in the Selected fields, because they are
            // flushed only when the index changes, so they are read from there.
            var icon = i == SelectedIndex ? SelectedIcon : _launchers[i].Icon;
            var name = i == SelectedIndex ? SelectedDisplayName : _launchers[i].DisplayName;
            var path = i == SelectedIndex ? SelectedPath : _launchers[i].Path;
            WestonConfigService.SetLauncher(data, key, icon, name, path);
        }
    }
}
