/*
 * Hosts the main window and turns its save and reload handlers into a status line: success shows a
 * message, and any exception shows its text.
 */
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

    private void OnSave(object? sender, RoutedEventArgs e) =>
        Report(ViewModel.Save, () => $"Saved to {ViewModel.ConfigPath}");

    private void OnReload(object? sender, RoutedEventArgs e) => Report(ViewModel.Reload, () => "Reloaded");

    /// <summary>Runs a save or reload and shows what happened, or the exception's message.</summary>
    private void Report(Action action, Func<string> done)
    {
        try
        {
            action();
            // done runs only after action returns, so the path in the message is read once the
            // save has succeeded.
            ViewModel.StatusMessage = done();
        }
        catch (Exception ex)
        {
            ViewModel.StatusMessage = ex.Message;
        }
    }
}
