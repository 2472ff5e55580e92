/*
 * Tests the fax address file, the address search worker and address cloning. WriteFile and
 * ReadFile are checked as a round trip through a file. The internal search worker is built and run
 * by reflection. xUnit creates a new instance for each test, so every test gets its own temporary
 * folder, created in the constructor and deleted with its contents in Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using Selnevel.elroVo.CommonUI.FaxSendDialog;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The fax destination list an output icon keeps (its default recipients) and reads back when the
    /// fax send dialog opens.
    /// </summary>
    public class FaxSendDialogTest : IDisposable
    {
        /// <summary>
        /// A GUID in "N" form, without hyphens, keeps the folders of separate runs apart.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "FaxSendDialogTest_" + Guid.NewGuid().ToString("N"));

        public FaxSendDialogTest()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            Directory.Delete(m_folder, true);
        }

        [Fact]
        public void SavedRecipientsReadBackWithAllTheirFields()
        {
            string path = Path.Combine(m_folder, "DefaultFaxAddress.xml");
            CDtFaxAddress office = new CDtFaxAddress
            {
                FaxSendToName = "Head office",
                NameRead = "HEADOFFICE",
                FaxNumber = "03-1234-5678",
                CommunicationMode = 2,
                DialNumberType = 0,
                CompanyName = "Selnevel",
                DepartmentName = "Sales",
            };
            // The second address leaves CommunicationMode and DialNumberType unset; the last
            // asserts check how that is kept.
            CDtFaxAddress box = new CDtFaxAddress { FaxSendToName = "Box", FaxNumber = "0311112222", ISDNSubAddress = "12" };

            CDtFaxAddressFile.WriteFile(path, new[] { office, box });
            // The read list keeps the written order: read[0] is office and read[1] is box.
            List<CDtFaxAddress> read = CDtFaxAddressFile.ReadFile(path).ToList();

            Assert.Equal(2, read.Count);
            Assert.Equal("Head office", read[0].FaxSendToName);
            Assert.Equal("HEADOFFICE", read[0].NameRead);
            Assert.Equal("03-1234-5678", read[0].FaxNumber);
            // The expected values are cast to short so that both sides of Equal have the
            // properties' type.
            Assert.Equal((short)2, read[0].CommunicationMode);
            Assert.Equal((short)0, read[0].DialNumberType);
            Assert.Equal("Selnevel", read[0].CompanyName);
            Assert.Equal("Sales", read[0].DepartmentName);
            Assert.Equal("12", read[1].ISDNSubAddress);
            // A mode and dial type never set are saved as -32768 and stay "not set" after reading.
            Assert.Equal((short)-32768, read[1].CommunicationMode);
            Assert.Equal((short)-32768, read[1].DialNumberType);
        }

        [Fact]
        public void AnIconWithoutSavedRecipientsReadsAnEmptyList()
        {
            // A file that was never written reads as an empty sequence, not as an exception.
            Assert.Empty(CDtFaxAddressFile.ReadFile(Path.Combine(m_folder, "missing.xml")));
        }

        [Fact]
        public void ASearchWordEndingInASpaceStillFindsTheAddress()
        {
            CDtFaxAddress office = new CDtFaxAddress { FaxSendToName = "Head office", FaxNumber = "03-1234-5678" };
            // The worker type is internal, so it is looked up by name and built with its single
            // bool constructor argument.
            Type workerType = typeof(CDtFaxAddress).Assembly.GetType("Selnevel.elroVo.CommonUI.FaxSendDialog.CDtFaxAddressSearchWorker");
            BackgroundWorker worker = (BackgroundWorker)Activator.CreateInstance(workerType, new object[] { false });
            // The search word differs from "Head office" in case and ends in a space; the single
            // hit below shows the search still matches it.
            workerType.GetProperty("SearchWord", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(worker, "head ");
            DoWorkEventArgs args = new DoWorkEventArgs(new List<CDtFaxAddress> { office });

            // Calling OnDoWork directly raises DoWork on the calling thread, so args.Result is set
            // as soon as this returns.
            typeof(BackgroundWorker).GetMethod("OnDoWork", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(worker, new object[] { args });

            object hits = args.Result.GetType().GetProperty("DetailData", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(args.Result);
            // Assert.Single returns the only hit. Same then checks it is the original object and
            // not a copy.
            Assert.Same(office, Assert.Single((IList<CDtFaxAddress>)hits));
        }

        [Fact]
        public void ACopiedRecipientKeepsItsShortNameAccessCodeSourceAndUriFlag()
        {
            CDtFaxAddress address = new CDtFaxAddress { FaxSendToName = "Head office", ShortName = "HQ", AccessCode = "1234", SourcePath = "book.abk", IsUri = true };

            CDtFaxAddress copy = (CDtFaxAddress)address.Clone();

            // The display name is built as ShortName followed by FaxSendToName in brackets.
            Assert.Equal("HQ(Head office)", copy.DisplaySendToName);
            Assert.Equal("1234", copy.AccessCode);
            Assert.Equal("book.abk", copy.SourcePath);
            Assert.True(copy.IsUri);
        }
    }
}
