using System.Linq;
using Avalonia;
using Avalonia.Headless;
using Xunit;

[assembly: AvaloniaTestApplication(typeof(HtpcSettings.Tests.TestApp))]
// The tests change process-wide environment variables, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HtpcSettings.Tests;

public static class TestApp
{
    public static AppBuilder BuildAvaloniaApp() =>
        AppBuilder.Configure<App>().UseHeadless(new AvaloniaHeadlessPlatformOptions());
}

public static class Pages
{
    /// <summary>The view model of a section's page, as the main window shows it.</summary>
    public static T Of<T>(ViewModels.MainWindowViewModel main, string title) =>
        (T)main.Sections.Single(s => s.Title == title).Content.DataContext!;
}
