/*
 * Builds the window's list of sections and coordinates loading and saving the shared INI data. The
 * constructor loads the data once, then creates each editable section view model, loads it from
 * that data, keeps it for saving and pairs it with its page in Sections. Three pages get no view
 * model and no config data. Save lets every kept section write into ConfigData before
 * WestonConfigService saves it, and Reload reads a fresh IniData and reloads each section from it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using IniParser.Model;
using HtpcSettings.Services;
using HtpcSettings.Views;

namespace HtpcSettings.ViewModels;

public class MainWindowViewModel : ViewModelBase
{
    private readonly WestonConfigService _weston = new();
    /// <summary>
    /// Only sections added here take part in Save and Reload; a page added to Sections alone is
    /// shown but never reads or writes the config.
    /// </summary>
    private readonly List<IWestonSectionViewModel> _westonSections = new();
    private SectionViewModel? _selectedSection;
    private string _statusMessage = "";

    public ObservableCollection<SectionViewModel> Sections { get; } = new();
    /// <summary>
    /// Reload replaces this instance rather than changing it, so a reference taken earlier goes
    /// stale.
    /// </summary>
    public IniData ConfigData { get; private set; } = new();

    public SectionViewModel? SelectedSection
    {
        get => _selectedSection;
        set => SetField(ref _selectedSection, value);
    }

    public string StatusMessage
    {
        get => _statusMessage;
        set => SetField(ref _statusMessage, value);
    }

    public MainWindowViewModel()
    {
        // Loaded before any section is built, because each LoadFromConfig below reads this data.
        ConfigData = _weston.Load();

        var coreVm = new CoreViewModel();
        coreVm.LoadFromConfig(ConfigData);
        _westonSections.Add(coreVm);
        Sections.Add(new SectionViewModel("Core", "🖥", new CorePage { DataContext = coreVm }));

        var shellVm = new ShellViewModel();
        shellVm.LoadFromConfig(ConfigData);
        _westonSections.Add(shellVm);
        Sections.Add(new SectionViewModel("Shell", "🎨", new ShellPage { DataContext = shellVm }));

        var outputVm = new OutputViewModel();
        outputVm.LoadFromConfig(ConfigData);
        _westonSections.Add(outputVm);
        Sections.Add(new SectionViewModel("Output", "🖼", new OutputPage { DataContext = outputVm }));

        var libinputVm = new LibinputViewModel();
        libinputVm.LoadFromConfig(ConfigData);
        _westonSections.Add(libinputVm);
        Sections.Add(new SectionViewModel("Input", "🖱", new LibinputPage { DataContext = libinputVm }));

        var keyboardVm = new KeyboardViewModel();
        keyboardVm.LoadFromConfig(ConfigData);
        _westonSections.Add(keyboardVm);
        Sections.Add(new SectionViewModel("Keyboard", "⌨", new KeyboardPage { DataContext = keyboardVm }));

        // Network, Sound and Bluetooth pages are created without a DataContext here and stay out
        // of _westonSections.
        Sections.Add(new SectionViewModel("Network", "📡", new NetworkPage()));

        Sections.Add(new SectionViewModel("Sound", "🔊", new SoundPage()));

        Sections.Add(new SectionViewModel("Bluetooth", "📶", new BluetoothPage()));

        var launchersVm = new LaunchersViewModel();
        launchersVm.LoadFromConfig(ConfigData);
        _westonSections.Add(launchersVm);
        Sections.Add(new SectionViewModel("Launchers", "📌", new LaunchersPage { DataContext = launchersVm }));

        var inputMethodVm = new InputMethodViewModel();
        inputMethodVm.LoadFromConfig(ConfigData);
        _westonSections.Add(inputMethodVm);
        Sections.Add(new SectionViewModel("Input method", "⌨", new InputMethodPage { DataContext = inputMethodVm }));

        var terminalVm = new TerminalViewModel();
        terminalVm.LoadFromConfig(ConfigData);
        _westonSections.Add(terminalVm);
        Sections.Add(new SectionViewModel("Terminal", "💻", new TerminalPage { DataContext = terminalVm }));

        var xwaylandVm = new XWaylandViewModel();
        xwaylandVm.LoadFromConfig(ConfigData);
        _westonSections.Add(xwaylandVm);
        Sections.Add(new SectionViewModel("XWayland", "X", new XWaylandPage { DataContext = xwaylandVm }));

        var autolaunchVm = new AutolaunchViewModel();
        autolaunchVm.LoadFromConfig(ConfigData);
        _westonSections.Add(autolaunchVm);
        Sections.Add(new SectionViewModel("Autolaunch", "▶", new AutolaunchPage { DataContext = autolaunchVm }));

        // Selects Core so a page shows at start; FirstOrDefault yields null only for an empty
        // list.
        SelectedSection = Sections.FirstOrDefault();
    }

    public void Save()
    {
        // Every section writes into ConfigData before the single save, so the saved data carries
        // all sections' edits at once.
        foreach (var sec in _westonSections)
            sec.ApplyToConfig(ConfigData);
        _weston.Save(ConfigData);
    }

    public void Reload()
    {
        // Unsaved edits are lost, because each section's fields are overwritten from the freshly
        // loaded data.
        ConfigData = _weston.Load();
        foreach (var sec in _westonSections)
            sec.LoadFromConfig(ConfigData);
    }

    /// <summary>
    /// Calls FindWestonIni again on every read instead of caching the path.
    /// </summary>
    public string ConfigPath => _weston.FindWestonIni();
}

/// <summary>
/// Immutable pairing of a section's title, icon text and the page control shown for it.
/// </summary>
public class SectionViewModel
{
    public string Title { get; }
    public string Icon { get; }
    public Avalonia.Controls.Control Content { get; }

    public SectionViewModel(string title, string icon, Avalonia.Controls.Control content)
    {
        Title = title;
        Icon = icon;
        Content = content;
    }
}
