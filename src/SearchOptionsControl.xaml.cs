/*
 * Lets the user pick a project's search, index, language and default page, then writes the choices
 * back to the project and returns to the main menu. FillOptions loads the combo boxes before the
 * constructor selects the project's current values. OK applies each setter in turn, while Cancel
 * leaves the project untouched.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using helpwriterlibrary;

namespace HelpEditor
{
    public sealed partial class SearchOptionsControl : UserControl
    {
        private HWProject project = new HWProject();

        public SearchOptionsControl()
        {
            InitializeComponent();
            // Without a project argument FillOptions is never called, so every combo stays empty.
            project = new HWProject();
        }

        public SearchOptionsControl(HWProject aHWp)
        {
            InitializeComponent();
            project = aHWp;
            // Items must exist before SelectedItem is set, since a selection is looked up among
            // the combo's items.
            FillOptions();
            try
            {
                SearchComboBox.SelectedItem = project.GetSearch();
                DefaultPageComboBox.SelectedItem = project.GetDefaultPage();
                // The language combo holds input-language objects, so the project's stored string
                // is applied through Text rather than SelectedItem.
                LanguageComboBox.Text = project.GetLanguage();
                IndexComboBox.SelectedItem = project.GetIndex();
            }
            catch
            {
            }
        }

        private void FillOptions()
        {
            SearchComboBox.Items.Add("internal");
            SearchComboBox.Items.Add("external");
            IndexComboBox.Items.Add("internal");
            IndexComboBox.Items.Add("external");
            LanguageComboBox.ItemsSource = System.Windows.Input.InputLanguageManager.Current.AvailableInputLanguages;
            LanguageComboBox.SelectedIndex = 0;
            foreach (string item in project.gettitles())
            {
                DefaultPageComboBox.Items.Add(item);
            }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Setters run in order, so if one throws, the earlier ones have already changed the
            // project; either way the user is returned to the main menu.
            try
            {
                // A combo with no selection, such as the default page of a project without pages,
                // keeps the project's current value.
                project.SetDefaultPage((DefaultPageComboBox.SelectedValue ?? project.GetDefaultPage()).ToString());
                project.SetLanguage(LanguageComboBox.Text);
                project.SetSearch((SearchComboBox.SelectedValue ?? project.GetSearch()).ToString());
                project.SetIndex((IndexComboBox.SelectedValue ?? project.GetIndex()).ToString());
                NavigationHelper.Navigate(new MainMenuControl(project));
            }
            catch
            {
                NavigationHelper.Navigate(new MainMenuControl(project));
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            NavigationHelper.Navigate(new MainMenuControl(project));
        }
    }
}
