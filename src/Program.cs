/*
 * Builds the Avalonia app with the detected platform and trace logging, then runs it under a
 * classic desktop lifetime.
 */
using System;
using Avalonia;

namespace HtpcSettings;

public static class Program
{
    [STAThread]
    public static void Main(string[] args) =>
        BuildAvaloniaApp().StartWithClassicDesktopLifetime(args);

    /// <summary>Also used by Avalonia's previewer.</summary>
    public static AppBuilder BuildAvaloniaApp() =>
        AppBuilder.Configure<App>()
            .UsePlatformDetect()
            .LogToTrace();
}
