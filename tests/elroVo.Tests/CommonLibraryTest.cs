using System;
using System.IO;
using System.Xml;
using Selnevel.iW.Common.Library.Control;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Exception;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Lock;
using Selnevel.iW.Common.Library.Log;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The common library (189): settings files, unit conversion, drawing locks and logging.
    /// </summary>
    [Collection("CIwLib")]
    public class CommonLibraryTest : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "CommonLibraryTest_" + Guid.NewGuid().ToString("N"));

        public CommonLibraryTest()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            Directory.Delete(m_folder, true);
        }

        private static XmlDocument settings(string i_value)
        {
            var document = new XmlDocument();
            document.LoadXml("<Settings><Zoom>" + i_value + "</Zoom></Settings>");
            return document;
        }

        [Fact]
        public void SavedSettingsFileLoadsBackAndKeepsABackup()
        {
            string path = Path.Combine(m_folder, "UserSettings.xml");
            CIwFile.Save(settings("100"), path);
            CIwFile.Save(settings("150"), path);

            XmlDocument loaded = null;
            CIwFile.Load(ref loaded, path);

            Assert.Equal("150", loaded.SelectSingleNode("/Settings/Zoom").InnerText);
            Assert.True(File.Exists(Path.Combine(m_folder, "UserSettings_bak.xml")));
            Assert.Empty(Directory.GetFiles(m_folder, "*.tmp"));
        }

        [Fact]
        public void BrokenSettingsFileIsRestoredFromItsBackupOnlyWhenAsked()
        {
            string path = Path.Combine(m_folder, "UserSettings.xml");
            CIwFile.Save(settings("150"), path);
            var document = new XmlDocument();
            CIwFile.Load(ref document, path);
            File.WriteAllText(path, "<Settings><Zoom>1");

            Assert.Throws<XmlException>(() => CIwFile.Load(ref document, path, false));

            CIwFile.Load(ref document, path);
            Assert.Equal("150", document.SelectSingleNode("/Settings/Zoom").InnerText);
            Assert.Equal("150", XmlTextOf(path));
        }

        private static string XmlTextOf(string i_path)
        {
            var document = new XmlDocument();
            document.Load(i_path);
            return document.SelectSingleNode("/Settings/Zoom").InnerText;
        }

        [Fact]
        public void A4PaperConvertsToPointsAndScreenPixels()
        {
            int widthPt = CIwUnitConverter.MmToPt(210);

            Assert.Equal(595.28, CIwTypeConverter.FixedToDouble(widthPt), 2);
            Assert.Equal(793.70, CIwUnitConverter.PtToDevPixel(widthPt), 2);
            Assert.Equal(210.0, CIwUnitConverter.PtToMm(widthPt), 3);
            Assert.Equal(CIwTypeConverter.Int32ToFixed(3), CIwTypeConverter.DoubleToFixed(3.0));
        }

        [Fact]
        public void ALockedDrawingCannotBeLockedByAnotherClientUntilUnlocked()
        {
            string drawing = Path.Combine(m_folder, "plan.iwd");
            File.WriteAllText(drawing, "drawing");

            using (var first = new CIwLockManagerImpl(drawing))
            using (var second = new CIwLockManagerImpl(drawing))
            {
                first.Lock("Cabinet");
                Assert.Equal(Environment.UserName, first.ReadLockInfo().User);

                var locked = Assert.Throws<CIwItemLockedException>(() => second.Lock());
                Assert.Equal(DtLockType.LockFile, locked.LockType);

                first.Unlock();
                second.Lock();
                second.Unlock();
            }
            Assert.False(File.Exists(drawing + ".~lock"));
        }

        [Fact]
        public void ALeftoverLockFileDoesNotLetADrawingInUseBeLocked()
        {
            string drawing = Path.Combine(m_folder, "plan.iwd");
            File.WriteAllText(drawing, "drawing");
            File.WriteAllText(drawing + ".~lock", "");

            using (new FileStream(drawing, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
            using (var manager = new CIwLockManagerImpl(drawing))
            {
                var locked = Assert.Throws<CIwItemLockedException>(() => manager.Lock());
                Assert.Equal(DtLockType.OriginalFile, locked.LockType);
            }
        }

        [Fact]
        public void ErrorsAreWrittenToTheLogOnlyWhileTheLibraryIsInitialized()
        {
            string logFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".cniwlib2", "Log", "cniwlib2.log");
            string marker = Guid.NewGuid().ToString("N");

            CIwLogManager.GetLogger("CommonLibraryTest").LogError("before {0}", marker);
            CIwLib.Initialize();
            try
            {
                CIwLogger logger = CIwLogManager.GetLogger("CommonLibraryTest");
                logger.LogError("Save failed at 100% {0}", marker);
                CIwLogManager.LogForceFlush();
            }
            finally
            {
                CIwLib.Shutdown();
            }

            string log = File.ReadAllText(logFile);
            Assert.Contains("CommonLibraryTest\tERROR\t", log);
            Assert.Contains("Save failed at 100% " + marker, log);
            Assert.DoesNotContain("before " + marker, log);
        }
    }
}
