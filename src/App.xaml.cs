/*
 * Defines the WPF application object, whose constructor adds no behavior.
 */
using System.Windows;

namespace HelpEditor
{
    public sealed partial class App : Application
    {
        public App()
        {
        }
    }
}
