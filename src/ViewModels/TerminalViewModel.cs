using IniParser.Model;
using HtpcSettings.Services;

namespace HtpcSettings.ViewModels;

/// <summary>
/// View model for the weston.ini [terminal] section. Owns the three known keys
/// (font / font-size / term).
/// </summary>
public class TerminalViewModel : ViewModelBase, IWestonSectionViewModel
{
    /// <summary>Terminal font family name.</summary>
    public string Font { get => _font; set => SetField(ref _font, value); }

    /// <summary>Terminal font size in points.</summary>
    public int FontSize { get => _fontSize; set => SetField(ref _fontSize, value); }

    /// <summary>TERM environment variable passed to the child shell.</summary>
    public string Term { get => _term; set => SetField(ref _term, value); }

    /// <summary>
    /// Defaults shown before LoadFromConfig and written back by ApplyToConfig if nothing is loaded.
    /// </summary>
    private string _font = "DejaVu Sans Mono";
    private int _fontSize = 14;
    private string _term = "xterm-256color";

    public TerminalViewModel() { }

    /// <inheritdoc />
    public void LoadFromConfig(IniData data)
    {
        // Positional deconstruction; the order must match GetTerminal's tuple of font, size, term.
        var (font, fontSize, term) = WestonConfigService.GetTerminal(data);
        Font = font;
        FontSize = fontSize;
        Term = term;
    }

    /// <inheritdoc />
    public void ApplyToConfig(IniData data) =>
        WestonConfigService.SetTerminal(data, Font, FontSize, Term);
}
