using System;
using System.IO;

namespace helpwriterlibrary
{
    /// <summary>
    /// Tells whether a project has been set up on this computer. ProjectSetup records that as a
    /// small file under HelpEditor in the user's application-data folder.
    /// </summary>
    public class StartupChecker
    {
        private static StartupChecker instance;

        private readonly string setupfile;

        internal StartupChecker(string folder)
        {
            setupfile = Path.Combine(folder, "HelpEditor", "setup");
        }

        public static StartupChecker GetInstance()
        {
            return instance ??= new StartupChecker(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
        }

        public bool startup()
        {
            return File.Exists(setupfile);
        }

        public void recordsetup()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(setupfile));
            File.WriteAllText(setupfile, string.Empty);
        }
    }
}
