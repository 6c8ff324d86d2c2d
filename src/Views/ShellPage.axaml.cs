/*
 * Loads the shell page's XAML and sets no DataContext itself.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace HtpcSettings.Views;

public class ShellPage : UserControl
{
    public ShellPage()
    {
        AvaloniaXamlLoader.Load(this);
    }
}
