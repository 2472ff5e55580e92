/*
 * Exercises the DB manager's per-library database end to end. Each database test builds a
 * Guid-named database through CDtDaoController, paired with a command creater and type for convert
 * or SMB libraries. It runs DAO commands through Execute and deletes the database and any temp
 * folder in a finally block. Later tests drive a whole CDtDBManager loop by writing
 * binary-serialized messages into an anonymous pipe, and serve a PDF's extended info over IPC
 * within one process. State outside each test is the process priority, the libraries settings
 * file, registered IPC channels and the static request manager.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Threading.Tasks;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.DBManager;
using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.DAO.DMConvert;
using Selnevel.elroVo.DMS.DBManager.DAO.DMConvert.ProtocolHandler;
using Selnevel.elroVo.DMS.DBManager.DMConvert;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.Ipc;
using Selnevel.elroVo.DMS.Utility.DBManager;
using Selnevel.elroVo.DMS.Utility.DBManager.ProcessHelper;
using Selnevel.iW.Common.Library.Terminal;
using Xunit;
using SMB = Selnevel.elroVo.DMS.DBManager.DAO.SMB;

namespace elroVo.Tests
{
    /// <summary>
    /// The DB manager's per-library SQLite database (103 DAO, 049 DM-Convert and 024 SMB commands) over the
    /// System.Data.SQLite stand-in, and the DB manager (146) taking the browser's messages from its pipe.
    /// </summary>
    public class DBManagerTest
    {
        [Fact]
        public void ASearchWhoseFirstTermIsBlankStillRunsOnTheLibraryDb()
        {
            // A fresh Guid gives every run its own database and temp folder, named alike, so rows
            // left by another run or test are never seen here.
            string dbName = "s1test_" + Guid.NewGuid().ToString("N");
            string dir = Path.Combine(Path.GetTempPath(), dbName);
            Directory.CreateDirectory(dir);
            // The convert command creater and the "DMConvert" type are given together; the same
            // pairing is used to open the database in every convert test.
            var ctl = new CDtDaoController(dbName, new CDtDaoCommandCreaterConvert(), "DMConvert");
            try
            {
                // The user left the first file name box empty, so only the second term is asked.
                var condition = new CDtSearchCondition();
                // Two file-name terms joined by Or, the first with an empty value: the blank term
                // must not break the query built for the search.
                condition.Add(new CDtItemProperty { Item = "Selnevel.elroVo.FileLeafName", Format = typeof(string) }, "", DtSearchOperator.Contains).Or
                    .Add(new CDtItemProperty { Item = "Selnevel.elroVo.FileLeafName", Format = typeof(string) }, "rep", DtSearchOperator.Contains);
                var search = new CDtSearchSelectDoc(condition);
                // Path limits the search to the library folder.
                search.Parameters = new CDtSearchSelectDoc.Param { Path = dir };
                // The database holds no documents, so the result is empty; the point is that
                // Execute returns a result instead of throwing on the blank term.
                Assert.Empty(ctl.Execute(search));
            }
            finally
            {
                // Both deletes sit in finally, so the database and the folder go even when an
                // assertion failed.
                ctl.DeleteDb();
                Directory.Delete(dir, true);
            }
        }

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
                // The name was never used before, so the controller had to create the file, which
                // IsCreatedNewDB reports.
                Assert.True(ctl.IsCreatedNewDB);

                // The crawler registers the library root, then the converter adds a document.
                var root = new CDtFindData();
                // The library root goes into the folder table before any document is added under
                // it; Execute returns the rows written, 1 here.
                root.SetRoot(new DirectoryInfo(dir));
                var insertFolder = new CDtFindDataInsertFolder();
                insertFolder.Parameters = root;
                Assert.Equal(1, ctl.Execute(insertFolder));

                // Commands come from the creater the controller was given, so AddDocument maps to
                // the convert flavour of CDtInsertDoc.
                var insertDoc = (CDtInsertDoc)creater.CreateDaoCommand(DtMessageType.AddDocument);
                // Created and Modified are two distinct long values; neither is read back by this
                // test.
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

                // CDtSelectDoc finds the row by its full path and fills the OutParam; a just-added
                // document has had no extended info gathered, so its state is NotProcessed.
                var select = new CDtSelectDoc();
                select.Parameters = new CDtCmdSelect.OutParam { Path = file };
                Assert.True(ctl.Execute(select));
                Assert.Equal(DtExtendedInfoState.NotProcessed, select.Parameters.ExtendedInfoState);

                // The same command reused with a path never inserted makes Execute return false
                // rather than throw.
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
            // The first controller only creates a valid database to learn its file path; after
            // Dispose, 2048 'x' characters overwrite the file so the next open meets a file that
            // is no SQLite database.
            string dbName = "s1test_" + Guid.NewGuid().ToString("N");
            var first = new CDtDaoController(dbName, new CDtDaoCommandCreaterConvert(), "DMConvert");
            string path = first.DbFullPath;
            first.Dispose();
            File.WriteAllText(path, new string('x', 2048));

            var ctl = new CDtDaoController(dbName, new CDtDaoCommandCreaterConvert(), "DMConvert");
            try
            {
                // Opening the overwritten file rebuilds it, so IsCreatedNewDB is true again, and a
                // non-negative count from the validation select shows the tables exist.
                Assert.True(ctl.IsCreatedNewDB);
                Assert.True(ctl.Execute(new CDtValidateSelect()) >= 0);
            }
            finally
            {
                ctl.DeleteDb();
            }
        }

        [Fact]
        public void AFullPageOfUnprocessedDocumentsThatStoresNothingEndsTheExtendedInfoPass()
        {
            string dbName = "s1test_" + Guid.NewGuid().ToString("N");
            string dir = Path.Combine(Path.GetTempPath(), dbName);
            Directory.CreateDirectory(dir);
            var creater = new CDtDaoCommandCreaterConvert();
            var ctl = new CDtDaoController(dbName, creater, "DMConvert");
            // A size limit of 0 bytes: the database counts as full, so every NotProcessed row is skipped.
            var crawler = new CDtDaoExtCrawler(0);
            try
            {
                var root = new CDtFindData();
                root.SetRoot(new DirectoryInfo(dir));
                // Registers the library root so the folder stage below has a row to update.
                ctl.Execute(new CDtFindDataInsertFolder { Parameters = root });
                // The folder's colour is set as the crawler's folder stage leaves it (that stage reads it through WPF,
                // which Mono lacks).
                var folders = new CDtSelectFolderNeedGetExtendedInfs();
                // One folder suffices, since only the root was inserted.
                folders.Parameters.Limit = 1;
                foreach (CDtUpdateFolderExt.Param folder in ctl.Execute(folders))
                {
                    // The colour is written back through CDtUpdateFolderExt so the folder looks
                    // finished and the pass below works on the documents.
                    folder.FolderColor = string.Empty;
                    ctl.Execute(new CDtUpdateFolderExt { Parameters = folder });
                }
                // One full page (the crawler's limit of 300) of documents not yet processed.
                for (int i = 0; i < 300; i++)
                {
                    var insertDoc = (CDtInsertDoc)creater.CreateDaoCommand(DtMessageType.AddDocument);
                    // Each document gets its own path and name from the loop index; the invariant
                    // culture keeps the digits plain.
                    insertDoc.Parameters = new CDtDbmItemInfo { EncodedAbsLocation = Path.Combine(dir, i + ".pdf"), FileLeafName = i + ".pdf", Name = i.ToString(CultureInfo.InvariantCulture), FileExtension = "pdf" };
                    ctl.Execute(insertDoc);
                }

                // Initialize runs before the crawler executes; the pass runs on a worker task so a
                // crawler that never ends fails the test after ten seconds instead of hanging it.
                crawler.Initialize();
                Task<int> pass = Task.Run(() => ctl.Execute(crawler));
                Assert.True(pass.Wait(10000));
                // All 300 rows are skipped, so nothing is stored and the pass returns 0; a full
                // page with no progress must end the pass rather than fetch the same page again.
                Assert.Equal(0, pass.Result);
            }
            finally
            {
                // Stop is in finally so a pass still running after a failed wait is told to end
                // before its database is deleted.
                crawler.Stop();
                ctl.DeleteDb();
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void RenamingAFolderWithAnUnderscoreLeavesTheFoldersOfALookAlikeSibling()
        {
            string dbName = "s1test_" + Guid.NewGuid().ToString("N");
            string dir = Path.Combine(Path.GetTempPath(), dbName);
            // a_b and aXb differ only where the underscore is, and in a SQL LIKE pattern an
            // underscore matches any single character; the rename must change only a_b's rows.
            string underscore = Path.Combine(dir, "a_b");
            string lookAlike = Path.Combine(dir, "aXb", "c");
            Directory.CreateDirectory(underscore);
            Directory.CreateDirectory(lookAlike);
            // SMB libraries have their own command creater and type.
            var ctl = new CDtDaoController(dbName, new SMB.CDtDaoCommandCreaterSMB(), "SMB");
            try
            {
                // Both folders are added through the watcher's folder command, so aXb/c sits in
                // the table beside a_b.
                foreach (string folder in new[] { underscore, lookAlike })
                {
                    var insert = new SMB.CDtWatcherRepFolder();
                    insert.Parameters.DirectoryInfo = new DirectoryInfo(folder);
                    ctl.Execute(insert);
                }

                // The watcher's rename of <root>/a_b to <root>/z.
                var rename = new SMB.CDtWatcherRenamedFolder();
                rename.Parameters.OldPath = underscore;
                rename.Parameters.NewPath = Path.Combine(dir, "z");
                rename.Parameters.NewName = "z";
                ctl.Execute(rename);

                var select = new SMB.CDtWatcherSelect();
                select.Parameters.EncodedAbsLocation = lookAlike;
                // The look-alike must still be found under its old path, and the renamed folder
                // under its new one.
                Assert.NotNull(ctl.Execute(select));
                select.Parameters.EncodedAbsLocation = Path.Combine(dir, "z");
                Assert.NotNull(ctl.Execute(select));
            }
            finally
            {
                ctl.DeleteDb();
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void AUserIndexDateThatIsNeitherADateNorAFileTimeIsReadAsNoValue()
        {
            // 049 CDtSelectUserIndex converts the stored text of a date index; an empty text has no date.
            Assert.Null(CDtDbmUtility.ConvertStringToItemPropertyValue(string.Empty, typeof(DateTime)));
        }

        [Fact]
        public void AFolderSearchKeepsTheFolderTermOredAfterADocumentOnlyTerm()
        {
            var condition = new CDtSearchCondition();
            condition.Add(new CDtItemProperty { Item = "Selnevel.elroVo.Title", Format = typeof(string) }, "x", DtSearchOperator.Contains).Or
                .Add(new CDtItemProperty { Item = "Selnevel.elroVo.FileLeafName", Format = typeof(string) }, "rep", DtSearchOperator.Contains);

            // Folders have no title, so that term is false; the file name term must still be asked.
            string where = SMB.ProtocolHandler.CDtQueryCreater.GetWhereString(condition, DtSearchItemTypeValue.FOLDER);
            // The where text is checked directly: the file-name term must appear as a like pattern
            // with wildcards on both sides.
            Assert.Contains("like '%rep%'", where);
        }

        [Fact]
        public void TheExtendedInfoCacheKeepsItsSizeWhenEntriesAreSetByKey()
        {
            // The pooling getter's cache (CDtPoolingExtendedGetter) holds 300 entries; here 2.
            var cache = new CDtRingDictionary<string, int>(2);
            cache["a"] = 1;
            cache["b"] = 2;
            // A third key into a two-slot ring pushes out "a", the first one set.
            cache["c"] = 3;

            // The oldest entry makes room for the newest.
            Assert.Equal(2, cache.Count);
            Assert.False(cache.ContainsKey("a"));
            Assert.True(cache.ContainsKey("c"));
        }

        [Fact]
        public void LibraryCreatedThroughTheDBManagersMessagesGetsItsDatabaseAndShutdownEndsTheManager()
        {
            // A fresh temp directory serves as the library folder the create message is built
            // from.
            string dir = Path.Combine(Path.GetTempPath(), "s1test_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The messages the browser's CDtDBManagerUtility sends for a converted-file library.
            CDtMessage<CDtItem> create = CDtDBManagerUtility.CreateDBManagerMessage(dir, "CONVERT", 1, DtMessageType.CreateLibrary);
            // The library key names the database file in the local app data folder and is looked
            // for in the libraries settings file.
            string key = create.LibraryKey;
            string dbPath = Path.Combine(CDtDbmProperties.APP_DATA_PATH_LOCAL, key + ".db");
            var formatter = new BinaryFormatter();
            // The manager sets its process to the priority of its settings (idle by default).
            ProcessPriorityClass priority = Process.GetCurrentProcess().PriorityClass;
            try
            {
                // The test keeps the writing end of an anonymous pipe; the manager gets this
                // process's id and the pipe's client handle as its two arguments.
                using (var pipe = new AnonymousPipeServerStream(PipeDirection.Out, HandleInheritability.None))
                {
                    string[] args = { Process.GetCurrentProcess().Id.ToString(CultureInfo.CurrentCulture), pipe.GetClientHandleAsString() };
                    using (var manager = new CDtDBManager(args))
                    {
                        // StartAndJoin blocks until the manager's message loop ends, so it runs on
                        // a background thread that cannot keep the test process alive.
                        var run = new Thread(manager.StartAndJoin) { IsBackground = true };
                        run.Start();
                        // CDtStart goes first, then the create message; each is its own
                        // BinaryFormatter object graph written back to back on the pipe.
                        formatter.Serialize(pipe, new CDtStart());
                        formatter.Serialize(pipe, create);

                        // The library type factory comes from the core: the index database gets its tables and the
                        // libraries file its entry.
                        Assert.True(SpinWait.SpinUntil(() => File.Exists(dbPath) && libraries().Contains(key), 30000));
                        // Opening by the same key must find the manager's database already there,
                        // so IsCreatedNewDB is false; Dispose releases it before the delete
                        // message asks for its removal.
                        var ctl = new CDtDaoController(key, new CDtDaoCommandCreaterConvert(), "DMConvert");
                        Assert.False(ctl.IsCreatedNewDB);
                        Assert.True(ctl.Execute(new CDtValidateSelect()) >= 0);
                        ctl.Dispose();

                        // DeleteLibrary carries only the folder; Shutdown carries neither folder
                        // nor type.
                        formatter.Serialize(pipe, CDtDBManagerUtility.CreateDBManagerMessage(dir, string.Empty, 0, DtMessageType.DeleteLibrary));
                        formatter.Serialize(pipe, CDtDBManagerUtility.CreateDBManagerMessage(string.Empty, string.Empty, 0, DtMessageType.Shutdown));

                        // Shutdown ends the message queue, so the manager's main loop returns.
                        Assert.True(run.Join(30000));
                    }
                }
                // After the manager stopped, both the database file and the key's entry in the
                // libraries file are gone.
                Assert.False(File.Exists(dbPath));
                Assert.DoesNotContain(key, libraries());
            }
            finally
            {
                Directory.Delete(dir, true);
                try
                {
                    // The manager changed this process's priority, so the value read at the start
                    // is put back for later tests.
                    Process.GetCurrentProcess().PriorityClass = priority;
                }
                catch (Win32Exception)
                {
                    // Raising the priority again needs the right to do so.
                }
            }
        }

        [Fact]
        public void TheBrowsersPdfRequestGetsTheExtendedInfoTheDBManagerHoldsForAPdf()
        {
            string dir = Path.Combine(Path.GetTempPath(), "s1test_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string pdf = Path.Combine(dir, "report.pdf");
            // The file holds only a PDF header; the page count of 3 and the annotation flag
            // asserted below come from the record the helper stores.
            File.WriteAllText(pdf, "%PDF-1.4");
            try
            {
                CDtIpcExtendedInfoResult result = askForAPdfsExtendedInfoAsTheBrowser(new FileInfo(pdf));
                Assert.Equal(3L, result.TotalPages);
                Assert.Equal(true, result.HasAnnotation);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// Plays both sides of the IPC exchange in one process: registers the provider and starts
        /// the request manager, stores a completed record for the file, then asks for it through a
        /// client channel and the browser's getter.
        /// </summary>
        private static CDtIpcExtendedInfoResult askForAPdfsExtendedInfoAsTheBrowser(FileInfo pdf)
        {
            // Path, UTC file times and length are used alike for storing and asking, so the
            // request names the stored record.
            long created = pdf.CreationTime.ToFileTimeUtc();
            long modified = pdf.LastWriteTime.ToFileTimeUtc();
            // The DB manager in the Browser's mode serves the extended info over IPC (146 CDtDBManager).
            CDtExtendedInfoIpcProvider provider = new CDtExtendedInfoIpcProvider();
            provider.Register();
            // The request manager is static; Stopping then Stop in finally end it, and the
            // provider is unregistered last.
            CDtExtendedRequestManager.Start();
            try
            {
                // The PDF's info as the DB manager holds it once the file is indexed.
                CDtExtendedInfo indexed = new CDtExtendedInfo { TotalPages = 3, HasAnnotation = true, State = DtExtendedInfoState.ExtendedCompleted };
                indexed.SetThumbnailS(new byte[] { 1 });
                // The container is disposed when the using block ends, after SetAnnotationExtended
                // has taken the record.
                using (CDtExtendedInfoContainer container = new CDtExtendedInfoContainer(new CDtIpcExtendedInfoArgument(pdf.FullName, created, modified, pdf.Length), true))
                {
                    container.ExtendedInfo = indexed;
                    CDtExtendedRequestManager.SetAnnotationExtended(container);
                }

                // The Browser's client channel, given a sink provider: Mono's IPC client channel cannot make one itself.
                IDictionary channel = new Hashtable();
                // The channel name is built by CreateTerminalExclusiveName from the IPC type and a
                // fixed label.
                channel["name"] = CDtTerminalManager.CreateTerminalExclusiveName(CDtTerminalManager.DtExclusiveType.IPC, "DBManagerThumbnailTaker Client");
                ChannelServices.RegisterChannel(new IpcClientChannel(channel, new BinaryClientFormatterSinkProvider()), false);

                // 032 CDtItemListClient's request: the argument's default id, Pdf.
                CDtExtendedInfoIpcGetter browser = new CDtExtendedInfoIpcGetter();
                CDtIpcExtendedInfoResult result = browser.GetAnnotationAtt(new CDtIpcExtendedInfoArgument(pdf.FullName, created, modified, pdf.Length));
                browser.Unregister();
                return result;
            }
            finally
            {
                CDtExtendedRequestManager.Stopping();
                CDtExtendedRequestManager.Stop();
                provider.Unregister();
            }
        }

        /// <summary>
        /// Returns the whole libraries settings file as text, or an empty string when it is absent,
        /// so the key checks work either way.
        /// </summary>
        private static string libraries()
        {
            return File.Exists(CDtDbmProperties.LIBRARIES_SETTINGS_FILE_PATH) ? File.ReadAllText(CDtDbmProperties.LIBRARIES_SETTINGS_FILE_PATH) : string.Empty;
        }
    }
}
