using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Utility;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The DMS utility functions the connectors share: the library hash that names a library's
    /// database, library roots kept as cabinet ids, plug-in creation and the fax job status.
    /// </summary>
    public class DmsUtilityTest
    {
        [Fact]
        public void EveryFormOfALibraryRootNamesTheSameDatabase()
        {
            // The browser passes the cabinet id, the DB manager the local path it converted back.
            string root = Path.Combine(Path.GetTempPath(), "Library A");
            string cabinetId = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(root);
            string hash = CDtCommonFunctions.GetCabinetsHashCode(cabinetId);

            Assert.Equal(16, hash.Length);
            Assert.Equal(hash, CDtCommonFunctions.GetCabinetsHashCode(CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(cabinetId)));
            Assert.Equal(hash, CDtCommonFunctions.GetCabinetsHashCode(root + "/"));
            Assert.Equal(hash, CDtCommonFunctions.GetCabinetsHashCode(root.ToUpperInvariant()));
            Assert.NotEqual(hash, CDtCommonFunctions.GetCabinetsHashCode(Path.Combine(Path.GetTempPath(), "Library B")));
        }

        [Fact]
        public void ALibraryRootIsKeptAsACabinetIdAndOpenedByItsLocalPath()
        {
            string root = Path.Combine(Path.GetTempPath(), "lib#1");
            string cabinetId = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(root);

            Assert.StartsWith("file:///", cabinetId);
            Assert.Equal(cabinetId, CDtCommonFunctions.ConvertFromLocalPathToCabinetId(cabinetId));
            Assert.Equal(root, CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(cabinetId));
            // The "#" of the folder name is no uri fragment to the library.
            Assert.Equal(root, CDtCommonFunctions.GetLocalUriString(cabinetId));
            Assert.Equal(CDtCommonFunctions.ReplaceSlashFromEn(root), CDtCommonItemOperation.LocationToPathFullName(cabinetId));
            Assert.Equal("file://server/share/lib", CDtCommonFunctions.ConvertFromLocalPathToCabinetId("//server/share/lib"));
            Assert.True(CDtCommonFunctions.isNetworkRecycleBinPathCheck(cabinetId + "/$Recycler.DT/0001"));
            Assert.False(CDtCommonFunctions.isNetworkRecycleBinPathCheck(cabinetId + "/docs"));
        }

        [Fact]
        public void APlugInBuiltIntoTheCoreIsCreatedWithoutItsAssemblyFile()
        {
            string missingFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "elroVo.DMS.ProtocolHandlerSMB.dll");

            object plugin = CDtCommonFunctions.LoadPluginObject(missingFile, typeof(CDtHostData).FullName);

            Assert.IsType<CDtHostData>(plugin);
            Assert.Throws<FileNotFoundException>(() => CDtCommonFunctions.LoadPluginObject(missingFile, "Selnevel.elroVo.DMS.NoSuchPlugIn"));
            Assert.True(CDtCommonFunctions.IsSMBUsedDBLibrary("elroVo.DMS.ProtocolHandlerSMB.dll", 1));
            Assert.False(CDtCommonFunctions.IsSMBUsedDBLibrary("elroVo.DMS.ProtocolHandlerSMB.dll", 0));
        }

        [Fact]
        public void AFaxJobShowsTheStatusOfItsRecipients()
        {
            Assert.Equal(DtFaxStatus.Processing, CDtCommonFunctions.ConvertToStatus(new List<long> { 10, 100, 20 }));
            Assert.Equal(DtFaxStatus.NG, CDtCommonFunctions.ConvertToStatus(new List<long> { 10, 20, 80 }));
            Assert.Equal(DtFaxStatus.OK, CDtCommonFunctions.ConvertToStatus(new List<long> { 10, 10 }));
            Assert.Equal(DtFaxStatus.None, CDtCommonFunctions.ConvertToStatus(new List<long>()));
            // An undeclared stored value reads as None.
            Assert.Equal(DtFaxStatus.None, CDtCommonFunctions.ConvertToStatus(30));
            // The cover sheet pages do not count for the paper size of the document.
            Assert.Equal(DtPaperSize.A4, CDtCommonFunctions.ConvertToPaperSize(new List<long> { 12, 9, 9 }, 1));
            Assert.Equal(DtPaperSize.Mixture, CDtCommonFunctions.ConvertToPaperSize(new List<long> { 12, 9, 8 }, 1));
        }

        [Fact]
        public void APathInASiblingFolderWhoseNameStartsLikeTheLibraryIsNotInsideIt()
        {
            // The library connectors keep their root as a cabinet id and ask with local paths.
            string root = Path.Combine(Path.GetTempPath(), "Library A");
            string cabinetId = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(root);

            Assert.True(CDtFileSystemUtility.IsInnerCabinetPath(Path.Combine(root, "a.pdf"), cabinetId));
            Assert.True(CDtFileSystemUtility.IsInnerCabinetPath(root, cabinetId));
            Assert.False(CDtFileSystemUtility.IsInnerCabinetPath(Path.Combine(root + "2", "a.pdf"), cabinetId));
        }

        [Fact]
        public void AHostIsResolvedOnlyForAPathOfASupportedScheme()
        {
            Assert.Null(CDtCommonFunctions.GetHostDataForUri("http://server/site", 1000, new string[] { Uri.UriSchemeFile }, "1"));

            CDtHostData local = CDtCommonFunctions.GetHostDataForUri("file:///C:/lib", 1000, new string[] { Uri.UriSchemeFile }, "1");
            Assert.Equal(DtHostConvertStatus.Failed, local.Status);
            Assert.Equal("1", local.PluginID);
            Assert.Empty(local.HostList);
        }

        [Fact]
        public void EachClassIdOfTheConnectorsGivesItsOwnErrorId()
        {
            // Plug-in, module and class ids are a byte each; the low byte takes the log's sequence number.
            Assert.Equal(0x05020600u, new CDtClassIdAttribute(0x05, 0x02, 0x06).ErrorId);
            Assert.NotEqual(new CDtClassIdAttribute(0, 0x12, 1).ErrorId, new CDtClassIdAttribute(1, 0x02, 1).ErrorId);
        }

        [Fact]
        public void ACapabilityFileSetsTheDeleteAndEditCapabilitiesOfTheCabinet()
        {
            // CabinetCapability.xml keeps enum values as numbers, as the settings dictionary takes no enum.
            var saved = new CDtXmlSerializableDictionary
            {
                { "HistoryManagement", (int)DtHistoryManagementType.NONE },
                { "PropertySet", (int)DtPropertySet.Local },
                { "ThumbnailManagement", (int)DtAccessibility.Gettable },
                { "DeleteCapability", (int)(DtDeleteCapability.FileDelete | DtDeleteCapability.FolderDelete) },
                { "EditCapability", (int)DtEditCapability.Readonly },
            };
            var serializer = new XmlSerializer(typeof(CDtXmlSerializableDictionary));
            var writer = new StringWriter();
            serializer.Serialize(writer, saved);
            var loaded = (CDtXmlSerializableDictionary)serializer.Deserialize(new StringReader(writer.ToString()));

            var capability = new CDtCabinetCapability(loaded);

            Assert.Equal(DtDeleteCapability.FileDelete | DtDeleteCapability.FolderDelete, capability.DeleteCapability);
            Assert.Equal(DtEditCapability.Readonly, capability.EditCapability);
            Assert.Equal(DtPropertySet.Local, capability.PropertySet);
        }
    }
}
