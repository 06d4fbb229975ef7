/*
 * A WPF user control that edits one help page of an HWProject: its title, parent heading,
 * keywords, content ID and HTML body. The constructors fill the form from a page found by title or
 * by index, after initialload has filled the heading tree and the parent list. The body waits in
 * actualtext until UpdateText wraps it and hands it to htmlEditor. Saving, picking a tree item or
 * discarding changes each build a fresh PageEditor2 or MainMenuControl over the same project
 * object. IsTextModified and the editor's changed flag decide whether the unsaved-changes panel
 * appears, and IsReturningToMain tells DiscardChanges where to go.
 */
using DThelpwriterlibrary;
using helpwriterlibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Globalization;
using System.Windows.Threading;

namespace HelpEditor
{
    public sealed partial class PageEditor2 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Set when the form was filled from an existing page, so submit replaces the page at
        /// pagenum instead of adding one, and UpdateText loads the body into the editor.
        /// </summary>
        private bool IsThereAPage;
        private bool IsTextModified;
        private bool IsReturningToMain;
        private bool ItemSelectedChanged;
        private HWProject current = new HWProject();
        /// <summary>
        /// Polls the HTML editor's dialog state once StartDialogTimer runs; StopTimer halts it.
        /// </summary>
        private DispatcherTimer dialogTimer = new DispatcherTimer();
        /// <summary>
        /// Stays -2 when no page was loaded, and submit passes it as is to containscontentid.
        /// </summary>
        private int pagenum = -2;
        /// <summary>
        /// Page body held between construction and UpdateText, which wraps it and pushes it to
        /// htmlEditor.
        /// </summary>
        private string actualtext = string.Empty;
        /// <summary>
        /// Header of the last clicked tree item, kept so DiscardChanges can open that page after
        /// the user confirms.
        /// </summary>
        private string selectedHWpage = string.Empty;

        public PageEditor2()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Opens a blank form for a new page; IsThereAPage stays false, so submit adds the page.
        /// </summary>
        public PageEditor2(HWProject project)
        {
            InitializeComponent();
            current = project;
            initialload();
        }

        public PageEditor2(HWProject project, string contentid)
        {
            InitializeComponent();
            
            current = project;
            initialload();
            
            // A result of -1 leaves the form blank, so the control then acts as it does for a new
            // page.
            int num = current.findtitle(contentid);

            if (num != -1)
            {
                IsThereAPage = true;
                pagenum = num;

                HWPages currentpage = current.getpage(num);

                titleBox.Text = currentpage.GetTitle();

                // The parent string matches one of the heading entries that initialload added to
                // the box.
                parentHeadingBox.SelectedItem = currentpage.GetParent();
               

                foreach (string keyword in currentpage.getkeywords())
                {
                    keywordList.Items.Add(keyword);
                }

                contentIdBox.Text = currentpage.GetIDNumber();
                actualtext = currentpage.GetBody();
                // Cleared after the boxes are filled, because setting their text can raise
                // TextChanged and mark the form as modified.
                IsTextModified = false;

                try
                {
                    // CreateSpecificCulture throws on an unrecognised name; the empty catch lets
                    // the page open with the default input language.
                    InputLanguageManager.SetInputLanguage(keywordInput, CultureInfo.CreateSpecificCulture(project.GetLanguage()));
                    InputLanguageManager.SetInputLanguage(titleBox, CultureInfo.CreateSpecificCulture(project.GetLanguage()));
                }
                catch { }
            }
        }

        /// <summary>
        /// Opens the page at the given index directly, with no not-found check and no
        /// input-language setup.
        /// </summary>
        public PageEditor2(HWProject project,int pagenum)
        {
            InitializeComponent();

            current = project;

            initialload();

            IsThereAPage = true;
            
            this.pagenum = pagenum;

            HWPages currentpage = current.getpage(pagenum);

            titleBox.Text = currentpage.GetTitle();

            parentHeadingBox.SelectedItem = currentpage.GetParent();
            
            foreach (string keyword in currentpage.getkeywords())
            {
                keywordList.Items.Add(keyword);
            }

            contentIdBox.Text = currentpage.GetIDNumber();
            actualtext = currentpage.GetBody();
            IsTextModified = false;
        }
        
                  
        /// <summary>
        /// Fills the heading tree and the parent list. The first parent entry is the same root key
        /// that BuildHeadingTree queries, and it is selected by default.
        /// </summary>
        private void initialload()
        {

            htmlEditor.setgridbackgrounds(Brushes.Black);
            headingTree.ItemsSource = BuildHeadingTree(current).Items;
            parentHeadingBox.Items.Add(StringLookup.eh(6621529));
            foreach (string str in current.getallheadings())
            {
                parentHeadingBox.Items.Add(str);
            }
            parentHeadingBox.SelectedIndex = 0;
            parentHeadingBox.Text =StringLookup.eh(6621529);

        }
        
