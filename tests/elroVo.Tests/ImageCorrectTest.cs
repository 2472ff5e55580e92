using System;
using System.IO;
using Selnevel.elroVo.DocumentModel.ImageEdit;
using Selnevel.elroVo.Editor.Integrate.Editor.Configuration;
using Selnevel.iW.Common.Library.Data;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The correction request of one page that the image correction hands to the processor (the
    /// processor itself reads the page through WPF imaging and the SWAT engine, neither of which runs here),
    /// and the editor's saved image correction settings.
    /// </summary>
    public class ImageCorrectTest
    {
        [Fact]
        public void OrientationIsDetectedFirstOnlyWhenTheCallerTurnsTheAutomaticRotationOff()
        {
            var data = new CDtCorrectInformationData { TargetCorrect = DtCorrectMethod.Orientation | DtCorrectMethod.Despeckle };
            Assert.False(data.NeedRotateDetection());

            data.IsAutoRotateDetection = false;
            Assert.True(data.NeedRotateDetection());

            // A colour page drops only the black-and-white correction.
            data.RemoveBlackWhiteImageCorrect();
            Assert.Equal(DtCorrectMethod.Orientation, data.TargetCorrect);
            Assert.False(data.HasBlackWhiteImageCorrect());
        }

        [Fact]
        public void TheDespeckleRangeAndSizeSavedOverASettingsFileWithoutADespeckleEntryAreReadBack()
        {
            // The editor's own file, named as its configurator (004 CDtImageCorrectSettingConfigurator) names it.
            string path = Path.Combine(CIwAppEnvironment.GetLocalAppDataPath("IntegrateEditor", LocaleType.Current), "ImageCorrectSetting.xml");
            string before = File.Exists(path) ? File.ReadAllText(path) : null;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // A saved file that holds no despeckle entry yet.
            File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><ImageCorrectSetting><Version>1.0.0</Version><Deskew>True</Deskew></ImageCorrectSetting>");
            try
            {
                // The despeckle dialog's save and its next load, each through a new configurator (an internal class).
                Type configurator = typeof(CDtUserOperationKeeper).Assembly.GetType("Selnevel.elroVo.Editor.Integrate.Editor.Configuration.CDtImageCorrectSettingConfigurator");
                object saving = Activator.CreateInstance(configurator, true);
                configurator.GetProperty("DepskleSize").SetValue(saving, 3);
                configurator.GetProperty("DepskleRange").SetValue(saving, 5);
                configurator.GetMethod("SaveSetting").Invoke(saving, null);

                object loaded = Activator.CreateInstance(configurator, true);
                Assert.Equal(3, configurator.GetProperty("DepskleSize").GetValue(loaded));
                Assert.Equal(5, configurator.GetProperty("DepskleRange").GetValue(loaded));
            }
            finally
            {
                if (before == null)
                {
                    File.Delete(path);
                }
                else
                {
                    File.WriteAllText(path, before);
                }
            }
        }
    }
}
