/*
 * Loads the sound page's XAML, then binds it to a new SoundViewModel.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using HtpcSettings.ViewModels;

namespace HtpcSettings.Views;

public class SoundPage : UserControl
{
    public SoundPage()
    {
        AvaloniaXamlLoader.Load(this);
        DataContext = new SoundViewModel();
    }
}
