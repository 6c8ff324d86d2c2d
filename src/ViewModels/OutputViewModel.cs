/*
 * Edits one output entry at a time through four Selected fields while every entry, with the
 * settings this page does not edit, waits in a private list. Changing SelectedIndex flushes name,
 * mode, transform and scale back into the entry being left and loads them from the new one,
 * leaving the other nine fields untouched. LoadFromConfig rebuilds the list and its OutputNames
 * labels from the INI data. ApplyToConfig writes every entry back, using the live edit fields for
 * the selected entry.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using IniParser.Model;
using HtpcSettings.Services;

namespace HtpcSettings.ViewModels;

public class OutputViewModel : ViewModelBase, IWestonSectionViewModel
{
    /// <summary>
    /// Hotplug through Eotf are read at load and passed back unchanged at apply, so values the page
    /// cannot edit survive a save. Key picks the entry SetOutput writes.
    /// </summary>
    private readonly List<(
        string Key,
        string Name,
        string Mode,
        string Transform,
        int Scale,
        string Hotplug,
        bool HotplugOff,
        string ModeNote,
        string GbmFormat,
        string GbmImplicitModifiers,
        string GbmSurfacelessPlatform,
        string DisableHdrMeta,
        string Eotf)> _outputs = new();

    public ObservableCollection<string> OutputNames { get; } = new();

    private int _selectedIndex = -1;
    public int SelectedIndex
    {
        get => _selectedIndex;
        set
        {
            // The flush runs before SetField, even when value equals the current index, so
            // re-selecting the same entry keeps its edits. From -1 nothing is flushed.
            if (_selectedIndex >= 0 && _selectedIndex < _outputs.Count)
            {
                var prev = _outputs[_selectedIndex];
                _outputs[_selectedIndex] = (
                    prev.Key,
                    SelectedName,
                    SelectedMode,
                    SelectedTransform,
                    SelectedScale,
                    prev.Hotplug,
                    prev.HotplugOff,
                    prev.ModeNote,
                    prev.GbmFormat,
                    prev.GbmImplicitModifiers,
                    prev.GbmSurfacelessPlatform,
                    prev.DisableHdrMeta,
                    prev.Eotf);
            }
            if (SetField(ref _selectedIndex, value))
            {
                // -1 or another out-of-range value is still stored, while the edit fields keep
                // their last values.
                if (value >= 0 && value < _outputs.Count)
                {
                    var o = _outputs[value];
                    SelectedName = o.Name;
                    SelectedMode = o.Mode;
                    SelectedTransform = o.Transform;
                    SelectedScale = o.Scale;
                }
            }
        }
    }

    private string _selectedName = "";
    public string SelectedName
    {
        get => _selectedName;
        set => SetField(ref _selectedName, value);
    }

    private string _selectedMode = "";
    public string SelectedMode
    {
        get => _selectedMode;
        set => SetField(ref _selectedMode, value);
    }

    private string _selectedTransform = "normal";
    public string SelectedTransform
    {
        get => _selectedTransform;
        set => SetField(ref _selectedTransform, value);
    }

    private int _selectedScale = 1;
    public int SelectedScale
    {
        get => _selectedScale;
        set => SetField(ref _selectedScale, value);
    }

    public void LoadFromConfig(IniData data)
    {
        // Leaving the old index first flushes the edit fields into the outputs being dropped,
        // not into the newly loaded output at that index.
        SelectedIndex = -1;
        _outputs.Clear();
        OutputNames.Clear();
        foreach (var o in WestonConfigService.GetOutputs(data))
        {
            _outputs.Add(o);
            // Each label joins key and name, so key "k" and name "n" give "k: n". Labels are built
            // only here, at load.
            OutputNames.Add($"{o.Key}: {o.Name}");
        }
        if (_outputs.Count > 0)
        {
            // The index was left above, so selecting 0 loads these same fresh values again.
            var o = _outputs[0];
            SelectedName = o.Name;
            SelectedMode = o.Mode;
            SelectedTransform = o.Transform;
            SelectedScale = o.Scale;
            SelectedIndex = 0;
        }
    }

    public void ApplyToConfig(IniData data)
    {
        for (int i = 0; i < _outputs.Count; i++)
        {
            var o = _outputs[i];
            // The selected entry's edits may exist only in the Selected fields, because the flush
            // happens only when the index changes, so they are read from there.
            var name = i == SelectedIndex ? SelectedName : o.Name;
            var mode = i == SelectedIndex ? SelectedMode : o.Mode;
            var transform = i == SelectedIndex ? SelectedTransform : o.Transform;
            var scale = i == SelectedIndex ? SelectedScale : o.Scale;
            // The nine fields this page does not edit come straight from the stored tuple, so they
            // go back exactly as loaded.
            WestonConfigService.SetOutput(
                data, o.Key, name, mode, transform, scale, o.Hotplug, o.HotplugOff,
                o.ModeNote,
                o.GbmFormat,
                o.GbmImplicitModifiers,
                o.GbmSurfacelessPlatform,
                o.DisableHdrMeta,
                o.Eotf);
        }
    }

    /// <summary>
    /// Static choice list for SelectedTransform. Its first entry matches the field's default, and
    /// the setter does not check values against it.
    /// </summary>
    public static IReadOnlyList<string> Transforms { get; } =
    [
        "normal", "rotate-90", "rotate-180", "rotate-270", "flipped",
        "flipped-rotate-90", "flipped-rotate-180", "flipped-rotate-270"
    ];
}
