using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Common.Therefore;
using Selnevel.elroVo.DMS.Exception;
using Therefore.API;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The Therefore category (019) where the Therefore client is not installed: the start-up check, the
    /// sign-in, a server object handed over by the client, a downloaded file moved under the name
    /// restriction (NameRestrict.xml), a search error as the protocol handler (123) passes it on, a failed
    /// extraction over an existing file, and the deletion of a folder beside the work folder.
    /// </summary>
    public class ThereforeTest
    {
        [Fact]
        public void StartUpCheckSaysThereforeCannotBeUsedWhenItIsNotInstalled()
        {
            Assert.False(CDtThereforeUtility.CheckThereforeVersion());
        }

        [Fact]
        public void SignInIsRefusedAsNotInstalled()
        {
            CDtThereforeException e = Assert.Throws<CDtThereforeException>(() => CDtCategory.CreateInstance("user", "password", 1));
            Assert.Equal(CDtThereforeException.ErrorKind.THEREFORE_NOT_INSTALLED, e.ErrorCode);
        }

        [Fact]
        public void AServerObjectThatIsNotConnectedIsRefused()
        {
            CDtThereforeException e = Assert.Throws<CDtThereforeException>(() => CDtCategory.CreateInstance(new TheServer(), 1));
            Assert.Equal(CDtThereforeException.ErrorKind.INVALID_PARAMETER, e.ErrorCode);
        }

        [Fact]
        public void ASearchConditionTheServerRejectsIsReportedAsAnInvalidKeyword()
        {
            // The search command (149) and the item list (113) catch CDtInvalidKeywordException.
            MethodInfo convert = typeof(CDtInvalidKeywordException).Assembly
                .GetType("Selnevel.elroVo.DMS.Therefore.CDtProtocolHandlerThereforeCategory")
                .GetMethod("convertToCDtException", BindingFlags.NonPublic | BindingFlags.Static);

            object converted = convert.Invoke(null, new object[] { new CDtThereforeException(CDtThereforeException.ErrorKind.SEARCH_CONDITION_ERROR, "search") });

            Assert.IsType<CDtInvalidKeywordException>(converted);
        }

        [Fact]
        public void ADownloadedFileWhosePathPassesTheNameRestrictionsLengthIsMovedUnderAShortenedName()
        {
            string root = Path.Combine(CIwAppEnvironment.GetLocalAppDataPath("Therefore"), "test");
            Directory.CreateDirectory(root);
            string source = Path.Combine(root, "downloaded.tmp");
            File.WriteAllText(source, "x");

            ICollection<string> moved = CDtThereforeUtility.RenameDownloadedThereforeFiles(
                new Dictionary<string, string> { { source, new string('a', 230) + ".pdf" } }, root);

            string target = new List<string>(moved)[0];
            Assert.Equal(220, target.Length);
            Assert.EndsWith(".pdf", target);
            Assert.True(File.Exists(target));
        }

        [Fact]
        public void AnExtractionThatFailsBeforeWritingLeavesTheExistingDestinationFile()
        {
            // The category is built on a server object as the client hands it over; the stand-in's
            // document cannot be opened, so nothing is ever written to the destination.
            Type categoryType = typeof(CDtCategory).Assembly.GetType("Selnevel.elroVo.Common.Therefore.CDtCategoryV1");
            string root = Path.Combine(CIwAppEnvironment.GetLocalAppDataPath("Therefore"), "test");
            Directory.CreateDirectory(root);
            string destination = Path.Combine(root, "dest.pdf");
            File.WriteAllText(destination, "keep");

            using (CDtCategory category = (CDtCategory)Activator.CreateInstance(categoryType, new object[] { new TheServer() }))
            {
                MethodInfo extract = categoryType.GetMethod("ExtractFileFromThex", BindingFlags.NonPublic | BindingFlags.Instance,
                    null, new[] { typeof(string), typeof(string), typeof(bool) }, null);

                TargetInvocationException e = Assert.Throws<TargetInvocationException>(() => extract.Invoke(category, new object[] { "x.thex", destination, true }));
                Assert.IsType<CDtThereforeException>(e.InnerException);
            }

            Assert.Equal("keep", File.ReadAllText(destination));
            File.Delete(destination);
        }

        [Fact]
        public void AFolderBesideTheWorkFolderIsNotDeleted()
        {
            string sibling = CIwAppEnvironment.GetLocalAppDataPath("Therefore") + "Old";
            Directory.CreateDirectory(sibling);
            File.WriteAllText(Path.Combine(sibling, "keep.txt"), "keep");
            try
            {
                Assert.Throws<ArgumentException>(() => CDtThereforeUtility.DeleteThereforeDirectory(sibling));
                Assert.True(File.Exists(Path.Combine(sibling, "keep.txt")));
            }
            finally
            {
                if (Directory.Exists(sibling))
                {
                    Directory.Delete(sibling, true);
                }
            }
        }
    }
}
