/*
 * Checks the text that the Network, Sound and Bluetooth pages produce on Refresh, reached through
 * a full MainWindowViewModel. Each test writes its input into the temp folder, names it in an
 * environment variable and then refreshes. Dispose restores PATH, clears PULSE_SERVER and deletes
 * the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Avalonia.Headless.XUnit;
using HtpcSettings.ViewModels;
using Xunit;

namespace HtpcSettings.Tests;

/// <summary>
/// The Network, Sound and Bluetooth pages, with the nmcli and bluetoothctl stand-ins of stubs/bin
/// first on PATH and a PulseAudio server of the test's own.
/// </summary>
public class StatusPageTests : IDisposable
{
    /// <summary>
    /// Climbs five folders up from the test binary's folder to reach stubs/bin, so it depends on
    /// the build output staying that deep.
    /// </summary>
    private static readonly string StubBin =
        Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/bin"));
    private readonly string _dir = Directory.CreateTempSubdirectory().FullName;
    private readonly string? _path = Environment.GetEnvironmentVariable("PATH");

    public StatusPageTests()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _dir);
        Environment.SetEnvironmentVariable("PATH", $"{StubBin}:{_path}");
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("PATH", _path);
        Environment.SetEnvironmentVariable("PULSE_SERVER", null);
        Directory.Delete(_dir, true);
    }

    private static string Refresh(string title)
    {
        // dynamic lets one helper call Refresh and read Status on whichever view model the titled
        // page holds.
        dynamic page = Pages.Of<object>(new MainWindowViewModel(), title);
        page.Refresh();
        return page.Status;
    }

    [AvaloniaFact]
    public void SoundShowsTheSinkOfTheRunningServer()
    {
        var socket = Path.Combine(_dir, "native");
        var start = new ProcessStartInfo("pulseaudio")
        {
            ArgumentList = { "--daemonize=no", "--exit-idle-time=-1", "-n",
                $"--load=module-native-protocol-unix socket={socket}", "--load=module-null-sink sink_name=Tv_Speakers" },
            RedirectStandardError = true,
        };
        using var server = Process.Start(start)!;
        try
        {
            // Waits up to 100 times 100 ms, ten seconds, for the socket; if it never appears, the
            // loop simply ends.
            for (var i = 0; i < 100 && !File.Exists(socket); i++)
                Thread.Sleep(100);
            Environment.SetEnvironmentVariable("PULSE_SERVER", $"unix:{socket}");

            Assert.Contains("Tv_Speakers", Refresh("Sound"));
        }
        finally
        {
            // Kill sits in finally so the daemon stops even when the assertion throws.
            server.Kill();
        }
    }

    [AvaloniaFact]
    public void NetworkShowsTheWifiNetworksOfTheDevice()
    {
        var wifi = Path.Combine(_dir, "wifi.txt");
        // Each line gives in-use flag, signal, security and SSID; the expected text is
        // colon-separated, with the SSID's colon escaped and -- as an empty last field.
        File.WriteAllText(wifi, "yes 71 WPA2 Den TV\nno 20 -- Guest:Open\n");
        Environment.SetEnvironmentVariable("NMCLI_STUB_WIFI_FILE", wifi);

        var status = Refresh("Network");

        Assert.Contains("yes:Den TV:71:WPA2\nno:Guest\\:Open:20:\n", status);
        Assert.Matches(@"Den TV +[0-9a-f-]{36} +wifi +wlan0", status);
    }

    [AvaloniaFact]
    public void BluetoothShowsThePairedDevices()
    {
        var devices = Path.Combine(_dir, "paired.txt");
        File.WriteAllText(devices, "# paired\n12:34:56:ab:cd:ef Game Pad\n");
        Environment.SetEnvironmentVariable("BLUETOOTHCTL_STUB_DEVICES_FILE", devices);

        var status = Refresh("Bluetooth");

        Assert.Contains("Powered: yes", status);
        // The address is expected back in upper case, and the '#' line is not listed.
        Assert.Contains("$ bluetoothctl paired-devices\nDevice 12:34:56:AB:CD:EF Game Pad\n", status);
    }

    [AvaloniaFact]
    public void FailingCommandsComeBackAsText()
    {
        Environment.SetEnvironmentVariable("PULSE_SERVER", $"unix:{_dir}/no-server");
        Assert.Contains("Connection failure", Refresh("Sound"));

        // PATH now holds only the temp folder, so nmcli cannot be found; the error must still come
        // back as text under the command's header.
        Environment.SetEnvironmentVariable("PATH", _dir);
        Assert.Contains("$ nmcli general status\nError: ", Refresh("Network"));
    }
}
