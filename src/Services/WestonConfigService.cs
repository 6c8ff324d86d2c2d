/*
 * Locates weston.ini along the XDG config folders, parses it with '#' comments, and writes it
 * back, while the static accessors read and change the parsed IniData in between. The Get methods
 * read sections into typed values, falling back to a per-key default when a key is absent or, for
 * numbers and flags, does not parse. The Set methods write values back, removing a key whose
 * string is empty. Load must come before Save on the same instance, because Load records the
 * comment block at the end of the file and Save appends exactly that block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using IniParser.Model;
using IniParser.Parser;

namespace HtpcSettings.Services;

/// <summary>
/// Finds, reads and writes weston.ini, and maps each page's values to the keys of its section.
/// Weston allows several [output] and [launcher] sections; in the parsed data each is numbered in
/// file order (output1, output2, …) so that every one stays its own entry.
/// </summary>
public class WestonConfigService
{
    /// <summary>
    /// Matches a plain [output] or [launcher] heading, indented or not, so Load can number it; a
    /// heading that already carries digits, like [output2], does not match.
    /// </summary>
    private static readonly Regex RepeatedSection =
        new(@"^\s*\[(output|launcher)\]", RegexOptions.Multiline);
    /// <summary>
    /// Matches numbered headings at the very start of a line, as the serialized data has them; Save
    /// turns [output2] back into [output] through the $1 group.
    /// </summary>
    private static readonly Regex NumberedSection =
        new(@"^\[(output|launcher)\d+\]", RegexOptions.Multiline);
    /// <summary>The parser drops comments after the last key, so Load keeps them here for Save.</summary>
    private static readonly Regex TrailingComments = new(@"(^\s*#.*\n?)+\s*\z", RegexOptions.Multiline);
    /// <summary>
    /// Holds the comment block Load found at the end of the text, or empty when there was none;
    /// Save appends it as is, so Save on an instance that never loaded appends nothing.
    /// </summary>
    private string _trailingComments = "";

    /// <summary>
    /// Weston's own lookup: $XDG_CONFIG_HOME/weston.ini, then weston/weston.ini in each folder of
    /// $XDG_CONFIG_DIRS. The first that exists, else the first, so that Save creates it.
    /// </summary>
    public string FindWestonIni()
    {
        // An unset or empty XDG_CONFIG_HOME falls back to .config under the user profile folder,
        // such as ~/.config.
        var home = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        if (string.IsNullOrEmpty(home))
            home = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config");
        var dirs = Environment.GetEnvironmentVariable("XDG_CONFIG_DIRS");
        // An unset or empty XDG_CONFIG_DIRS falls back to /etc/xdg alone.
        if (string.IsNullOrEmpty(dirs))
            dirs = "/etc/xdg";
        // Empty entries are dropped, so "/a::/b" gives /a/weston/weston.ini then
        // /b/weston/weston.ini; the home candidate is prepended, so the list is never empty and
        // home is checked first.
        var candidates = dirs.Split(':', StringSplitOptions.RemoveEmptyEntries)
            .Select(dir => Path.Combine(dir, "weston", "weston.ini"))
            .Prepend(Path.Combine(home, "weston.ini"))
            .ToList();
        return candidates.FirstOrDefault(File.Exists) ?? candidates[0];
    }

    /// <summary>Parses the file; an empty config when there is none.</summary>
    public IniData Load()
    {
        var path = FindWestonIni();
        // A missing file reads as empty text, which parses to a config with no sections, so every
        // Get falls back to its defaults.
        var text = File.Exists(path) ? File.ReadAllText(path) : "";
        var counts = new Dictionary<string, int>();
        // Each heading name keeps its own counter in file order: [output], [launcher], [output]
        // become [output1], [launcher1], [output2].
        text = RepeatedSection.Replace(text, m =>
        {
            var name = m.Groups[1].Value;
            counts[name] = counts.GetValueOrDefault(name) + 1;
            return $"[{name}{counts[name]}]";
        });
        // Captured after renumbering and before parsing; the match is one or more '#' lines
        // followed only by whitespace up to the end, so a comment with a key still after it is not
        // taken here.
        _trailingComments = TrailingComments.Match(text).Value;
        var parser = new IniDataParser();
        // With '#' as the comment mark, a line like #path=/usr/bin/steam is not read as a key.
        parser.Configuration.CommentString = "#";
        // Weston takes the key as written up to '=', so no spaces go around it.
        parser.Configuration.AssigmentSpacer = "";
        return parser.Parse(text);
    }

    /// <summary>Writes the config back with plain [output] and [launcher] headings.</summary>
    public void Save(IniData data)
    {
        var path = FindWestonIni();
        // Creates the whole folder chain first, so a path returned only as the first candidate,
        // with no folder yet, can still be written.
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        // Headings lose their numbers, so [launcher2] becomes [launcher], and the recorded
        // trailing comments go after the serialized data.
        File.WriteAllText(path, NumberedSection.Replace(data.ToString(), "[$1]") + _trailingComments);
    }

    /// <summary>
    /// Reads [core]; a key that is absent, or a number or flag that does not parse, takes the
    /// default written beside it, so idle-time=0 gives 0 while a file without the key gives 300.
    /// </summary>
    public static (string Shell, string Backend, int IdleTime, int RepaintWindow, bool XWayland,
        bool RequireInput, string RequireOutputs, string Renderer, bool ColorManagement,
        string PlaceholderColor, string Remoting, string Modules, bool WaitForDebugger) GetCore(IniData data) =>
        (Get(data, "core", "shell", "desktop"), Get(data, "core", "backend", "drm"),
            Get(data, "core", "idle-time", 300), Get(data, "core", "repaint-window", 7),
            Get(data, "core", "xwayland", true), Get(data, "core", "require-input", false),
            Get(data, "core", "require-outputs", "any"), Get(data, "core", "renderer", "auto"),
            Get(data, "core", "color-management", false), Get(data, "core", "placeholder-color", "0x660000"),
            Get(data, "core", "remoting", ""), Get(data, "core", "modules", ""),
            Get(data, "core", "wait-for-debugger", false));

    /// <summary>
    /// Writes the same thirteen keys GetCore reads; an empty remoting or modules removes its key,
    /// while numbers, flags and non-empty strings are written, so a round trip on an empty config
    /// adds every key with a non-empty default.
    /// </summary>
    public static void SetCore(IniData data, string shell, string backend, int idleTime, int repaintWindow,
        bool xwayland, bool requireInput, string requireOutputs, string renderer, bool colorManagement,
        string placeholderColor, string remoting, string modules, bool waitForDebugger)
    {
        Set(data, "core", "shell", shell);
        Set(data, "core", "backend", backend);
        Set(data, "core", "idle-time", idleTime);
        Set(data, "core", "repaint-window", repaintWindow);
        Set(data, "core", "xwayland", xwayland);
        Set(data, "core", "require-input", requireInput);
        Set(data, "core", "require-outputs", requireOutputs);
        Set(data, "core", "renderer", renderer);
        Set(data, "core", "color-management", colorManagement);
        Set(data, "core", "placeholder-color", placeholderColor);
        Set(data, "core", "remoting", remoting);
        Set(data, "core", "modules", modules);
        Set(data, "core", "wait-for-debugger", waitForDebugger);
    }

    /// <summary>
    /// Reads [shell] with the same fallback rules; colours stay text exactly as written, such as
    /// 0xdd1a1a1a, and are never parsed here.
    /// </summary>
    public static (string Client, string BackgroundImage, string BackgroundType, string BackgroundColor,
        string PanelPosition, string PanelColor, string CursorTheme, int CursorSize, bool Locking,
        string Animation, string CloseAnimation, string StartupAnimation, string FocusAnimation,
        string ClockFormat, bool AllowZap, string BindingModifier, bool DisallowOutputChangedMove,
        string LuaScript) GetShell(IniData data) =>
        (Get(data, "shell", "client", ""), Get(data, "shell", "background-image", ""),
            Get(data, "shell", "background-type", "tile"), Get(data, "shell", "background-color", "0xff000000"),
            Get(data, "shell", "panel-position", "top"), Get(data, "shell", "panel-color", "0xdd1a1a1a"),
            Get(data, "shell", "cursor-theme", ""), Get(data, "shell", "cursor-size", 24),
            Get(data, "shell", "locking", true), Get(data, "shell", "animation", "none"),
            Get(data, "shell", "close-animation", "fade"), Get(data, "shell", "startup-animation", "fade"),
            Get(data, "shell", "focus-animation", "none"), Get(data, "shell", "clock-format", "minutes"),
            Get(data, "shell", "allow-zap", false), Get(data, "shell", "binding-modifier", "super"),
            Get(data, "shell", "disallow-output-changed-move", false), Get(data, "shell", "lua-script", ""));

    /// <summary>
    /// Touches only the keys listed here, so any other key in [shell] stays as loaded.
    /// </summary>
    public static void SetShell(IniData data, string client, string backgroundImage, string backgroundType,
        string backgroundColor, string panelPosition, string panelColor, string cursorTheme, int cursorSize,
        bool locking, string animation, string closeAnimation, string startupAnimation, string focusAnimation,
        string clockFormat, bool allowZap, string bindingModifier, bool disallowOutputChangedMove,
        string luaScript)
    {
        Set(data, "shell", "client", client);
        Set(data, "shell", "background-image", backgroundImage);
        Set(data, "shell", "background-type", backgroundType);
        Set(data, "shell", "background-color", backgroundColor);
        Set(data, "shell", "panel-position", panelPosition);
        Set(data, "shell", "panel-color", panelColor);
        Set(data, "shell", "cursor-theme", cursorTheme);
        Set(data, "shell", "cursor-size", cursorSize);
        Set(data, "shell", "locking", locking);
        Set(data, "shell", "animation", animation);
        Set(data, "shell", "close-animation", closeAnimation);
        Set(data, "shell", "startup-animation", startupAnimation);
        Set(data, "shell", "focus-animation", focusAnimation);
        Set(data, "shell", "clock-format", clockFormat);
        Set(data, "shell", "allow-zap", allowZap);
        Set(data, "shell", "binding-modifier", bindingModifier);
        Set(data, "shell", "disallow-output-changed-move", disallowOutputChangedMove);
        Set(data, "shell", "lua-script", luaScript);
    }

    /// <summary>Every [output] section in file order, keyed output1, output2, ….</summary>
    public static IEnumerable<(string Key, string Name, string Mode, string Transform, int Scale,
        string Hotplug, bool HotplugOff, string ModeNote, string GbmFormat, string GbmImplicitModifiers,
        string GbmSurfacelessPlatform, string DisableHdrMeta, string Eotf)> GetOutputs(IniData data) =>
        Numbered(data, "output").Select(key => (key, Get(data, key, "name", ""), Get(data, key, "mode", ""),
            Get(data, key, "transform", "normal"), Get(data, key, "scale", 1), Get(data, key, "hotplug", ""),
            Get(data, key, "hotplug-off", false), Get(data, key, "mode-note", ""),
            Get(data, key, "gbm-format", ""), Get(data, key, "gbm-implicit-modifiers", ""),
            Get(data, key, "gbm-surfaceless-platform", ""), Get(data, key, "disable-hdr-meta", ""),
            Get(data, key, "eotf", "")));

    /// <summary>
    /// key names a numbered section such as output2 from GetOutputs; writing there changes that one
    /// [output] only, and keys not listed, like seat, are left in place.
    /// </summary>
    public static void SetOutput(IniData data, string key, string name, string mode, string transform, int scale,
        string hotplug, bool hotplugOff, string modeNote, string gbmFormat, string gbmImplicitModifiers,
        string gbmSurfacelessPlatform, string disableHdrMeta, string eotf)
    {
        Set(data, key, "name", name);
        Set(data, key, "mode", mode);
        Set(data, key, "transform", transform);
        Set(data, key, "scale", scale);
        Set(data, key, "hotplug", hotplug);
        Set(data, key, "hotplug-off", hotplugOff);
        Set(data, key, "mode-note", modeNote);
        Set(data, key, "gbm-format", gbmFormat);
        Set(data, key, "gbm-implicit-modifiers", gbmImplicitModifiers);
        Set(data, key, "gbm-surfaceless-platform", gbmSurfacelessPlatform);
        Set(data, key, "disable-hdr-meta", disableHdrMeta);
        Set(data, key, "eotf", eotf);
    }

    /// <summary>
    /// Reads [libinput]; accel-speed stays a string, so a value like -0.5 passes through untouched,
    /// and touchscreen_calibrator and calibration_helper use underscores as written here.
    /// </summary>
    public static (bool EnableTap, bool TapAndDrag, bool TapAndDragLock, bool DisableWhileTyping,
        bool MiddleButtonEmulation, bool NaturalScroll, bool LeftHanded, int Rotation, string AccelProfile,
        string AccelSpeed, string ScrollMethod, string ScrollButton, bool DisableInput,
        bool TouchscreenCalibrator, string CalibrationHelper) GetLibinput(IniData data) =>
        (Get(data, "libinput", "enable-tap", false), Get(data, "libinput", "tap-and-drag", false),
            Get(data, "libinput", "tap-and-drag-lock", false), Get(data, "libinput", "disable-while-typing", true),
            Get(data, "libinput", "middle-button-emulation", false), Get(data, "libinput", "natural-scroll", false),
            Get(data, "libinput", "left-handed", false), Get(data, "libinput", "rotation", 0),
            Get(data, "libinput", "accel-profile", "adaptive"), Get(data, "libinput", "accel-speed", "0"),
            Get(data, "libinput", "scroll-method", "two-finger"), Get(data, "libinput", "scroll-button", "BTN_MIDDLE"),
            Get(data, "libinput", "disable-input", false), Get(data, "libinput", "touchscreen_calibrator", false),
            Get(data, "libinput", "calibration_helper", ""));

    public static void SetLibinput(IniData data, bool enableTap, bool tapAndDrag, bool tapAndDragLock,
        bool disableWhileTyping, bool middleButtonEmulation, bool naturalScroll, bool leftHanded, int rotation,
        string accelProfile, string accelSpeed, string scrollMethod, string scrollButton, bool disableInput,
        bool touchscreenCalibrator, string calibrationHelper)
    {
        Set(data, "libinput", "enable-tap", enableTap);
        Set(data, "libinput", "tap-and-drag", tapAndDrag);
        Set(data, "libinput", "tap-and-drag-lock", tapAndDragLock);
        Set(data, "libinput", "disable-while-typing", disableWhileTyping);
        Set(data, "libinput", "middle-button-emulation", middleButtonEmulation);
        Set(data, "libinput", "natural-scroll", naturalScroll);
        Set(data, "libinput", "left-handed", leftHanded);
        Set(data, "libinput", "rotation", rotation);
        Set(data, "libinput", "accel-profile", accelProfile);
        Set(data, "libinput", "accel-speed", accelSpeed);
        Set(data, "libinput", "scroll-method", scrollMethod);
        Set(data, "libinput", "scroll-button", scrollButton);
        Set(data, "libinput", "disable-input", disableInput);
        Set(data, "libinput", "touchscreen_calibrator", touchscreenCalibrator);
        Set(data, "libinput", "calibration_helper", calibrationHelper);
    }

    /// <summary>
    /// Reads [keyboard]; the keymap_ keys use underscores while repeat-rate, repeat-delay,
    /// numlock-on and vt-switching use hyphens, and lookups go by these spellings.
    /// </summary>
    public static (string Rules, string Model, string Layout, string Variant, string Options, int RepeatRate,
        int RepeatDelay, bool NumlockOn, bool VtSwitching) GetKeyboard(IniData data) =>
        (Get(data, "keyboard", "keymap_rules", "evdev"), Get(data, "keyboard", "keymap_model", "pc105"),
            Get(data, "keyboard", "keymap_layout", "us"), Get(data, "keyboard", "keymap_variant", ""),
            Get(data, "keyboard", "keymap_options", ""), Get(data, "keyboard", "repeat-rate", 40),
            Get(data, "keyboard", "repeat-delay", 400), Get(data, "keyboard", "numlock-on", false),
            Get(data, "keyboard", "vt-switching", true));

    public static void SetKeyboard(IniData data, string rules, string model, string layout, string variant,
        string options, int repeatRate, int repeatDelay, bool numlockOn, bool vtSwitching)
    {
        Set(data, "keyboard", "keymap_rules", rules);
        Set(data, "keyboard", "keymap_model", model);
        Set(data, "keyboard", "keymap_layout", layout);
        Set(data, "keyboard", "keymap_variant", variant);
        Set(data, "keyboard", "keymap_options", options);
        Set(data, "keyboard", "repeat-rate", repeatRate);
        Set(data, "keyboard", "repeat-delay", repeatDelay);
        Set(data, "keyboard", "numlock-on", numlockOn);
        Set(data, "keyboard", "vt-switching", vtSwitching);
    }

    /// <summary>Every [launcher] section in file order, keyed launcher1, launcher2, ….</summary>
    public static IEnumerable<(string Key, string Icon, string DisplayName, string Path)> GetLaunchers(IniData data) =>
        Numbered(data, "launcher").Select(key =>
            (key, Get(data, key, "icon", ""), Get(data, key, "displayname", ""), Get(data, key, "path", "")));

    /// <summary>
    /// Sets the three keys of one numbered launcher section; an empty icon removes icon= from that
    /// section alone.
    /// </summary>
    public static void SetLauncher(IniData data, string key, string icon, string displayName, string path)
    {
        Set(data, key, "icon", icon);
        Set(data, key, "displayname", displayName);
        Set(data, key, "path", path);
    }

    public static (string Path, bool OverlayKeyboard) GetInputMethod(IniData data) =>
        (Get(data, "input-method", "path", "/usr/libexec/weston-keyboard"),
            Get(data, "input-method", "overlay-keyboard", false));

    public static void SetInputMethod(IniData data, string path, bool overlayKeyboard)
    {
        Set(data, "input-method", "path", path);
        Set(data, "input-method", "overlay-keyboard", overlayKeyboard);
    }

    public static (string Font, int FontSize, string Term) GetTerminal(IniData data) =>
        (Get(data, "terminal", "font", "DejaVu Sans Mono"), Get(data, "terminal", "font-size", 14),
            Get(data, "terminal", "term", "xterm-256color"));

    public static void SetTerminal(IniData data, string font, int fontSize, string term)
    {
        Set(data, "terminal", "font", font);
        Set(data, "terminal", "font-size", fontSize);
        Set(data, "terminal", "term", term);
    }

    /// <summary>
    /// Returns only the path, the one [xwayland] key mapped here.
    /// </summary>
    public static string GetXWaylandPath(IniData data) => Get(data, "xwayland", "path", "/usr/bin/Xwayland");

    public static void SetXWayland(IniData data, string path) => Set(data, "xwayland", "path", path);

    public static (string Path, bool Watch) GetAutolaunch(IniData data) =>
        (Get(data, "autolaunch", "path", ""), Get(data, "autolaunch", "watch", false));

    public static void SetAutolaunch(IniData data, string path, bool watch)
    {
        Set(data, "autolaunch", "path", path);
        Set(data, "autolaunch", "watch", watch);
    }

    /// <summary>
    /// Keeps section names made of the given name plus digits, such as output1 or output12 but not
    /// output or outputs, in the order the Sections collection yields them.
    /// </summary>
    private static IEnumerable<string> Numbered(IniData data, string name) =>
        data.Sections.Select(s => s.SectionName).Where(s => Regex.IsMatch(s, $@"^{name}\d+$"));

    /// <summary>A key that the section lacks reads as the fallback.</summary>
    private static string Get(IniData data, string section, string key, string fallback) =>
        data.Sections.GetSectionData(section)?.Keys.GetKeyData(key)?.Value ?? fallback;

    /// <summary>
    /// A missing key comes back as "", which fails to parse and yields the fallback; scale=1.5 also
    /// fails and gives 1, while -1 and surrounding spaces parse under the invariant integer rules.
    /// </summary>
    private static int Get(IniData data, string section, string key, int fallback) =>
        int.TryParse(Get(data, section, key, ""), CultureInfo.InvariantCulture, out var value) ? value : fallback;

    /// <summary>
    /// bool.TryParse takes true or false in any letter case, so True reads as true, but yes, 1 or
    /// on fall back to the default.
    /// </summary>
    private static bool Get(IniData data, string section, string key, bool fallback) =>
        bool.TryParse(Get(data, section, key, ""), out var value) ? value : fallback;

    /// <summary>An empty value removes the key rather than writing "key=".</summary>
    private static void Set(IniData data, string section, string key, string value)
    {
        // A missing section is left missing here rather than created only to stay empty.
        if (value.Length == 0)
        {
            data.Sections.GetSectionData(section)?.Keys.RemoveKey(key);
            return;
        }
        // Makes sure the section exists before the indexer writes into it, so a key can be set in
        // a section the file never had.
        data.Sections.AddSection(section);
        data[section][key] = value;
    }

    /// <summary>
    /// The invariant culture keeps digits and the minus sign plain, so -1 is written as "-1"
    /// whatever the user's locale.
    /// </summary>
    private static void Set(IniData data, string section, string key, int value) =>
        Set(data, section, key, value.ToString(CultureInfo.InvariantCulture));

    /// <summary>
    /// Writes lowercase true or false rather than bool.ToString's True and False.
    /// </summary>
    private static void Set(IniData data, string section, string key, bool value) =>
        Set(data, section, key, value ? "true" : "false");
}
