using System.Windows.Controls;

namespace HelpEditor
{
    /// <summary>
    /// Moves between the screens, which are shown one at a time in the main window.
    /// </summary>
    public static class NavigationHelper
    {
        public static MainWindow MainWindow;

        public static void Navigate(UserControl content)
        {
            MainWindow.SetContent(content);
        }
    }
}
