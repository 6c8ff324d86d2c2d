/*
 * Round-trips a sample weston.ini through the pages of a MainWindowViewModel and the service. The
 * tests check that each page loads its section, that edits land in the right key and numbered
 * section, and that comments and unmapped keys survive a save. The constructor points
 * XDG_CONFIG_HOME at a temp folder holding the sample, and Dispose removes that folder.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Avalonia.Headless.XUnit;
using HtpcSettings.Services;
using HtpcSettings.ViewModels;
using Xunit;

namespace HtpcSettings.Tests;

public class WestonIniTests : IDisposable
{
    /// <summary>
    /// Puts comments at the top, inside [core], before the first [output] and at the very end, and
    /// keeps keys no page maps: gbm-format under core and seat under the second output.
    /// </summary>
    private const string Sample = """
        # Living-room weston.ini
        [core]
        # kiosk for the TV
        shell=kiosk
        idle-time=0
        gbm-format=xrgb2101010

        [shell]
        panel-position=bottom

        # The TV
        [output]
        name=HDMI-A-1
        mode=1920x1080

        [output]
        name=HDMI-A-2
        mode=off
        seat=default

        [libinput]
        enable-tap=true

        [keyboard]
        keymap_layout=de

        [launcher]
        icon=/usr/share/icons/kodi.png
        displayname=Kodi
        path=/usr/bin/kodi

        [launcher]
        displayname=Terminal
        path=/usr/bin/weston-terminal

        [input-method]
        path=/usr/lib/weston-keyboard

        [terminal]
        font-size=18

        [xwayland]
        path=/opt/bin/Xwayland

        [autolaunch]
        path=/usr/bin/kodi
        watch=true
        # not now:
        #path=/usr/bin/steam
        """;

    private readonly string _home = Directory.CreateTempSubdirectory().FullName;
    private string IniPath => Path.Combine(_home, "weston.ini");

    public WestonIniTests()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _home);
        // Points at a folder that does not exist yet, so no system-wide file can be found in place
        // of the home one.
        Environment.SetEnvironmentVariable("XDG_CONFIG_DIRS", Path.Combine(_home, "etc"));
        File.WriteAllText(IniPath, Sample);
    }

    public void Dispose() => Directory.Delete(_home, true);

    /// <summary>
    /// Columns: page title, property, value after load, value to set, section, key, and the text
    /// expected after save; output1 and launcher1 are the first [output] and [launcher] of the
    /// sample.
    /// </summary>
    [AvaloniaTheory]
    [InlineData("Core", "Shell", "kiosk", "ivi", "core", "shell", "ivi")]
    [InlineData("Shell", "PanelPosition", "bottom", "left", "shell", "panel-position", "left")]
    [InlineData("Output", "SelectedMode", "1920x1080", "3840x2160", "output1", "mode", "3840x2160")]
    [InlineData("Input", "EnableTap", true, false, "libinput", "enable-tap", "false")]
    [InlineData("Keyboard", "KeymapLayout", "de", "fr", "keyboard", "keymap_layout", "fr")]
    [InlineData("Launchers", "SelectedPath", "/usr/bin/kodi", "/usr/bin/mpv", "launcher1", "path", "/usr/bin/mpv")]
    [InlineData("Input method", "Path", "/usr/lib/weston-keyboard", "/usr/bin/osk", "input-method", "path", "/usr/bin/osk")]
    [InlineData("Terminal", "FontSize", 18, 24, "terminal", "font-size", "24")]
    [InlineData("XWayland", "Path", "/opt/bin/Xwayland", "/usr/bin/Xwayland", "xwayland", "path", "/usr/bin/Xwayland")]
    [InlineData("Autolaunch", "Watch", true, false, "autolaunch", "watch", "false")]
    public void PageLoadsItsSectionAndSavesAnEditIntoItsKey(string title, string property, object loaded,
        object edited, string section, string key, string saved)
    {
        var main = new MainWindowViewModel();
        var page = Pages.Of<object>(main, title);
        var value = page.GetType().GetProperty(property)!;
        // Assert.Equal on objects compares boxed values, so an int row like 18 must meet an int
        // property.
        Assert.Equal(loaded, value.GetValue(page));

        value.SetValue(page, edited);
        main.Save();

        // A fresh service reloads the file, so this reads what Save wrote rather than the
        // in-memory data.
        Assert.Equal(saved, new WestonConfigService().Load()[section][key]);
        var text = File.ReadAllText(IniPath);
        // No page maps these lines, yet each must survive the save.
        foreach (var kept in new[] { "# Living-room weston.ini", "# kiosk for the TV", "# The TV",
                     "gbm-format=xrgb2101010", "seat=default", "# not now:", "#path=/usr/bin/steam" })
            Assert.Contains(kept, text);
    }

    [AvaloniaFact]
    public void EachOutputAndLauncherSavesBackIntoItsOwnSection()
    {
        var main = new MainWindowViewModel();
        var outputs = Pages.Of<OutputViewModel>(main, "Output");
        var launchers = Pages.Of<LaunchersViewModel>(main, "Launchers");
        Assert.Equal(["output1: HDMI-A-1", "output2: HDMI-A-2"], outputs.OutputNames);
        Assert.Equal(["Kodi", "Terminal"], launchers.DisplayNames);

        // Selects the second output, edits its mode, then moves back to the first; the save must
        // still put 1280x720 in output2 only.
        outputs.SelectedIndex = 1;
        outputs.SelectedMode = "1280x720";
        outputs.SelectedIndex = 0;
        // Emptying the icon removes its key, and launcher2 has none, so no icon= line may remain.
        launchers.SelectedIcon = "";
        launchers.SelectedIndex = 1;
        launchers.SelectedDisplayName = "Console";
        main.Save();

        var text = File.ReadAllText(IniPath);
        // Exactly two plain headings show the numbers were stripped without merging the sections.
        Assert.Equal(2, Regex.Matches(text, @"^\[output\]$", RegexOptions.Multiline).Count);
        Assert.Equal(2, Regex.Matches(text, @"^\[launcher\]$", RegexOptions.Multiline).Count);
        Assert.DoesNotContain("icon=", text);
        var saved = new WestonConfigService().Load();
        Assert.Equal("1920x1080", saved["output1"]["mode"]);
        Assert.Equal("1280x720", saved["output2"]["mode"]);
        // The output page does not map seat, and it must stay in its own section.
        Assert.Equal("default", saved["output2"]["seat"]);
        Assert.Equal("Kodi", saved["launcher1"]["displayname"]);
        Assert.Equal("Console", saved["launcher2"]["displayname"]);
    }

    [AvaloniaFact]
    public void ReloadDropsUnsavedEdits()
    {
        var main = new MainWindowViewModel();
        var core = Pages.Of<CoreViewModel>(main, "Core");
        var launchers = Pages.Of<LaunchersViewModel>(main, "Launchers");
        core.Shell = "ivi";
        launchers.SelectedDisplayName = "Edited";

        main.Reload();

        Assert.Equal("kiosk", core.Shell);
        Assert.Equal("Kodi", launchers.SelectedDisplayName);
    }

    /// <summary>
    /// A plain Fact: the view models are built directly and share one IniData, without the main
    /// window.
    /// </summary>
    [Fact]
    public void ReloadWithAnEntrySelectedLoadsEveryEntryFromTheFile()
    {
        var data = new WestonConfigService().Load();
        var outputs = new OutputViewModel();
        var launchers = new LaunchersViewModel();
        outputs.LoadFromConfig(data);
        launchers.LoadFromConfig(data);
        outputs.SelectedIndex = 1;
        launchers.SelectedDisplayName = "Edited";

        // Reloads while the second output is selected; applying afterwards must leave output2's
        // name and launcher1's display name as the file had them.
        outputs.LoadFromConfig(data);
        launchers.LoadFromConfig(data);

        Assert.Equal("Kodi", launchers.SelectedDisplayName);
        outputs.ApplyToConfig(data);
        launchers.ApplyToConfig(data);
        Assert.Equal("HDMI-A-2", data["output2"]["name"]);
        Assert.Equal("Kodi", data["launcher1"]["displayname"]);
    }

    [AvaloniaFact]
    public void WithoutAFileThePagesStartOnDefaultsAndSaveCreatesIt()
    {
        // A folder that does not exist, so no weston.ini is found and the pages start on defaults;
        // 300 is GetCore's idle-time default.
        var home = Path.Combine(_home, "new", "config");
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
        var main = new MainWindowViewModel();
        Assert.Equal(300, Pages.Of<CoreViewModel>(main, "Core").IdleTime);

        main.Save();

        // Set writes ints even at their default, so the new file holds idle-time though nothing
        // was edited.
        Assert.Equal("300", new WestonConfigService().Load()["core"]["idle-time"]);
        Assert.True(File.Exists(Path.Combine(home, "weston.ini")));
    }

    [Fact]
    public void FindWestonIniTakesTheFirstFileThatExistsInWestonsOrder()
    {
        var service = new WestonConfigService();
        var inSecondDir = Path.Combine(_home, "b", "weston", "weston.ini");
        Environment.SetEnvironmentVariable("XDG_CONFIG_DIRS", $"{_home}/a:{_home}/b");
        Directory.CreateDirectory(Path.GetDirectoryName(inSecondDir)!);
        File.WriteAllText(inSecondDir, "");
        // Both the home file and the second folder's file exist, and home wins.
        Assert.Equal(IniPath, service.FindWestonIni());

        File.Delete(IniPath);
        // With the home file gone, the second folder's file is found because the first folder has
        // none.
        Assert.Equal(inSecondDir, service.FindWestonIni());

        File.Delete(inSecondDir);
        // With no file anywhere, the home path comes back as the first candidate.
        Assert.Equal(IniPath, service.FindWestonIni());

        var home = Environment.GetEnvironmentVariable("HOME");
        // With XDG_CONFIG_HOME unset, the lookup uses .config under the user profile, which
        // follows HOME here; HOME is restored in finally.
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
        Environment.SetEnvironmentVariable("HOME", _home);
        try
        {
            Assert.Equal(Path.Combine(_home, ".config", "weston.ini"), service.FindWestonIni());
        }
        finally
        {
            Environment.SetEnvironmentVariable("HOME", home);
        }
    }
}
