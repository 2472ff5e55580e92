using System;
using System.Collections.Generic;
using System.Linq;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// Rules of the browser's view-model logic (113) that pasting documents between cabinets and the monitor folder
    /// setting dialog rest on.
    /// </summary>
    public class BrowserLogicTest
    {
        private static CDtItemProperty property(string i_name, Type i_format, DtTextType i_textType, DtPropertyOwner i_owner)
        {
            return new CDtItemProperty("Ext." + i_name, i_format, null, i_name) { DisplayName = i_name, TextType = i_textType, Owner = i_owner };
        }

        [Fact]
        public void PastedFileExtensionPropertiesPairByNameFormatAndTextTypeOnly()
        {
            var source = new List<CDtItemProperty> { property("Title", typeof(string), DtTextType.String, DtPropertyOwner.FILE), property("Amount", typeof(decimal), DtTextType.None, DtPropertyOwner.FILE) };
            // The destination names differ in case only; its folder-owned property is not a file property.
            var dest = new List<CDtItemProperty> { property("AMOUNT", typeof(decimal), DtTextType.None, DtPropertyOwner.FILE), property("title", typeof(string), DtTextType.String, DtPropertyOwner.FILE), property("Box", typeof(string), DtTextType.String, DtPropertyOwner.FOLDER) };
            var pairs = new Dictionary<CDtItemProperty, CDtItemProperty>();
            Assert.True(CDtCopyMoveCheckCommon.CheckSameExtensionProperties(DtPropertyOwner.FILE, source, dest, pairs, new List<CDtItemProperty>(), false));
            Assert.Same(dest[1], pairs[source[0]]);
            Assert.Same(dest[0], pairs[source[1]]);

            // A destination title of note text is another property: no match, and no half-built pairs are left.
            dest[1].TextType = DtTextType.Note;
            pairs.Clear();
            Assert.False(CDtCopyMoveCheckCommon.CheckSameExtensionProperties(DtPropertyOwner.FILE, source, dest, pairs, new List<CDtItemProperty>(), false));
            Assert.Empty(pairs);
        }

        [Fact]
        public void AFolderInsideAnEarlierSelectedFolderIsCopiedOnlyWithIt()
        {
            // "/a/c" lies inside "/a"; the unrelated "/b" stored after "/a" must not bring it back.
            var items = new List<CDtCopyItemData> { new CDtCopyItemData("/a", DtFileType.Folder), new CDtCopyItemData("/b", DtFileType.Folder), new CDtCopyItemData("/a/c", DtFileType.Folder) };
            Assert.Equal(new[] { "/a", "/b" }, CDtCopyMoveCommon.MergeCopyMoveData(items).Select(i => i.FilePath));
        }

        [Fact]
        public void PastingIntoANarrowerPropertyIsReportedAsValueLoss()
        {
            // Note text into single text always loses text.
            Assert.True(CDtCopyMoveCheckCommon.CheckValueLossExtensionProperty(property("A", typeof(string), DtTextType.Note, DtPropertyOwner.FILE), null, property("A", typeof(string), DtTextType.String, DtPropertyOwner.FILE), null));
            // A date with time into a date-only property loses the time; a date-only date does not.
            var dateTime = property("D", typeof(DateTime), DtTextType.None, DtPropertyOwner.FILE);
            var dateOnly = property("D", typeof(DateTime), DtTextType.None, DtPropertyOwner.FILE);
            dateOnly.DateOnly = true;
            Assert.True(CDtCopyMoveCheckCommon.CheckValueLossExtensionProperty(dateTime, null, dateOnly, null));
            Assert.False(CDtCopyMoveCheckCommon.CheckValueLossExtensionProperty(dateOnly, null, dateOnly.Clone(), null));
            // Decimals keep their value only with the same digits and the same decimal places.
            var dec10_2 = property("N", typeof(decimal), DtTextType.None, DtPropertyOwner.FILE);
            dec10_2.MaxLength = 10; dec10_2.DecimalCount = 2;
            var dec12_2 = property("N", typeof(decimal), DtTextType.None, DtPropertyOwner.FILE);
            dec12_2.MaxLength = 12; dec12_2.DecimalCount = 2;
            Assert.True(CDtCopyMoveCheckCommon.CheckValueLossExtensionProperty(dec10_2, null, dec12_2, null));
            Assert.False(CDtCopyMoveCheckCommon.CheckValueLossExtensionProperty(dec10_2, null, dec10_2.Clone(), null));
        }

        [Fact]
        public void AMonitoredFolderKeepsItsTypeThroughTheMonitorFolderSettingDialog()
        {
            // The dialog shows each saved target under the dialog type of the same name and saves it back converted.
            foreach (DtMonitorTargetType type in new[] { DtMonitorTargetType.Normal, DtMonitorTargetType.SeitonFax, DtMonitorTargetType.SeitonFaxWithoutFolderRule, DtMonitorTargetType.Sprocket, DtMonitorTargetType.Scas, DtMonitorTargetType.CategoryGlobalSearchCondition, DtMonitorTargetType.CategoryLocalSearchCondition })
            {
                DtMonitorTargetDialogDataType shown = CDtFolderMonitorExecutor.ConvertDtMonitorTargetDialogDataType(type);
                Assert.Equal(type.ToString(), shown.ToString());
                Assert.Equal(type, CDtFolderMonitorExecutor.ConvertDtMonitorTargetType(shown));
            }
        }
    }
}