        /// <summary>
        /// Opens the help viewer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenHelpViewer(object sender, RoutedEventArgs e)
        {
            new HelpViewer().ShowDialog();
        }
        
        /// <summary>
        /// Saves the edit page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void submit(object sender, RoutedEventArgs e)
        {
            try
            {
                List<string> keywordsline = new List<string>();
                // Switched to WYSIWYG mode before HTMLsource is read for the new page.
                htmlEditor.gowysiwyg();

                foreach (var lvItem in keywordList.Items)
                {
                    keywordsline.Add(lvItem.ToString());
                }

                // An empty ID is generated by the project; otherwise spaces become underscores, so
                // "getting started" is saved as "getting_started".
                if (contentIdBox.Text.Equals(string.Empty))
                {
                    contentIdBox.Text = current.makeContentID();
                }
                else
                {
                    contentIdBox.Text = contentIdBox.Text.Replace(' ', '_');                    
                }

                // A clashing ID shows a message and returns before anything in the project
                // changes; the current pagenum is passed along with the ID.
                if (current.containscontentid(contentIdBox.Text, pagenum))
                {
                    ShowMessage(StringLookup.eh(6621556));
                    return;
                }

                // If no parent is selected, SelectedItem.ToString throws here and the catch shows
                // the generic error.
                HWPages temppage = new HWPages(titleBox.Text, parentHeadingBox.SelectedItem.ToString(),
                    contentIdBox.Text, htmlEditor.HTMLsource, keywordsline);
                
                if (IsThereAPage)
                {
                    // The old title is compared before replacepage overwrites it, so a renamed
                    // default page stays the default under its new title.
                    if (current.getpage(pagenum).GetTitle().Equals(current.GetDefaultPage()))
                    {
                        current.SetDefaultPage(titleBox.Text);
                    }

                    current.replacepage(pagenum, temppage);
                }
                else
                {
                    current.AddContent(temppage);

                    // The first page added to a project with no default page becomes the default.
                    if (current.GetDefaultPage() == string.Empty)
                    {
                        current.SetDefaultPage(temppage.GetTitle());
                    }
                }
                
                // Reloads a blank editor, so the form clears and the tree is rebuilt with the
                // saved page.
                NavigationHelper.Navigate(new PageEditor2(current));
                
            }
            catch
            {
                ShowMessage(StringLookup.eh(6621605));
            }
        }

        /// <summary>
        /// Method to add keyword to list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Add_keyword(object sender, RoutedEventArgs e)
        {
            try
            {
                // An empty box throws into the catch, which says no keyword was entered.
                if (keywordInput.Text == string.Empty)
                {
                    throw new ArgumentException();
                }
                keywordList.Items.Add(keywordInput.Text);
                IsTextModified = true;
                keywordInput.Clear();
            }
            catch
            {
                ShowMessage(StringLookup.eh(6621188));
            }
        }

        /// <summary>
        /// Method to remove keyword from list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Remove_keyword(object sender, RoutedEventArgs e)
        {
            
            try
            {
                IsTextModified = true;
                // With nothing selected, SelectedIndex is -1 and RemoveAt throws, which shows the
                // message; IsTextModified is already set by then.
                keywordList.Items.RemoveAt(keywordList.SelectedIndex);
            }
            catch
            {
                ShowMessage(StringLookup.eh(6621251));
            }
        }

        private void return_to_main(object sender, RoutedEventArgs e)
        {
            // Unsaved work is either a form edit or a change reported by the HTML editor.
            if (IsTextModified || htmlEditor.getchanged())
            {
                        // Tells DiscardChanges to go to the main menu instead of the selected page.
                        IsReturningToMain = true;
                        unsavedChangesPanel.Visibility = Visibility.Visible;
                        contentGrid.Visibility = Visibility.Hidden;                       

            }
            else
            {
                NavigationHelper.Navigate(new MainMenuControl(current));
            }
        }
        
        private void selected_changed(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            (headingTree.SelectedItem as TreeViewItem).Header.ToString();
        }

        /// <summary>
        /// Builds a treeview of headings
        /// </summary>
        /// <param name="hwp"></param>
        public TreeView BuildHeadingTree(HWProject hwp)
        {
            TreeView temphead = new TreeView();

            foreach (string str in hwp.getheading(StringLookup.eh(6621529)))
            {
                temphead.Items.Add(BuildHeadingItem(hwp, str));
            }

            return temphead;
        }

        /// <summary>
        /// Builds one heading item depth-first, adding an item for each child heading and hooking
        /// Selected on every item so any level can be clicked.
        /// </summary>
        public TreeViewItem BuildHeadingItem(HWProject hwp, string heading)
        {
            TreeViewItem temptreeview = new TreeViewItem();
            temptreeview.Header = heading;
            temptreeview.Selected += HeadingItem_Selected;
            List<string> temphwlist = hwp.getheading(heading);

            if (temphwlist.Count > 0)
            {
                foreach (string str in temphwlist)
                {
                    temptreeview.Items.Add(BuildHeadingItem(hwp, str));
                }

            }

            // Expands every nested item below this one, and the item itself is expanded next, so
            // the whole tree shows open.
            HeadingLevelOpenLoop(temptreeview);
            temptreeview.IsExpanded = true;
            return temptreeview;
        }

