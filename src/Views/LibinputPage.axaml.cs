/*
 * Avalonia user control whose constructor loads its companion XAML markup through
 * AvaloniaXamlLoader.
 */
#pragma warning disable 1591

namespace HtpcSettings.Views
{
    using Avalonia.Controls;
    using Avalonia.Markup.Xaml;
    
    
    /// <summary>
    /// LibinputPage
    /// </summary>
    public class LibinputPage : UserControl
    {
        public LibinputPage()
        {
            InitializeComponent(true);
        }

        /// <summary>
        /// Passing false skips loading, so the control gets none of its markup-defined content.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
        }
    }
}
