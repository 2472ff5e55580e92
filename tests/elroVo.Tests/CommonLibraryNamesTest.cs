using System;
using System.IO;
using Selnevel.iW.Common.Library.Control;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The common library (189): the language folders of the app data and the comment-log levels.
    /// </summary>
    [Collection("CIwLib")]
    public class CommonLibraryNamesTest
    {
        [Fact]
        public void TheLanguageNeutralSettingsFolderOfAComponentIsNamedNeutral()
        {
            string path = CIwAppEnvironment.GetLocalAppDataPath("Viewer", LocaleType.Neutral);

            Assert.EndsWith(Path.DirectorySeparatorChar + "Viewer" + Path.DirectorySeparatorChar + "Neutral", path);
            Assert.StartsWith(CIwAppEnvironment.GetAppDataRootPath(AppDataType.Local), path);
        }

        [Fact]
        public void ACommentIsWrittenOnlyWhenItsLevelIsSwitchedOn()
        {
            string logFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".cniwlib2", "Log", "cniwlib2.log");
            string marker = Guid.NewGuid().ToString("N");

            CIwLib.Initialize();
            try
            {
                // The stand-in switches on comment level 1 only.
                CIwLogger logger = CIwLogManager.GetLogger("CommonLibraryNamesTest");
                logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "caution {0}", marker);
                logger.LogComment(CIwLogLevel.LL_RELEASE, "release {0}", marker);
                logger.LogComment(CIwLogger.LogLevel.Debug, "debug {0}", marker);
                CIwLogManager.LogForceFlush();
            }
            finally
            {
                CIwLib.Shutdown();
            }

            string log = File.ReadAllText(logFile);
            Assert.Contains("caution " + marker, log);
            Assert.Contains("release " + marker, log);
            Assert.DoesNotContain("debug " + marker, log);
        }
    }
}
