/*
 * Sets up the main window and picks its first screen. After trying to set the project language
 * from the current input language, it opens the main menu when StartupChecker's startup() returns
 * true, passing a .hwpj file from the command line if there is one. Otherwise it opens
 * ProjectSetup.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Input;
using helpwriterlibrary;
using System.IO;

namespace HelpEditor
{
	public sealed partial class MainWindow : Window
	{
		private HWProject project = new HWProject();

		public MainWindow()
		{
			InitializeComponent();
			try
			{
				project.SetLanguage(InputLanguageManager.Current.CurrentInputLanguage.ToString());
			}
			catch
			{
			}
			NavigationHelper.MainWindow = this;
			if (StartupChecker.GetInstance().startup())
			{
				string projectFile = GetProjectFileArgument();
				if (projectFile.Equals(string.Empty))
				{
					NavigationHelper.Navigate(new MainMenuControl(project));
				}
				else
				{
					NavigationHelper.Navigate(new MainMenuControl(projectFile));
				}
			}
			else
			{
				NavigationHelper.Navigate(new ProjectSetup(project, false));
			}
		}

		public void SetContent(UserControl content)
		{
			Content = content;
		}

		public void ShowContent(UserControl content, object parameter)
		{
			// Content is replaced before the check, so a control without IParameterized is still
			// shown when the exception is thrown.
			Content = content;
			if (content is IParameterized parameterized)
			{
				parameterized.SetParameter(parameter);
				return;
			}
			throw new ArgumentException("Internal Error, no implementation for passing data in control " + content.Name);
		}

		private string GetProjectFileArgument()
		{
			string[] commandLineArgs = Environment.GetCommandLineArgs();
			// Index 0 is the program itself, so only the first real argument counts; the extension
			// test is case-sensitive, so "a.HWPJ" gives an empty result.
			if (commandLineArgs.Length > 1)
			{
				string path = commandLineArgs[1];
				if (File.Exists(path) && System.IO.Path.GetExtension(path) == ".hwpj")
				{
					return path;
				}
			}
			return string.Empty;
		}
	}
}
