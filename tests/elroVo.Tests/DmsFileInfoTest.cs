/*
 * Tests CDtDirectoryInfo, CDtFileInfo and CDtFile against a real temp folder that xUnit builds
 * fresh for each test in the constructor and removes in Dispose. The fixture holds a sub folder
 * and a five-byte a.pdf; each test adds what it needs, acts through the library types and checks
 * the outcome on disk.
 */
using System;
using System.IO;
using System.Linq;
using Selnevel.elroVo.DMS.Utility;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The file system information a library connector lists a library folder with.
    /// (Goes to tests/elroVo.Tests/ together with 052's CDtFileSystemInfo, CDtFileInfo and CDtDirectoryInfo.)
    /// </summary>
    public class DmsFileInfoTest : IDisposable
    {
        /// <summary>
        /// xUnit creates one instance per test, so the Guid gives each test its own folder.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "r1-" + Guid.NewGuid().ToString("N"));

        public DmsFileInfoTest()
        {
            Directory.CreateDirectory(Path.Combine(m_folder, "sub"));
            // Five ASCII characters give the 5-byte length asserted below.
            File.WriteAllText(Path.Combine(m_folder, "a.pdf"), "12345");
        }

        public void Dispose()
        {
            Directory.Delete(m_folder, true);
        }

        [Fact]
        public void ALibraryFolderIsListedWithItsFilesAndFolders()
        {
            // A library root comes with a trailing "/" from its cabinet id.
            CDtDirectoryInfo folder = new CDtDirectoryInfo(m_folder + "/");

            Assert.True(folder.Exists);
            Assert.Equal(Path.GetFileName(m_folder), folder.Name);
            // Single shows that only a.pdf is listed among files; sub appears only among
            // directories.
            CDtFileInfo file = folder.GetFiles().Single();
            Assert.Equal(5, file.Length);
            Assert.Equal(".pdf", file.Extension);
            // DirectoryName has no trailing slash although the folder was opened with one.
            Assert.Equal(m_folder, file.DirectoryName);
            Assert.Equal("sub", folder.GetDirectories().Single().Name);
            Assert.False(new CDtDirectoryInfo(Path.Combine(m_folder, "none")).Exists);
            // With true as second argument a missing file makes the constructor throw
            // FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => new CDtFileInfo(Path.Combine(m_folder, "none.pdf"), true));
        }

        [Fact]
        public void DeletingALibraryFolderRemovesALinkInItButNotTheFilesItPointsTo()
        {
            string outside = Path.Combine(m_folder, "outside");
            Directory.CreateDirectory(outside);
            File.WriteAllText(Path.Combine(outside, "keep.pdf"), "keep");
            string jobs = Path.Combine(m_folder, "sub", "jobs");
            Directory.CreateDirectory(jobs);
            string link = Path.Combine(jobs, "link");
            // The link is a junction made by mklink /J on Windows and a symbolic link by ln -s
            // elsewhere; WaitForExit ensures it exists before the delete.
            bool windows = Path.DirectorySeparatorChar == '\\';
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(windows ? "cmd" : "ln",
                windows ? "/c mklink /J \"" + link + "\" \"" + outside + "\"" : "-s \"" + outside + "\" \"" + link + "\"") { UseShellExecute = false }).WaitForExit();

            // The wrapper type and DirectoryDeleteWrap are non-public, so reflection reaches them;
            // the constructor takes the sub folder as a file uri and false.
            Type wrapperType = typeof(CDtDirectoryInfo).Assembly.GetType("Selnevel.elroVo.DMS.Local.CDtDotNetIoApiWrapper", true);
            object wrapper = Activator.CreateInstance(wrapperType, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic,
                null, new object[] { new Uri(Path.Combine(m_folder, "sub")).AbsoluteUri, false }, null);
            wrapper.GetType().GetMethod("DirectoryDeleteWrap", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(wrapper, new object[] { jobs, true });

            // jobs is gone while keep.pdf in the link's target is intact, so the recursive delete
            // removed the link without following it.
            Assert.False(Directory.Exists(jobs));
            Assert.Equal("keep", File.ReadAllText(Path.Combine(outside, "keep.pdf")));
        }

        [Fact]
        public void AMovedFileReplacesTheDestinationOnlyWhenForced()
        {
            string dest = Path.Combine(m_folder, "sub", "b.pdf");
            File.WriteAllText(dest, "old");

            // Without forcing, an existing destination raises IOException; with forcing, a.pdf's
            // content replaces "old".
            Assert.Throws<IOException>(() => CDtFile.MoveEx(Path.Combine(m_folder, "a.pdf"), dest, false));
            CDtFile.MoveEx(Path.Combine(m_folder, "a.pdf"), dest, true);

            Assert.Equal("12345", File.ReadAllText(dest));
        }
    }
}
