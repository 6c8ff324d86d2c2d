/*
 * Loads the keyboard page's XAML and sets no DataContext itself.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace HtpcSettings.Views;

public class KeyboardPage : UserControl
{
    public KeyboardPage()
    {
        AvaloniaXamlLoader.Load(this);
    }
}
