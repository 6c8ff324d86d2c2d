using System;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using HtpcSettings.ViewModels;

namespace HtpcSettings.Views;

public class MainWindow : Window
{
    public MainWindow()
    {
        AvaloniaXamlLoader.Load(this);
    }

    private MainWindowViewModel ViewModel => (MainWindowViewModel)DataContext!;

    private void OnSave(object? sender, RoutedEventArgs e)
    {
        try
        {
            ViewModel.Save();
            ViewModel.StatusMessage = $"Saved to {ViewModel.ConfigPath}";
        }
        catch (Exception ex)
        {
            ViewModel.StatusMessage = ex.Message;
        }
    }

    private void OnReload(object? sender, RoutedEventArgs e)
    {
        try
        {
            ViewModel.Reload();
            ViewModel.StatusMessage = "Reloaded";
        }
        catch (Exception ex)
        {
            ViewModel.StatusMessage = ex.Message;
        }
    }
}
