/*
 * Loads the launchers page's XAML and sets no DataContext itself.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace HtpcSettings.Views;

public class LaunchersPage : UserControl
{
    public LaunchersPage()
    {
        AvaloniaXamlLoader.Load(this);
    }
}
