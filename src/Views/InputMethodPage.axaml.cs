/*
 * Loads the input method page's XAML and sets no DataContext itself.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace HtpcSettings.Views;

public class InputMethodPage : UserControl
{
    public InputMethodPage()
    {
        AvaloniaXamlLoader.Load(this);
    }
}
