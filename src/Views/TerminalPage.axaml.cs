/*
 * Loads the terminal page's XAML and sets no DataContext itself.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace HtpcSettings.Views;

public class TerminalPage : UserControl
{
    public TerminalPage()
    {
        AvaloniaXamlLoader.Load(this);
    }
}
