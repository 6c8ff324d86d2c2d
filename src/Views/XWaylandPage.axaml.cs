/*
 * Loads the XWayland page's XAML and sets no DataContext itself.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace HtpcSettings.Views;

public class XWaylandPage : UserControl
{
    public XWaylandPage()
    {
        AvaloniaXamlLoader.Load(this);
    }
}