        private void HeadingItem_Selected(object sender, RoutedEventArgs e)
        {
            // Only the first call is handled, which is the item actually clicked; KeepEditing clears
            // the flag when the user keeps editing.
            if (!ItemSelectedChanged)
            {
                ItemSelectedChanged = true;
                
                // The header text is the title that the new editor looks up to open the page.
                selectedHWpage = (sender as TreeViewItem).Header.ToString();
                
                if (htmlEditor.getchanged() || IsTextModified)
                {
                    unsavedChangesPanel.Visibility = Visibility.Visible;
                    contentGrid.Visibility = Visibility.Hidden;
                }
                else
                {
                    NavigationHelper.Navigate(new PageEditor2(current, selectedHWpage));                    
                }
                
            }
        }

        /// <summary>
        /// Walks the items recursively and expands each non-null child after its own children.
        /// </summary>
        private void HeadingLevelOpenLoop(TreeViewItem temp)
        {
            foreach (TreeViewItem temp2 in temp.Items)
            {
                if (temp2 != null)
                {

                    HeadingLevelOpenLoop(temp2);
                    temp2.IsExpanded = true;

                }
            }
        }

        /// <summary>
        /// Each load wraps the body in the two lookup strings, but only an existing page is pushed
        /// into the editor.
        /// </summary>
        private void UpdateText(object sender, RoutedEventArgs e)
        {
            actualtext = StringLookup.eh(6621360) + actualtext + StringLookup.eh(6621354);

            if (IsThereAPage)
            {
                htmlEditor.setHTML(actualtext);
            }

            if (current.getstylesheet() != string.Empty)
            {
                ApplyStylesheet();
            }

            StartDialogTimer();
            
            // Both flags are cleared last, so loading the HTML and the stylesheet does not count
            // as an edit.
            htmlEditor.setchanged(false);
            IsTextModified = false;
        }
              
        private void StartDialogTimer()
        {
            // The TimeSpan(long) constructor counts 100-nanosecond ticks, so 200 ticks is an
            // interval of 20 microseconds.
            dialogTimer.Interval = new TimeSpan(200);
            // Removed first, so a second load does not add the handler twice.
            dialogTimer.Tick -= iscontrolClosed;
            dialogTimer.Tick += iscontrolClosed;
            dialogTimer.IsEnabled = true;
            dialogTimer.Start();
        }
        /// <summary>
        /// A running timer is held by the dispatcher, so it stops when the editor leaves the
        /// window; UpdateText starts it again on the next load.
        /// </summary>
        private void StopTimer(object sender, RoutedEventArgs e)
        {
            dialogTimer.Stop();
        }

        /// <summary>
        /// Disables overlayGrid while the HTML editor reports an open dialog and enables it again
        /// otherwise, checked on every tick.
        /// </summary>
        private void iscontrolClosed(object sender, EventArgs e)
        {
            if (htmlEditor.IsDialogOpen())
            {
                overlayGrid.IsEnabled = false;
            }
            else
            {
                overlayGrid.IsEnabled = true;
            }
        }

        public void ApplyStylesheet()
        {
            try
            {
                // A stylesheet that fails to apply is ignored, and the page shows unstyled.
                htmlEditor.AddCSS(current.getstylesheet());

            }
            catch { }
        }

        /// <summary>
        /// Brings the editor back into view and hides the panel that ShowMessage opened.
        /// </summary>
        private void CloseMessage(object sender, RoutedEventArgs e)
        {
            
                contentGrid.Visibility = Visibility.Visible;
                messagePanel.Visibility = Visibility.Hidden;
            
        }
                
        private void ShowMessage(string message)
        {
            // The message panel shares the editor's cell, so the editor is hidden while it shows;
            // CloseMessage restores it.
            contentGrid.Visibility = Visibility.Hidden;
            messageText.Text = message;
            messagePanel.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Keeping on editing forgets the tree selection or return that asked, so the next one is
        /// taken.
        /// </summary>
        private void KeepEditing(object sender, RoutedEventArgs e)
        {
            ItemSelectedChanged = false;
            IsReturningToMain = false;
            unsavedChangesPanel.Visibility = Visibility.Hidden;
            contentGrid.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Nothing is saved here: the new control reads the project as it stands, so edits in this
        /// form are dropped.
        /// </summary>
        private void DiscardChanges(object sender, RoutedEventArgs e)
        {
            if (!IsReturningToMain)
            {
                NavigationHelper.Navigate(new PageEditor2(current, selectedHWpage));
            }
            else
            {
                NavigationHelper.Navigate(new MainMenuControl(current));
            }
            
        }

        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any change in a hooked text box marks the form as having unsaved work.
            IsTextModified = true;
        }
    }
}
