/*
 * Menu screen that holds one project and passes it to the page, contents and search-options
 * editors through NavigationHelper, so every editor opened from here works on that same project
 * object. Saving writes the project back to its stored file name and reports the outcome in a
 * message panel that the close button hides.
 */
using System.Windows;
using System.Windows.Controls;
using helpwriterlibrary;

namespace HelpEditor
{
    public sealed partial class MainMenuControl : UserControl
    {
        /// <summary>
        /// The default instance means a failed load in the filename constructor still leaves a
        /// non-null project for the buttons to use.
        /// </summary>
        private HWProject project = new HWProject();

        public MainMenuControl(HWProject aHWp)
        {
            InitializeComponent();
            project = aHWp;
        }

        /// <summary>
        /// Opens a .hwpj file; when it can't be read, the menu keeps an empty project.
        /// </summary>
        public MainMenuControl(string filename)
        {
            InitializeComponent();
            try
            {
                project = new HWProject(filename);
            }
            catch
            {
                ShowMessage("The project " + filename + " could not be opened.");
            }
        }

        private void PagesButton_Click(object sender, RoutedEventArgs e)
        {
            NavigationHelper.Navigate(new PageEditor2(project));
        }

        private void TocButton_Click(object sender, RoutedEventArgs e)
        {
            NavigationHelper.Navigate(new TocEditorControl(project));
        }

        private void PropertiesButton_Click(object sender, RoutedEventArgs e)
        {
            NavigationHelper.Navigate(new SearchOptionsControl(project));
        }

        /// <summary>
        /// A project with no file yet goes to setup to choose one.
        /// </summary>
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (project.GetFileName() == string.Empty)
                {
                    NavigationHelper.Navigate(new ProjectSetup(project, true));
                    // Returning here skips Save, so nothing is written until the project has a
                    // file name.
                    return;
                }
                project.Save(project.GetFileName());
                ShowMessage("The project was saved.");
            }
            catch
            {
                // Any exception, whether from reading the file name or from saving, ends here.
                ShowMessage("The project could not be saved.");
            }
        }

        private void CloseMessageButton_Click(object sender, RoutedEventArgs e)
        {
            // Hidden still reserves the panel's layout space.
            MessagePanel.Visibility = Visibility.Hidden;
        }

        private void ShowMessage(string message)
        {
            MessageText.Text = message;
            MessagePanel.Visibility = Visibility.Visible;
        }
    }
}
