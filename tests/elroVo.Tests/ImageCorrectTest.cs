using System;
using System.IO;
using System.Reflection;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.ImageEdit;
using Selnevel.elroVo.DocumentModel.ImageModel;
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

        [Fact]
        public void ATrimmedBitmapHeaderGivesThePixelDataSizeAsItsImageSize()
        {
            // The file and info headers of a 24-bit 100x50 bitmap whose image size field is set (15000).
            byte[] header = new byte[54];
            header[0] = 0x42;
            header[1] = 0x4d;
            BitConverter.GetBytes(40).CopyTo(header, 14);
            BitConverter.GetBytes(100).CopyTo(header, 18);
            BitConverter.GetBytes(50).CopyTo(header, 22);
            BitConverter.GetBytes((ushort)24).CopyTo(header, 28);
            BitConverter.GetBytes(15000u).CopyTo(header, 34);

            // The trim and layout of 175's bitmap editor clone the header to the new size (an internal class).
            Type utility = typeof(CDtCorrectProcessor).Assembly.GetType("Selnevel.elroVo.DocumentModel.ImageEdit.ImageCorrect.Unmanaged.CDtBitmapUtility");
            byte[] clone = (byte[])utility.GetMethod("CloneBitmapHeaderArray", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { header, 10, 3, (ushort)24 });

            // Rows of 10 pixels take 32 bytes, so 3 rows hold 96 bytes; the file is 14 + 40 + 96 bytes long.
            Assert.Equal(96u, BitConverter.ToUInt32(clone, 34));
            Assert.Equal(150u, BitConverter.ToUInt32(clone, 2));
        }

        [Fact]
        public void ACorrectionWhoseBeginFailsEndsTheCacheItBegan()
        {
            // The correction of an image model (an internal class) whose change listener runs out of memory while the
            // begin passes the command's change on.
            Type correctType = typeof(CDtImageCorrectParameter).Assembly.GetType("Selnevel.elroVo.DocumentModel.ImageModel.Internal.CDtImageCorrect");
            object pages = Activator.CreateInstance(correctType.Assembly.GetType("Selnevel.elroVo.DocumentModel.ImageModel.Internal.ImagePage.CDtImagePageManager"), true);
            object history = Activator.CreateInstance(correctType.Assembly.GetType("Selnevel.elroVo.DocumentModel.ImageModel.Internal.Command.CDtImageCommandManager"), true);
            object correct = Activator.CreateInstance(correctType, pages, history);
            int begun = 0, ended = 0;
            correctType.GetEvent("BeginCacheEvent").AddEventHandler(correct, new EventHandler((s, e) => begun++));
            correctType.GetEvent("EndCacheEvent").AddEventHandler(correct, new EventHandler((s, e) => ended++));
            correctType.GetEvent("ChangeEventHandler").AddEventHandler(correct, new Action<CDtChangeEventArgs>(e => { throw new InsufficientMemoryException(); }));

            object executor = correctType.GetMethod("BeginImageCorrect").Invoke(correct, new object[] { new CDtImageCorrectParameter() });

            Assert.Null(executor);
            Assert.Equal(1, begun);
            Assert.Equal(1, ended);
        }
    }
}
