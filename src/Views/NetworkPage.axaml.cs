/*
 * Loads the network page's XAML, then binds it to a new NetworkViewModel.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using HtpcSettings.ViewModels;

namespace HtpcSettings.Views;

public class NetworkPage : UserControl
{
    public NetworkPage()
    {
        AvaloniaXamlLoader.Load(this);
        DataContext = new NetworkViewModel();
    }
}
