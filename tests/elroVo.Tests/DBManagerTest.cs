using System;
using System.IO;
using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.DAO.DMConvert;
using Selnevel.elroVo.DMS.DBManager.DAO.DMConvert.ProtocolHandler;
using Selnevel.elroVo.DMS.DBManager.DMConvert;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Utility.DBManager;
using Xunit;

namespace elroVo.Tests
{
    /// <summary>
    /// The DB manager's per-library SQLite database (103 DAO, 049 DM-Convert commands) over the
    /// System.Data.SQLite stand-in.
    /// </summary>
    public class DBManagerTest
    {
        [Fact]
        public void LibraryDbIsCreatedAndAnAddedDocumentIsReadBack()
        {
            string dbName = "s1test_" + Guid.NewGuid().ToString("N");
            string dir = Path.Combine(Path.GetTempPath(), dbName);
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "report.pdf");
            var creater = new CDtDaoCommandCreaterConvert();

            var ctl = new CDtDaoController(dbName, creater, "DMConvert");
            try
            {
                Assert.True(ctl.IsCreatedNewDB);

                // The crawler registers the library root, then the converter adds a document.
                var root = new CDtFindData();
                root.SetRoot(new DirectoryInfo(dir));
                var insertFolder = new CDtFindDataInsertFolder();
                insertFolder.Parameters = root;
                Assert.Equal(1, ctl.Execute(insertFolder));

                var insertDoc = (CDtInsertDoc)creater.CreateDaoCommand(DtMessageType.AddDocument);
                insertDoc.Parameters = new CDtDbmItemInfo
                {
                    EncodedAbsLocation = file,
                    FileLeafName = "report.pdf",
                    Name = "report",
                    FileExtension = "pdf",
                    FileSize = 4,
                    Created = 131000000000000000L,
                    Modified = 131000000000000001L,
                };
                Assert.Equal(1, ctl.Execute(insertDoc));

                var select = new CDtSelectDoc();
                select.Parameters = new CDtCmdSelect.OutParam { Path = file };
                Assert.True(ctl.Execute(select));
                Assert.Equal(DtExtendedInfoState.NotProcessed, select.Parameters.ExtendedInfoState);

                select.Parameters = new CDtCmdSelect.OutParam { Path = Path.Combine(dir, "other.pdf") };
                Assert.False(ctl.Execute(select));
            }
            finally
            {
                ctl.DeleteDb();
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void AFileThatIsNoDatabaseIsRebuiltWithItsTables()
        {
            string dbName = "s1test_" + Guid.NewGuid().ToString("N");
            var first = new CDtDaoController(dbName, new CDtDaoCommandCreaterConvert(), "DMConvert");
            string path = first.DbFullPath;
            first.Dispose();
            File.WriteAllText(path, new string('x', 2048));

            var ctl = new CDtDaoController(dbName, new CDtDaoCommandCreaterConvert(), "DMConvert");
            try
            {
                Assert.True(ctl.IsCreatedNewDB);
                Assert.True(ctl.Execute(new CDtValidateSelect()) >= 0);
            }
            finally
            {
                ctl.DeleteDb();
            }
        }
    }
}
