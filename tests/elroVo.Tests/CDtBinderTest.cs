using System;
using System.IO;
using System.Text;
using Selnevel.elroVo.Common.BinderTK;
using Selnevel.iW.Common.Exception;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The binder container that .iwb binders and the settings export/import packages are saved and opened through.
    /// </summary>
    public class CDtBinderTest : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "CDtBinderTest_" + Guid.NewGuid().ToString("N"));

        public CDtBinderTest()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            Directory.Delete(m_folder, true);
        }

        private string writeSource(string i_name, string i_text)
        {
            string path = Path.Combine(m_folder, i_name);
            File.WriteAllText(path, i_text, Encoding.UTF8);
            return path;
        }

        private string readStored(CDtBinder i_binder, string i_storedFilePath)
        {
            string path = Path.Combine(m_folder, "out.tmp");
            i_binder.GetFile(i_storedFilePath, path);
            return File.ReadAllText(path, Encoding.UTF8);
        }

        [Fact]
        public void SavedBinderReopensWithItsStoredFilesAndThumbnailInfo()
        {
            string binderPath = Path.Combine(m_folder, "package.iwb");
            using (CDtBinder binder = new CDtBinder())
            {
                binder.Create();
                binder.SetFile("exportSetting.xml", writeSource("a.xml", "<settings/>"));
                binder.SetFile(@"Config\user.xml", writeSource("b.xml", "user"));
                binder.SetFile("root/Thumbnail/small.jpg", writeSource("c.jpg", "jpeg"));
                CDtStoredFileInfo info = binder.GetStoredFileInfo("root/Thumbnail/small.jpg");
                info.ThumbnailImage = true;
                info.ThumbnailSize = (int)DtThumbnailSize.Size48;
                binder.SetStoredFileInfo("root/Thumbnail/small.jpg", info);
                binder.Save(binderPath);
            }

            using (CDtBinder binder = new CDtBinder())
            {
                binder.Open(binderPath, DtOpenMode.ReadOnly);
                CDtStoredFileArray stored = binder.GetStoredFileArray();
                Assert.Equal(3, stored.Length);
                Assert.Equal(@"Config\user.xml", stored[1].StoredFilePath);
                Assert.Equal("<settings/>", readStored(binder, "exportSetting.xml"));
                Assert.Equal("user", readStored(binder, @"Config\user.xml"));
                CDtStoredFileInfo thumbnail = binder.GetStoredFileInfo("root/Thumbnail/small.jpg");
                Assert.True(thumbnail.ThumbnailImage);
                Assert.Equal(48, thumbnail.ThumbnailSize);
                Assert.Null(binder.GetStoredFileInfo("missing.xml"));
                Assert.Equal(3, Assert.Throws<CIwException>(() => binder.GetFile("missing.xml", Path.Combine(m_folder, "x")))._ReturnCode);
            }
        }

        [Theory]
        [InlineData(DtEncryptionLevel.RC40BitEncryption)]
        [InlineData(DtEncryptionLevel.EncryptionLevelAES256)]
        public void SecureBinderOpensOnlyWithItsPassword(DtEncryptionLevel level)
        {
            string binderPath = Path.Combine(m_folder, "secure.iwb");
            using (CDtBinder binder = new CDtBinder())
            {
                binder.Create();
                binder.SetManuscriptPDF(writeSource("m.pdf", "%PDF-1.4"));
                binder.SaveSecure(binderPath, level, "secret");
            }

            using (CDtBinder binder = new CDtBinder())
            {
                Assert.Equal(16, Assert.Throws<CIwException>(() => binder.Open(binderPath, DtOpenMode.ReadOnly))._ReturnCode);
                Assert.Equal(86, Assert.Throws<CIwException>(() => binder.OpenSecure(binderPath, DtOpenMode.ReadOnly, "wrong"))._ReturnCode);
                binder.OpenSecure(binderPath, DtOpenMode.ReadOnly, "secret");
                Assert.Equal("%PDF-1.4", readStored(binder, "root/PDF/Manuscript.pdf"));
            }
        }

        [Fact]
        public void BinderOpenForWritingOpensElsewhereOnlyReadOnlyAndSavesInPlace()
        {
            string binderPath = Path.Combine(m_folder, "edit.iwb");
            using (CDtBinder binder = new CDtBinder())
            {
                binder.Create();
                binder.SetFile("root/OriginalFiles/a.txt", writeSource("a.txt", "first"));
                binder.Save(binderPath);
            }

            using (CDtBinder editing = new CDtBinder())
            using (CDtBinder other = new CDtBinder())
            {
                editing.Open(binderPath, DtOpenMode.ReadWrite);
                Assert.Equal(18, Assert.Throws<CIwException>(() => other.Open(binderPath, DtOpenMode.ReadWrite))._ReturnCode);
                other.Open(binderPath, DtOpenMode.ReadOnly);

                editing.DeleteStoredFile("root/OriginalFiles/a.txt");
                editing.SetFile("root/OriginalFiles/b.txt", writeSource("b.txt", "second"));
                editing.Save(binderPath);
                editing.Close();

                other.Open(binderPath, DtOpenMode.ReadWrite);
                Assert.Equal(1, other.GetStoredFileArray().Length);
                Assert.Equal("second", readStored(other, "root/OriginalFiles/b.txt"));
            }
        }
    }
}
