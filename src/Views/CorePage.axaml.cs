using Avalonia.Controls;

namespace HtpcSettings.Views;

public partial class CorePage : UserControl
{
    public CorePage()
    {
        // Loads the XAML; its uncompiled bindings resolve at runtime against the inherited
        // DataContext.
        InitializeComponent();
    }
}
