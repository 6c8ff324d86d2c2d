/*
 * Code-behind for a control that builds its whole layout from its XAML when it is constructed.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace HtpcSettings.Views;

public class OutputPage : UserControl
{
    public OutputPage()
    {
        AvaloniaXamlLoader.Load(this);
    }
}
