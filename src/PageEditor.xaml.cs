/*
 * Edits one help page of an HWProject. The constructors either start a blank page or load a stored
 * one by title or index, and only SaveButton_Click writes back to the project, through replacepage
 * or AddContent. A heading tree built from getheading lets the user jump to another page. When
 * isModified is set, a jump or Cancel first shows ConfirmGrid, and BackButton then leaves without
 * saving. Errors are shown by swapping MainGrid for ErrorGrid.
 */
using helpwriterlibrary;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace HelpEditor
{
	public sealed partial class PageEditor : System.Windows.Controls.UserControl
	{
		/// <summary>
		/// Set by title edits and keyword changes; when true, Cancel and heading clicks ask before
		/// leaving.
		/// </summary>
		private bool isModified;

		/// <summary>
		/// Chooses where BackButton_Click goes: true after Cancel, for the main menu, and false for
		/// the page of selectedHeading.
		/// </summary>
		private bool returnToMenu;

		/// <summary>
		/// True only when the form holds a stored page, so saving replaces the page at pageIndex
		/// instead of adding one.
		/// </summary>
		private bool isEditing;

		/// <summary>
		/// Guards HeadingItem_Selected against re-entry. Selected bubbles, so a click on a nested
		/// item also runs the handler of every ancestor item. The flag lets only the first and
		/// innermost one set selectedHeading, until the user stays on the page.
		/// </summary>
		private bool isNavigating;

		/// <summary>
		/// Stays -2 for a new page, so containscontentid excludes no page, and only points at a
		/// stored page when isEditing is true.
		/// </summary>
		private int pageIndex = -2;

		private string selectedHeading = string.Empty;

		/// <summary>
		/// Stored body of a loaded page, held until PageEditor_Loaded copies it into BodyTextBox.
		/// </summary>
		private string pageBody = string.Empty;

		private HWProject project = new HWProject();

		public PageEditor()
		{
			InitializeComponent();
		}

		public PageEditor(HWProject project)
		{
			InitializeComponent();
			this.project = project;
			SetupControls();
		}

		public PageEditor(HWProject project, string title)
		{
			InitializeComponent();
			this.project = project;
			SetupControls();
			// findtitle gives -1 for an unknown title, which leaves a blank new page with
			// pageIndex -2.
			int index = this.project.findtitle(title);
			if (index != -1)
			{
				isEditing = true;
				pageIndex = index;
				HWPages page = this.project.getpage(index);
				TitleTextBox.Text = page.GetTitle();
				ParentComboBox.SelectedItem = page.GetParent();
				foreach (string keyword in page.getkeywords())
				{
					KeywordsListBox.Items.Add(keyword);
				}
				IdTextBox.Text = page.GetIDNumber();
				pageBody = page.GetBody();
				// Filling the title raises TitleTextBox_TextChanged, so the flag is cleared after
				// the fields are set.
				isModified = false;
			}
		}

		public PageEditor(HWProject project, int index)
		{
			InitializeComponent();
			this.project = project;
			SetupControls();
			isEditing = true;
			pageIndex = index;
			HWPages page = this.project.getpage(index);
			TitleTextBox.Text = page.GetTitle();
			ParentComboBox.SelectedItem = page.GetParent();
			foreach (string keyword in page.getkeywords())
			{
				KeywordsListBox.Items.Add(keyword);
			}
			IdTextBox.Text = page.GetIDNumber();
			pageBody = page.GetBody();
			isModified = false;
		}

		private void SetupControls()
		{
			HeadingTree.ItemsSource = BuildHeadingTree(project).Items;
			// The root key is the top level, the same root BuildHeadingTree asks getheading for.
			// Index 0 is therefore the default parent.
			ParentComboBox.Items.Add(StringLookup.eh(6621529));
			// Every heading follows the root as a possible parent, so a page can sit under any
			// heading.
			foreach (string item in project.getallheadings())
			{
				ParentComboBox.Items.Add(item);
			}
			ParentComboBox.SelectedIndex = 0;
			ParentComboBox.Text = StringLookup.eh(6621529);
			// Each text box takes the project's language; an unknown culture name throws and is
			// ignored, which leaves the system input language in place.
			try
			{
				InputLanguageManager.SetInputLanguage(KeywordTextBox, System.Globalization.CultureInfo.CreateSpecificCulture(project.GetLanguage()));
				InputLanguageManager.SetInputLanguage(TitleTextBox, System.Globalization.CultureInfo.CreateSpecificCulture(project.GetLanguage()));
				InputLanguageManager.SetInputLanguage(StylesheetTextBox, System.Globalization.CultureInfo.CreateSpecificCulture(project.GetLanguage()));
				InputLanguageManager.SetInputLanguage(BodyTextBox, System.Globalization.CultureInfo.CreateSpecificCulture(project.GetLanguage()));
			}
			catch
			{
			}
		}

		private void CloseErrorButton_Click(object sender, RoutedEventArgs e)
		{
			MainGrid.Visibility = System.Windows.Visibility.Visible;
			ErrorGrid.Visibility = System.Windows.Visibility.Hidden;
		}

		private void ShowError(string message)
		{
			MainGrid.Visibility = System.Windows.Visibility.Hidden;
			ErrorTextBlock.Text = message;
			ErrorGrid.Visibility = System.Windows.Visibility.Visible;
		}

		/// <summary>
		/// Staying also forgets the heading or Cancel that asked, so the next one is taken.
		/// </summary>
		private void DismissConfirmButton_Click(object sender, RoutedEventArgs e)
		{
			isNavigating = false;
			returnToMenu = false;
			ConfirmGrid.Visibility = System.Windows.Visibility.Hidden;
			MainGrid.Visibility = System.Windows.Visibility.Visible;
		}

		/// <summary>
		/// Leaves the page without saving: the project only changes in SaveButton_Click, so unsaved
		/// form edits are dropped.
		/// </summary>
		private void BackButton_Click(object sender, RoutedEventArgs e)
		{
			if (returnToMenu)
			{
				NavigationHelper.Navigate(new MainMenuControl(project));
			}
			else
			{
				NavigationHelper.Navigate(new PageEditor(project, selectedHeading));
			}
		}

		private void TitleTextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			isModified = true;
		}

		private void SaveButton_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				List<string> list = new List<string>();
				foreach (object item in KeywordsListBox.Items)
				{
					list.Add(item.ToString());
				}
				// An empty ID gets a new one from makeContentID; a typed one has its spaces turned
				// into underscores, so "install guide" becomes "install_guide".
				if (IdTextBox.Text.Equals(string.Empty))
				{
					IdTextBox.Text = project.makeContentID();
				}
				else
				{
					IdTextBox.Text = IdTextBox.Text.Replace(' ', '_');
				}
				// The check runs after the ID is normalised, so a typed "a b" clashes with a
				// stored "a_b".
				if (project.containscontentid(IdTextBox.Text, pageIndex))
				{
					ShowError("Contentid is already taken. Change the ID and try again.");
					return;
				}
				HWPages page = new HWPages(TitleTextBox.Text, ParentComboBox.SelectedItem.ToString(), IdTextBox.Text, BodyTextBox.Text, list);
				if (isEditing)
				{
					// If the edited page is the default page, the default moves to the new title
					// before the page is replaced, so a renamed page stays the default.
					if (project.getpage(pageIndex).GetTitle().Equals(project.GetDefaultPage()))
					{
						project.SetDefaultPage(TitleTextBox.Text);
					}
					project.replacepage(pageIndex, page);
				}
				else
				{
					project.AddContent(page);
					// The first page added to a project with no default becomes the default.
					if (project.GetDefaultPage() == string.Empty)
					{
						project.SetDefaultPage(page.GetTitle());
					}
				}
				project.setstylesheet(StylesheetTextBox.Text);
				// After saving, the editor reopens on a blank page instead of the saved one.
				NavigationHelper.Navigate(new PageEditor(project));
			}
			catch
			{
				ShowError("The page could not be save. Check for errors and try again.");
			}
		}

		private void AddKeywordButton_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// An empty box throws into the catch, which says no keyword was entered.
				if (KeywordTextBox.Text == string.Empty)
				{
					throw new ArgumentException();
				}
				KeywordsListBox.Items.Add(KeywordTextBox.Text);
				isModified = true;
				KeywordTextBox.Clear();
			}
			catch
			{
				ShowError("There was no keyword entered");
			}
		}

		private void RemoveKeywordButton_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// With nothing selected SelectedIndex is -1, and RemoveAt throws into the catch.
				isModified = true;
				// isModified is set before RemoveAt, so a failed removal still marks the page as
				// changed.
				KeywordsListBox.Items.RemoveAt(KeywordsListBox.SelectedIndex);
			}
			catch
			{
				ShowError("There was no keyword selected");
			}
		}

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			if (isModified)
			{
				returnToMenu = true;
				ConfirmGrid.Visibility = System.Windows.Visibility.Visible;
				MainGrid.Visibility = System.Windows.Visibility.Hidden;
			}
			else
			{
				NavigationHelper.Navigate(new MainMenuControl(project));
			}
		}

		private void HeadingTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			(HeadingTree.SelectedItem as TreeViewItem).Header.ToString();
		}

		public TreeView BuildHeadingTree(HWProject project)
		{
			TreeView treeView = new TreeView();
			// Top-level headings are the children of the root key; each becomes a subtree built by
			// BuildHeadingItem.
			foreach (string item in project.getheading(StringLookup.eh(6621529)))
			{
				treeView.Items.Add(BuildHeadingItem(project, item));
			}
			return treeView;
		}

		public TreeViewItem BuildHeadingItem(HWProject project, string title)
		{
			TreeViewItem treeViewItem = new TreeViewItem();
			treeViewItem.Header = title;
			treeViewItem.Selected += HeadingItem_Selected;
			// Recurses through getheading for each child title, so the whole subtree is built
			// before the item is returned.
			List<string> children = project.getheading(title);
			if (children.Count > 0)
			{
				foreach (string item in children)
				{
					treeViewItem.Items.Add(BuildHeadingItem(project, item));
				}
			}
			// Children are expanded as well as the item itself, so the tree opens fully.
			ExpandAll(treeViewItem);
			treeViewItem.IsExpanded = true;
			return treeViewItem;
		}

		private void HeadingItem_Selected(object sender, RoutedEventArgs e)
		{
			if (!isNavigating)
			{
				isNavigating = true;
				selectedHeading = (sender as TreeViewItem).Header.ToString();
				// With unsaved changes the confirm screen is shown and selectedHeading waits for
				// BackButton_Click; otherwise the heading's page opens at once.
				if (isModified)
				{
					MainGrid.Visibility = System.Windows.Visibility.Hidden;
					ConfirmGrid.Visibility = System.Windows.Visibility.Visible;
				}
				else
				{
					NavigationHelper.Navigate(new PageEditor(project, selectedHeading));
				}
			}
		}

		private void ExpandAll(TreeViewItem parent)
		{
			foreach (TreeViewItem item in parent.Items)
			{
				if (item != null)
				{
					ExpandAll(item);
					item.IsExpanded = true;
				}
			}
		}

		private void PageEditor_Loaded(object sender, RoutedEventArgs e)
		{
			BodyTextBox.Text = pageBody;
			// The stylesheet comes from the project, not the page, and SaveButton_Click writes it
			// back for the whole project.
			StylesheetTextBox.Text = project.getstylesheet();
		}
	}
}
