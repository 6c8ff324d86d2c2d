/*
 * Holds the editable values of weston.ini's [shell] section and moves them to and from an IniData
 * through WestonConfigService. Fields start with built-in defaults, and LoadFromConfig then
 * overwrites every property with what GetShell returns. ApplyToConfig passes the current property
 * values to SetShell in one positional call. The static lists give the choices a view can offer,
 * but nothing in this class checks a property value against them, so any string can be stored and
 * written back.
 */
using IniParser.Model;
using System.Collections.Generic;
using HtpcSettings.Services;

namespace HtpcSettings.ViewModels;

/// <summary>
/// View model for weston.ini's [shell] section — background, panel, cursor theme, animations, lock.
/// </summary>
public class ShellViewModel : ViewModelBase, IWestonSectionViewModel
{
    /// <summary>
    /// Every setter routes through SetField, the same path whether a value comes from the UI or
    /// from LoadFromConfig.
    /// </summary>
    public string Client { get => _client; set => SetField(ref _client, value); }
    public string BackgroundImage { get => _backgroundImage; set => SetField(ref _backgroundImage, value); }
    public string BackgroundType { get => _backgroundType; set => SetField(ref _backgroundType, value); }
    public string BackgroundColor { get => _backgroundColor; set => SetField(ref _backgroundColor, value); }
    public string PanelPosition { get => _panelPosition; set => SetField(ref _panelPosition, value); }
    public string PanelColor { get => _panelColor; set => SetField(ref _panelColor, value); }
    public string CursorTheme { get => _cursorTheme; set => SetField(ref _cursorTheme, value); }
    public int CursorSize { get => _cursorSize; set => SetField(ref _cursorSize, value); }
    public bool Locking { get => _locking; set => SetField(ref _locking, value); }
    public string Animation { get => _animation; set => SetField(ref _animation, value); }
    public string CloseAnimation { get => _closeAnimation; set => SetField(ref _closeAnimation, value); }
    public string StartupAnimation { get => _startupAnimation; set => SetField(ref _startupAnimation, value); }
    public string FocusAnimation { get => _focusAnimation; set => SetField(ref _focusAnimation, value); }
    public string ClockFormat { get => _clockFormat; set => SetField(ref _clockFormat, value); }
    /// <summary>
    /// Unlike the other backing fields, _allowZap and _disallowOutputChangedMove are declared
    /// beside their properties and have no initializer, so both start false.
    /// </summary>
    private bool _allowZap;
    public bool AllowZap { get => _allowZap; set => SetField(ref _allowZap, value); }
    public string BindingModifier { get => _bindingModifier; set => SetField(ref _bindingModifier, value); }
    private bool _disallowOutputChangedMove;
    public bool DisallowOutputChangedMove { get => _disallowOutputChangedMove; set => SetField(ref _disallowOutputChangedMove, value); }
    public string LuaScript { get => _luaScript; set => SetField(ref _luaScript, value); }

    /// <summary>
    /// These initial values only show before LoadFromConfig runs, because that method assigns all
    /// eighteen properties.
    /// </summary>
    private string _client = "";
    private string _backgroundImage = "";
    private string _backgroundType = "tile";
    private string _backgroundColor = "0xff000000";
    private string _panelPosition = "top";
    private string _panelColor = "0xdd1a1a1a";
    private string _cursorTheme = "";
    /// <summary>
    /// CursorSize is the only int setting here, and this class does no range check on it, so zero
    /// or a negative value is kept as given.
    /// </summary>
    private int _cursorSize = 24;
    private bool _locking = true;
    private string _animation = "none";
    private string _closeAnimation = "fade";
    private string _startupAnimation = "fade";
    private string _focusAnimation = "none";
    private string _clockFormat = "minutes";
    private string _bindingModifier = "super";
    private string _luaScript = "";

    /// <summary>Allowed background-type values.</summary>
    public static IReadOnlyList<string> BackgroundTypes { get; } =
        new[] { "tile", "centered", "scale", "scale-crop", "scale-fit" };

    /// <summary>Allowed panel positions.</summary>
    public static IReadOnlyList<string> PanelPositions { get; } =
        new[] { "top", "bottom", "left", "right", "none" };

    /// <summary>Allowed animation styles (applies to close/startup animation).</summary>
    public static IReadOnlyList<string> Animations { get; } =
        new[] { "none", "zoom", "fade" };

    /// <summary>Allowed clock format values.</summary>
    public static IReadOnlyList<string> ClockFormats { get; } =
        new[] { "none", "minutes", "seconds", "minutes-24h", "seconds-24h" };

    /// <summary>Allowed binding modifier keys.</summary>
    public static IReadOnlyList<string> BindingModifiers { get; } =
        new[] { "none", "ctrl", "alt", "super" };

    /// <summary>
    /// The constructor does nothing, so a new instance holds only the field defaults until
    /// LoadFromConfig is called.
    /// </summary>
    public ShellViewModel() { }

    /// <inheritdoc />
    public void LoadFromConfig(IniData data)
    {
        // The tuple is deconstructed by position, so these eighteen names must stay in the same
        // order as GetShell's result. Most elements are strings, so swapping two of them still
        // compiles but loads each value into the wrong property. The same applies to the argument
        // order in ApplyToConfig's SetShell call.
        var (client, backgroundImage, backgroundType, backgroundColor,
             panelPosition, panelColor, cursorTheme,
             cursorSize, locking, animation, closeAnimation, startupAnimation, focusAnimation,
             clockFormat, allowZap, bindingModifier, disallowOutputChangedMove, luaScript) =
            WestonConfigService.GetShell(data);

        // Assigning through the properties rather than the backing fields sends each loaded value
        // through SetField, just like an edit.
        Client = client;
        BackgroundImage = backgroundImage;
        BackgroundType = backgroundType;
        BackgroundColor = backgroundColor;
        PanelPosition = panelPosition;
        PanelColor = panelColor;
        CursorTheme = cursorTheme;
        CursorSize = cursorSize;
        Locking = locking;
        Animation = animation;
        CloseAnimation = closeAnimation;
        StartupAnimation = startupAnimation;
        FocusAnimation = focusAnimation;
        ClockFormat = clockFormat;
        AllowZap = allowZap;
        BindingModifier = bindingModifier;
        DisallowOutputChangedMove = disallowOutputChangedMove;
        LuaScript = luaScript;
    }

    /// <inheritdoc />
    public void ApplyToConfig(IniData data) =>
        WestonConfigService.SetShell(data, Client, BackgroundImage, BackgroundType, BackgroundColor,
            PanelPosition, PanelColor, CursorTheme, CursorSize, Locking,
            Animation, CloseAnimation, StartupAnimation, FocusAnimation, ClockFormat, AllowZap, BindingModifier,
            DisallowOutputChangedMove, LuaScript);
}
