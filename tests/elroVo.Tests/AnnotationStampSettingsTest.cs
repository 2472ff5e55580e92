using System;
using System.IO;
using System.Xml;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.iW.Common.Library.Data;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The annotation editor's stamp list (093 CDtStampControl): on start, the user's UserStamp.xml is merged with the
    /// installed DefaultStamp.xml into the editor's working copy; a file that cannot be read leaves an empty working copy.
    /// </summary>
    public class AnnotationStampSettingsTest
    {
        [Fact]
        public void Initialize_NewDefaultStampIsAddedAndEveryStampGetsItsVisibility()
        {
            withStampFiles(stampFile("<Stamp StampId=\"D2\" Stamps=\"Default\" IsVisible=\"False\"><Name>Approved</Name></Stamp>"),
                stampFile("<Version>1.0</Version><Stamp StampId=\"U1\" Stamps=\"User\"><Name>Mine</Name></Stamp>"),
                delegate(IDtStampControl control, string i_temporaryFolder)
            {
                control.Initialize(i_temporaryFolder);

                XmlNodeList stamps = loadXml(control.GetTemporaryStampFileName()).SelectNodes("elroVoStamp/Stamp");
                Assert.Equal(2, stamps.Count);
                Assert.Equal(new[] { "U1", "True" }, new[] { stamps[0].Attributes["StampId"].Value, stamps[0].Attributes["IsVisible"].Value });
                Assert.Equal(new[] { "D2", "False" }, new[] { stamps[1].Attributes["StampId"].Value, stamps[1].Attributes["IsVisible"].Value });
                Assert.Equal("Approved", stamps[1].SelectSingleNode("Name").InnerText);
                // The merged list is the editor's working copy; the user's own file keeps what it had.
                Assert.Single(loadXml(control.GetUserStampFileName()).SelectNodes("elroVoStamp/Stamp"));
            });
        }

        [Fact]
        public void Initialize_UnreadableUserFile_ThrowsXmlErrorAndLeavesAnEmptyWorkingCopy()
        {
            withStampFiles(stampFile(""), "<elroVoStamp><Stamp", delegate(IDtStampControl control, string i_temporaryFolder)
            {
                // The stamp dialog (089) tells the user of the broken file from the exception; the editor goes on with an
                // empty working copy.
                Assert.Throws<XmlException>(() => control.Initialize(i_temporaryFolder));

                control.FindStampData();
                Assert.Null(control.NextStampData());
            });
        }

        /// <summary>Runs a job on a stamp control with the given default and user files, as the installer and an earlier start leave them.</summary>
        private static void withStampFiles(string i_default, string i_user, Action<IDtStampControl, string> i_job)
        {
            string defaultPath = Path.Combine(CIwAppEnvironment.GetCommonAppDataPath("Annotation", LocaleType.Neutral), "DefaultStamp.xml");
            string userFolder = CIwAppEnvironment.GetLocalAppDataPath("Annotation", LocaleType.Neutral);
            string userPath = Path.Combine(userFolder, "UserStamp.xml");
            string temporaryFolder = Path.Combine(Path.GetTempPath(), "stamp-" + Guid.NewGuid().ToString("N"));
            string installed = File.Exists(defaultPath) ? File.ReadAllText(defaultPath) : null;
            Directory.CreateDirectory(temporaryFolder);
            Directory.CreateDirectory(Path.GetDirectoryName(defaultPath));
            Directory.CreateDirectory(userFolder);
            File.Delete(Path.Combine(userFolder, "StampImpression.xml"));
            try
            {
                File.WriteAllText(defaultPath, i_default);
                File.WriteAllText(userPath, i_user);
                i_job(new CDtStampControl(), temporaryFolder);
            }
            finally
            {
                File.Delete(userPath);
                Directory.Delete(temporaryFolder, true);
                if (installed == null)
                {
                    File.Delete(defaultPath);
                }
                else
                {
                    File.WriteAllText(defaultPath, installed);
                }
            }
        }

        private static string stampFile(string i_stamps)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><!DOCTYPE elroVoStamp [<!ELEMENT Stamp ANY><!ATTLIST Stamp StampId ID #REQUIRED>]>"
                + "<elroVoStamp xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\">" + i_stamps + "</elroVoStamp>";
        }

        private static XmlDocument loadXml(string i_path)
        {
            var document = new XmlDocument();
            document.Load(i_path);
            return document;
        }
    }
}
