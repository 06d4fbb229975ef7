using System.IO;
using System.Windows;
using System.Windows.Controls;
using helpwriterlibrary;

namespace HelpEditor
{
    public sealed partial class ProjectSetup : UserControl
    {
        private HWProject project = new HWProject();

        /// <summary>
        /// Cancel is offered only from the menu: at the first start, setup has to be done.
        /// </summary>
        public ProjectSetup(HWProject aHWp, bool fromMenu)
        {
            InitializeComponent();
            project = aHWp;
            if (!fromMenu)
            {
                CancelButton.Visibility = Visibility.Collapsed;
            }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // MainWindow opens only the ".hwpj" extension. An empty path stays empty, and
                // writing it throws.
                project.Save(Path.ChangeExtension(FileTextBox.Text, ".hwpj"));
                StartupChecker.GetInstance().recordsetup();
                NavigationHelper.Navigate(new MainMenuControl(project));
            }
            catch
            {
                ShowMessage("The project could not be saved. Check the file path and try again.");
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            NavigationHelper.Navigate(new MainMenuControl(project));
        }

        private void CloseMessageButton_Click(object sender, RoutedEventArgs e)
        {
            MessagePanel.Visibility = Visibility.Hidden;
        }

        private void ShowMessage(string message)
        {
            MessageText.Text = message;
            MessagePanel.Visibility = Visibility.Visible;
        }
    }
}
