/*
 * Loads the autolaunch page's XAML and sets no DataContext itself.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace HtpcSettings.Views;

public class AutolaunchPage : UserControl
{
    public AutolaunchPage()
    {
        AvaloniaXamlLoader.Load(this);
    }
}
