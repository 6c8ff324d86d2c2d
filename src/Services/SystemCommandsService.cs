using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace HtpcSettings.Services;

/// <summary>
/// Shells out to common Linux admin tools (nmcli, pactl, bluetoothctl) and returns
/// their stdout/stderr as a string. Non-Linux platforms get a friendly placeholder
/// instead of throwing, so the settings UI still renders on macOS / Windows.
/// </summary>
public static class SystemCommandsService
{
    /// <summary>True when the current process is running on Linux.</summary>
    public static bool IsLinux => RuntimeInformation.IsOSPlatform(OSPlatform.Linux);

    /// <summary>
    /// Runs an arbitrary process and returns its stdout (or stderr on non-zero exit).
    /// After reading the output, waits up to five seconds for the process to exit.
    /// </summary>
    public static string RunCommand(string command, string args)
    {
        // Returning text instead of throwing lets every status page render on other platforms.
        if (!IsLinux) return "Available only on Linux.";

        try
        {
            using var process = new Process();
            process.StartInfo.FileName = command;
            process.StartInfo.Arguments = args;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardError = true;
            // UseShellExecute must be false for the output redirects above to be allowed.
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.CreateNoWindow = true;
            process.Start();
            // Stdout is read fully before stderr, so a process that fills the stderr pipe while
            // stdout is still open can block here.
            var output = process.StandardOutput.ReadToEnd();
            var errorOutput = process.StandardError.ReadToEnd();
            // The wait begins only after both streams reach end of file, so the five-second limit
            // does not bound the reads; its boolean result is ignored.
            process.WaitForExit(5000);
            // Stderr replaces stdout only when the exit code is non-zero and stderr has text; a
            // failure that prints nothing to stderr still returns stdout, possibly empty.
            return process.ExitCode != 0 && errorOutput.Length > 0
                ? errorOutput
                : output;
        }
        catch (Exception ex)
        {
            // Startup failures, such as a missing binary, come back as text so callers never see
            // an exception.
            return $"Error: {ex.Message}";
        }
    }

    /// <summary>Combines nmcli state + active connections + Wi-Fi scan into one report.</summary>
    public static string NetworkStatus()
    {
        // The three runs are sequential, so the report waits on each command in turn.
        var status  = RunCommand("nmcli", "general status");
        var active  = RunCommand("nmcli", "connection show --active");
        var scanned = RunCommand("nmcli", "-t -f active,ssid,signal,security dev wifi");
        // Each section is headed by a "$ command" line so the combined text reads like a terminal
        // session.
        return $"$ nmcli general status\n{status}\n$ nmcli connection show --active\n{active}\n$ nmcli dev wifi\n{scanned}";
    }

    /// <summary>pactl info plus the active sink list.</summary>
    public static string SoundStatus()
    {
        var info = RunCommand("pactl", "info");
        var sinks = RunCommand("pactl", "list short sinks");
        return "$ pactl info\n" + info + "\n$ pactl list short sinks\n" + sinks;
    }

    /// <summary>bluetoothctl show plus the paired device list.</summary>
    public static string BluetoothStatus()
    {
        var show = RunCommand("bluetoothctl", "show");
        var paired = RunCommand("bluetoothctl", "paired-devices");
        return "$ bluetoothctl show\n" + show + "\n$ bluetoothctl paired-devices\n" + paired;
    }
}
