/*
 * Code-behind for an Avalonia user control whose layout is loaded from its paired XAML when
 * constructed.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace HtpcSettings.Views;

public partial class CorePage : UserControl
{
    public CorePage()
    {
        InitializeComponent();
    }

    private void InitializeComponent() => AvaloniaXamlLoader.Load(this);
}
