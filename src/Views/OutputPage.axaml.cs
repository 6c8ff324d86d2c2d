using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Markup.Xaml;
using Avalonia.VisualTree;

namespace HtpcSettings.Views;

public class OutputPage : UserControl
{
    public OutputPage()
    {
        // Builds the controls from OutputPage.axaml; without it the page stays empty.
        AvaloniaXamlLoader.Load(this);
    }
}
