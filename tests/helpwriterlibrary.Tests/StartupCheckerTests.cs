using System;
using System.IO;
using helpwriterlibrary;
using Xunit;

namespace helpwriterlibrary.Tests
{
    public class StartupCheckerTests
    {
        [Fact]
        public void StartupIsTrueOnceASetupIsRecorded()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            StartupChecker checker = new StartupChecker(folder);
            Assert.False(checker.startup());
            checker.recordsetup();
            Assert.True(checker.startup());
            Directory.Delete(folder, true);
        }
    }
}
