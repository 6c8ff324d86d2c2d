/*
 * Loads the Bluetooth page's XAML, then binds it to a new BluetoothViewModel.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using HtpcSettings.ViewModels;

namespace HtpcSettings.Views;

public class BluetoothPage : UserControl
{
    public BluetoothPage()
    {
        AvaloniaXamlLoader.Load(this);
        DataContext = new BluetoothViewModel();
    }
}
