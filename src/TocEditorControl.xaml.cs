/*
 * Shows the project's headings as a fully expanded tree and applies table-of-contents edits to the
 * heading the user selects. Those edits are moving it up or down, renaming, editing keywords,
 * deleting, and opening its page in one of two editors. TreeItem_Selected records the selection in
 * selectedItem, selectedIndex and selectedTitle, which the button handlers read. Each handler
 * calls the project, then either rebuilds the tree with RefreshTree or navigates to a fresh
 * TocEditorControl, which drops all selection state. Failures from the project calls or from a
 * missing selection land in catch blocks that report through the shared error panel.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using helpwriterlibrary;

namespace HelpEditor
{
    public sealed partial class TocEditorControl : UserControl
    {
        private HWProject project = new HWProject();

        /// <summary>
        /// Project index of the selected heading, as returned by findtitle; -1 while none is
        /// selected, so the buttons show their messages instead of acting on the first page.
        /// </summary>
        private int selectedIndex = -1;

        /// <summary>
        /// The tree item last recorded by TreeItem_Selected; null until the first click.
        /// </summary>
        private TreeViewItem selectedItem;

        /// <summary>
        /// Set once the innermost Selected event has been recorded, so the bubbling copies from
        /// ancestor items are ignored.
        /// </summary>
        private bool itemSelected = false;

        /// <summary>
        /// Header text captured at selection, used as the old title when renaming and shown on the
        /// rename panel.
        /// </summary>
        private string selectedTitle = string.Empty;

        public TocEditorControl()
        {
            InitializeComponent();
        }

        public TocEditorControl(HWProject aHWp)
        {
            InitializeComponent();
            project = aHWp;
            RefreshTree(true);
        }

        public TocEditorControl(HWProject aHWp, int treeIndex)
        {
            InitializeComponent();
            project = aHWp;
            RefreshTree(true);
            // treeIndex counts top-level headings only and must be below their number, or the
            // indexer throws.
            TocTree.Items.MoveCurrentTo(TocTree.Items[treeIndex]);
        }

        private void MoveUpButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                project.moveuptoc(selectedIndex);
                TocTree.Items.Clear();
                // The heading's index changes after the move, so it is looked up again by header
                // text; with no selection, selectedItem is null and this line throws into the
                // catch.
                selectedIndex = project.findtitle(selectedItem.Header.ToString());
                // Passing false keeps the selected index, and selectedItem, now detached from the
                // rebuilt tree, still names the heading for another move.
                RefreshTree(false);
            }
            catch
            {
                ShowError("Please Select a heading to move");
            }
        }

        /// <summary>
        /// true also clears itemSelected and the selected index; use it when the selected heading
        /// may be gone.
        /// </summary>
        private void RefreshTree(bool select)
        {
            TocTree.Items.Clear();
            // Items are recreated from the project each time, so earlier TreeViewItem references
            // no longer belong to the tree.
            BuildTree(project);
            if (select)
            {
                itemSelected = false;
                selectedIndex = -1;
            }
        }

        public void BuildTree(HWProject HWp)
        {
            // Top-level headings are the ones getheading lists under the root key, the one
            // PageEditor2 gives a top-level page as its parent.
            foreach (string item in HWp.getheading(StringLookup.eh(6621529)))
            {
                TocTree.Items.Add(BuildTreeItem(HWp, item));
            }
        }

        /// <summary>
        /// Builds an item for heading and, recursively, for each heading getheading lists under it,
        /// each wired to TreeItem_Selected and expanded; recursion ends at headings whose list is
        /// empty.
        /// </summary>
        public TreeViewItem BuildTreeItem(HWProject HWp, string heading)
        {
            TreeViewItem treeViewItem = new TreeViewItem();
            treeViewItem.Header = heading;
            treeViewItem.Selected += TreeItem_Selected;
            List<string> children = HWp.getheading(heading);
            if (children.Count > 0)
            {
                foreach (string item in children)
                {
                    treeViewItem.Items.Add(BuildTreeItem(HWp, item));
                }
            }

            ExpandAll(treeViewItem);
            treeViewItem.IsExpanded = true;
            return treeViewItem;
        }

        /// <summary>
        /// TreeViewItem.Selected bubbles from the clicked item up through its ancestors, all
        /// carrying this handler; the flag keeps only the first, innermost call. That call comes
        /// from the clicked item itself, so it clears the flag and each new click is recorded.
        /// </summary>
        private void TreeItem_Selected(object sender, RoutedEventArgs e)
        {
            if (sender == e.OriginalSource)
            {
                itemSelected = false;
            }

            if (!itemSelected)
            {
                itemSelected = true;
                selectedItem = sender as TreeViewItem;
                // The index comes from the header text alone, so headings sharing a title all
                // resolve to whatever findtitle returns for that text.
                selectedIndex = project.findtitle(selectedItem.Header.ToString());
                selectedTitle = selectedItem.Header.ToString();
            }
        }

        /// <summary>
        /// Expands every descendant of t depth-first; t itself is expanded by the caller.
        /// </summary>
        private void ExpandAll(TreeViewItem t)
        {
            foreach (TreeViewItem item in t.Items)
            {
                if (item != null)
                {
                    ExpandAll(item);
                    item.IsExpanded = true;
                }
            }
        }

        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            NavigationHelper.Navigate(new MainMenuControl(project));
        }

        private void MoveDownButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same steps as MoveUpButton_Click: move, look the heading up again by title, then
                // rebuild without clearing the selection.
                project.movedowntoc(selectedIndex);
                TocTree.Items.Clear();
                selectedIndex = project.findtitle(selectedItem.Header.ToString());
                RefreshTree(false);
            }
            catch
            {
                ShowError("Please select a heading to Move");
            }
        }

        private void EditPageButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens PageEditor2 for the page at the selected index, by its title;
                // PageDetailsButton_Click opens PageEditor the same way.
                NavigationHelper.Navigate(new PageEditor2(project, project.getpage(selectedIndex).GetTitle()));
            }
            catch
            {
                ShowError("Please Select a page to edit");
            }
        }

        private void ConfirmRenameButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // selectedTitle is the title captured when the heading was clicked, and the new
                // title is passed exactly as typed.
                project.updatetitle(selectedIndex, selectedTitle, RenameTextBox.Text);
                RenameTextBox.Text = string.Empty;
                RenamePanel.Visibility = Visibility.Hidden;
                // Navigating to a new control rebuilds the tree with the new title and resets
                // every selection field.
                NavigationHelper.Navigate(new TocEditorControl(project));
            }
            catch
            {
                ShowError("Please select a heading to rename");
            }
        }

        private void CancelRenameButton_Click(object sender, RoutedEventArgs e)
        {
            RenameTextBox.Text = string.Empty;
            RenamePanel.Visibility = Visibility.Hidden;
            itemSelected = false;
        }

        private void RenameButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only opens the panel; nothing changes until ConfirmRenameButton_Click.
                RenameLabel.Content = selectedTitle;
                RenamePanel.Visibility = Visibility.Visible;
            }
            catch
            {
                ShowError("Please Select an item to rename");
            }
        }

        private void AddKeywordButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Keywords are only added to the on-screen list; the project sees them when
                // SaveKeywordsButton_Click runs.
                KeywordsList.Items.Add(KeywordTextBox.Text);
                KeywordTextBox.Text = string.Empty;
            }
            catch
            {
                ShowError("Please select a heading before adding Keywords");
            }
        }

        private void RemoveKeywordButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no keyword selected, SelectedIndex is -1, so RemoveAt throws and the catch
                // shows the message.
                KeywordsList.Items.RemoveAt(KeywordsList.SelectedIndex);
            }
            catch
            {
                ShowError("Please Select a key word to delete");
            }
        }

        private void SaveKeywordsButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                List<string> list = new List<string>();
                foreach (object item in KeywordsList.Items)
                {
                    list.Add(item.ToString());
                }

                // The whole list, in display order, is passed for the selected heading, so
                // removals made in the list take effect here too.
                project.changekeywords(selectedIndex, list);
                KeywordsPanel.Visibility = Visibility.Hidden;
                NavigationHelper.Navigate(new TocEditorControl(project));
            }
            catch
            {
                ShowError("Please Select a heading to Add the Keywords to");
            }
        }

        private void CancelKeywordsButton_Click(object sender, RoutedEventArgs e)
        {
            KeywordsPanel.Visibility = Visibility.Hidden;
            KeywordsList.Items.Clear();
            itemSelected = false;
        }

        private void KeywordsButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Appends to KeywordsList; the cancel and save paths are what leave it empty for
                // the next heading.
                foreach (string item in project.getkeywords(selectedIndex))
                {
                    KeywordsList.Items.Add(item);
                }

                KeywordsPanel.Visibility = Visibility.Visible;
            }
            catch
            {
                ShowError("Please select a heading to Add Keywords to");
            }
        }

        private void CloseErrorButton_Click(object sender, RoutedEventArgs e)
        {
            ErrorPanel.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// The same panel also reports successful deletes, not only errors.
        /// </summary>
        private void ShowError(string message)
        {
            ErrorText.Text = message;
            ErrorPanel.Visibility = Visibility.Visible;
        }

        private void CancelDeleteButton_Click(object sender, RoutedEventArgs e)
        {
            DeletePanel.Visibility = Visibility.Hidden;
        }

        private void DeleteAllButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // DeleteAll returns a count that is shown to the user; the selected heading may be
                // gone afterwards, so the tree is rebuilt with the selection cleared.
                int deleted = project.DeleteAll(selectedIndex);
                DeletePanel.Visibility = Visibility.Hidden;
                ShowError("Deleted " + deleted + "Child nodes.");
                RefreshTree(true);
                return;
            }
            catch
            {
                ShowError("Please Select a node to delete");
                return;
            }
        }

        private void DeleteChildrenButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Returns the count shown in the message; as with DeleteAll, the rebuild clears
                // the selection because the heading may be gone.
                int moved = project.DeleteRenameChilds(selectedIndex);
                DeletePanel.Visibility = Visibility.Hidden;
                ShowError("Deleted " + moved + " Child Nodes");
                RefreshTree(true);
                return;
            }
            catch
            {
                ShowError("Please Select a node to delete");
                return;
            }
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A heading with children needs a choice between the two delete handlers, so the
                // panel opens instead; for example, a heading with two child headings shows the
                // panel, and a heading with none is deleted at once.
                if (project.getnumchilds(selectedIndex) > 0)
                {
                    DeletePanel.Visibility = Visibility.Visible;
                    return;
                }

                project.deleteart(selectedIndex);
                ShowError("Deleted item");
                RefreshTree(true);
                return;
            }
            catch
            {
                ShowError("Please Select a node to delete");
                return;
            }
        }

        private void PageDetailsButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                NavigationHelper.Navigate(new PageEditor(project, project.getpage(selectedIndex).GetTitle()));
            }
            catch
            {
                ShowError("Please Select a page to Preview");
            }
        }
    }
}
