/*
 * Owns one settings file and the in-memory data read from it: a common setting, a variable
 * database and a field dictionary whose image converter works in a unique temp folder. The
 * expected order is construct, then LoadVariableDataFile, which opens the file and keeps the
 * stream open and parses XML into those objects with undo recording suspended, then any of the
 * save methods. Saving writes a temporary XML file, closes the held stream, swaps the new file in
 * with File.Replace and reopens the stream. Dispose and the finalizer tear this down and also
 * clear the shared undo-redo buffers.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Common.FontManager;
using Selnevel.elroVo.Editor.Variable.Common.Exception;
using Selnevel.elroVo.Editor.Variable.VariableLib.Common;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataBase;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;

namespace Selnevel.elroVo.Editor.Variable.VariableLib
{
    /// <summary>
    /// 設定ファイルの制御を行うクラス
    /// </summary>
    internal class CDtVariableDataManager : IDisposable
    {
        /// <summary>
        /// 設定ファイルのパスを設定するコンストラクタ
        /// </summary>
        /// <param name="i_SettingFilePath">設定ファイルのパス</param>
        public CDtVariableDataManager(String i_SettingFilePath)
        {
            try
            {
                // The path is logged through the personal-info wrapper before the start marker.
                CDtDefines.LogCommentPersonalInfo("i_SettingFilePath:{0}", i_SettingFilePath);
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // A null or empty path throws before any field is set; the finally block still
                // writes the end log.
                if (string.IsNullOrEmpty(i_SettingFilePath))
                {
                    // 引数がインスタンスに登録失敗
                    throw new CDtArgumentException("i_SettingFilePath null", CDtDefines.MODULE_ID, MethodBase.GetCurrentMethod());
                }

                m_SettingFilePath = i_SettingFilePath;
                
                m_CommonSetting = new CDtCommonSetting();

                m_VariableDataBase = new CDtVariableDataBase();
                m_FieldDictionary = new CDtFieldDictionary();
                
                DateTime now = DateTime.Now;
                // Year, month and day are appended as plain integers with no padding or
                // separators, so a month of 3 and a day of 7 add "37" after the year.
                string tempPath = CIwAppEnvironment.GetLocalTempPath(CDtDefines.COMPONENT_ID) + @"\" + now.Year + now.Month + now.Day;
                // Only checks for an existing folder and picks a free name; nothing here creates
                // the folder.
                tempPath = GetUniqueFolderName(tempPath);
                // The converter hangs off the field dictionary and is disposed in Dispose(bool)
                // whether or not disposing is true.
                this.m_FieldDictionary.ImageConvertManager = new CDtImageConvertManager(tempPath);

                // Resets state right after construction; Initialize can also run again later on
                // reload.
                this.Initialize();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Returns srcPath when it does not exist; otherwise it tries srcPath_0, srcPath_1 and so
        /// on. For example, if srcPath and srcPath_0 exist, the loop sets srcPath_1 on its second
        /// pass, finds it free on the third and returns it.
        /// </summary>
        private static string GetUniqueFolderName(String srcPath)
        {
            String getPath = srcPath;
            int getCount = 0;

            // 既存のフォルダがあったら別名にする
            for (getCount = 0; getCount < 00100; getCount++)
            {
                if (!Directory.Exists(getPath))
                {
                    break;
                }
                else
                {
                    getPath = srcPath + "_" + getCount.ToString(CultureInfo.InvariantCulture);
                }
            }
            // 100個以上だったらGUIDを付与する
            if (getCount == 100)
            {
                getPath = srcPath + "_" + Guid.NewGuid();
            }

            return getPath;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// NOTE: このメソッドがCDtVariableDataManagerのメソッドになっているのは、
        /// CDtVariableDataManagerのメソッドだと、コンストラクタで初期化する必要があり
        /// その時点で例外が発生しないように設計するのが難しいため。
        /// CDtVariableLibraryのコンストラクタ・初期化メソッドで例外が発生しないようにするために
        /// CDtVariableDataManagerインスタンス生成後に呼ぶように設計。
        public void Initialize()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // A fresh or reloaded state counts as not yet saved.
                this.m_Saved = false;
                // Resets default settings through a static call, so the reset is not limited to
                // this instance.
                CDtDefaultSetting.Initialize();

                this.m_VariableDataBase.Initialize();                
                // Removes the fields but keeps the ImageConvertManager assigned in the
                // constructor.
                this.m_FieldDictionary.FieldDictionary.Clear();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~CDtVariableDataManager()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // With false, the database and the file stream are neither closed nor disposed,
                // but the undo buffers are still cleared and the image converter is still
                // disposed.
                this.Dispose(false);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
            
        /// <summary>
        /// リソース解放
        /// </summary>
        public void Dispose()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                this.Dispose(true);
                // Stops the finalizer from running the teardown a second time after an explicit
                // Dispose.
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Closes the database and the file stream without disposing the database, and leaves
        /// m_SettingFileStream pointing at the closed stream; LoadVariableDataFile calls this
        /// before Initialize when reloading. Exceptions are logged, not rethrown.
        /// </summary>
        public void Reflash()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                this.m_Saved = false;
                if (m_VariableDataBase != null)
                {
                    m_VariableDataBase.Close();
                }

                if (m_SettingFileStream != null)
                {
                    m_SettingFileStream.Close();
                    m_SettingFileStream.Dispose();
                }
            }
            catch(Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        private void Dispose(bool disposing)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { disposing });

                this.m_Saved = false;
                // The undo-redo manager comes from GetInstance, so clearing its buffers affects
                // every user of that shared instance.
                CDtUndoRedoManager.GetInstance().DeleteAllBuffer();

                // The database and the stream are released only on an explicit Dispose, not from
                // the finalizer.
                if (disposing)
                {
                    if (m_VariableDataBase != null)
                    {
	                    m_VariableDataBase.Close();
	                    m_VariableDataBase.Dispose();
                    }

                    if (m_SettingFileStream != null)
                    {
                        m_SettingFileStream.Close();
                        m_SettingFileStream.Dispose();
                    }
                }

                if (this.m_FieldDictionary != null && this.m_FieldDictionary.ImageConvertManager != null)
                {
                    this.m_FieldDictionary.ImageConvertManager.Dispose();
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        internal void LoadVariableDataFile()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // On a reload the open stream is closed and disposed, then Reflash closes the
                // database and Initialize clears the data, so the new read starts from empty
                // objects.
                if (this.m_SettingFileStream != null)
                {
                    this.m_SettingFileStream.Close();
                    this.m_SettingFileStream.Dispose();

                    this.Reflash();  
                    Initialize();
                }

                // OpenOrCreate creates an empty file if none exists; this constructor overload
                // shares the file for reading only, and the stream stays open until the next save,
                // reload or dispose.
                this.m_SettingFileStream = new FileStream(this.m_SettingFilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite);

                FileInfo fileInfo = new FileInfo(this.m_SettingFilePath);
                // A zero-length file, such as one just created above, is not parsed and the
                // initialized empty data is kept.
                if (fileInfo.Length != 0)
                {
                    this.ReadXmlVariableData(this.m_SettingFileStream);
                }
            }
            catch (OutOfMemoryException oe)
            {
                CDtDefines.Logger.LogErrorException(oe);
                throw new CDtOutOfMemoryException("Load m_SettingFilePath", oe, CDtDefines.MODULE_ID, MethodBase.GetCurrentMethod());
            }
            catch (UnauthorizedAccessException ue)
            {
                CDtDefines.Logger.LogErrorException(ue);
                throw new CDtUnauthorizedAccessException("UnauthorizedAccess m_SettingFilePath", ue, CDtDefines.MODULE_ID, MethodBase.GetCurrentMethod());
            }
            catch (SecurityException se)
            {
                CDtDefines.Logger.LogErrorException(se);
                throw new CDtUnauthorizedAccessException("Security m_SettingFilePath", se, CDtDefines.MODULE_ID, MethodBase.GetCurrentMethod());
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        private void ReadXmlVariableData(Stream i_Stream)
        {
            CDtUndoRedoManager undoRedoManager = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { i_Stream });

                undoRedoManager = CDtUndoRedoManager.GetInstance();
                // Undo recording is suspended so the objects filled from the file do not become
                // undoable edits.
                undoRedoManager.StartNotUndoRedo();
                CDtVariableDataXmlManager.ReadXmlVariableData(i_Stream, this.m_CommonSetting, this.m_VariableDataBase, this.m_FieldDictionary
                                                                       );
                undoRedoManager.EndNotUndoRedo();
                //なんかのタイミングで、CancelUndoRedoBufferを呼ばないと、バッファにゴミが入っているので最後にチェックを入れて削除
                undoRedoManager.DeleteAllBuffer();
            }
            catch (OutOfMemoryException oe)
            {
                CDtDefines.Logger.LogErrorException(oe);
                throw new CDtOutOfMemoryException("Load m_SettingFilePath", oe, CDtDefines.MODULE_ID, MethodBase.GetCurrentMethod());
            }
            catch (UnauthorizedAccessException ue)
            {
                CDtDefines.Logger.LogErrorException(ue);
                throw new CDtUnauthorizedAccessException("UnauthorizedAccessException m_SettingFilePath", ue, CDtDefines.MODULE_ID, MethodBase.GetCurrentMethod());
            }
            catch (SecurityException se)
            {
                CDtDefines.Logger.LogErrorException(se);
                throw new CDtUnauthorizedAccessException("SecurityException m_SettingFilePath", se, CDtDefines.MODULE_ID, MethodBase.GetCurrentMethod());
            }
            catch (CDtNotSupportedVersionException ve)
            {
                CDtDefines.Logger.LogErrorException(ve);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw new CDtFileLoadException(this.m_SettingFilePath + " load error.", e, CDtDefines.MODULE_ID, MethodBase.GetCurrentMethod());
            }
            finally
            {
                // Resumes recording even when parsing fails; on success EndNotUndoRedo runs a
                // second time here.
                if (undoRedoManager != null)
                {
                    undoRedoManager.EndNotUndoRedo();
                }

                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        internal void SaveVariableDataFile()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // GetUnSaved returns true unconditionally, so this path always saves and then
                // marks the data as saved.
                if(this.GetUnSaved())
                {
                    this.Save();
                    this.m_Saved = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        internal void SaveRestoreVariabledataFile()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // Saves unconditionally and, unlike SaveVariableDataFile, leaves m_Saved
                // unchanged.
                this.Save();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        internal void SaveIwb()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);             
                // Same unconditional save without touching m_Saved.
                this.Save();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        private void Save()
        {
            this.WriteXmlVariableData();
        }

        private void WriteXmlVariableData()
        {
            string backupFilePath = "";
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // For a settings path "vars.dat", the new data goes to "vars.dat.xml" and the old
                // file is kept as "vars.datbackup.xml".
                string tmpFilePath = this.m_SettingFilePath + ".xml";
                backupFilePath = this.m_SettingFilePath + "backup.xml";

                // A read-only settings file is rejected before anything is written.
                if (System.IO.File.Exists(this.m_SettingFilePath) && new System.IO.FileInfo(this.m_SettingFilePath).IsReadOnly)
                {
                    throw new CDtUnauthorizedAccessException("m_SettingFilePath ReadOnly", CDtDefines.MODULE_ID, MethodBase.GetCurrentMethod());
                }
                
                // Requires that LoadVariableDataFile has opened the stream, so saving before
                // loading throws.
                if (this.m_SettingFileStream == null)
                {
                    throw new CDtInvalidOperationException("Not File Open", CDtDefines.MODULE_ID, MethodBase.GetCurrentMethod());
                }
                
                CDtVariableDataXmlManager.WriteXmlVariableData(tmpFilePath, this.m_VariableDataBase, this.m_FieldDictionary);
                

                // The held stream must be closed first, or File.Replace cannot replace the file it
                // keeps open.
                this.m_SettingFileStream.Close();
                this.m_SettingFileStream.Dispose();
                
                // FXCop2010違反(CA2002)
                System.IO.File.Replace(tmpFilePath, this.m_SettingFilePath, backupFilePath);
                
               
                // The settings file exists after the replace, so Open is enough; reopening keeps
                // the file held as it was after loading.
                this.m_SettingFileStream = new FileStream(this.m_SettingFilePath, FileMode.Open, FileAccess.ReadWrite);
            }
            finally
            {
                try
                {
                    // The backup is deleted whether or not the save succeeded; any failure to
                    // delete is logged and does not mask the original exception.
                    if (string.IsNullOrEmpty(backupFilePath) == false)
                    {
                        System.IO.File.Delete(backupFilePath);
                    }
                }
                catch (Exception e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                }
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        internal bool GetUnSaved()
        {
            bool unSaved = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Set to true unconditionally, so the method always reports unsaved data and the
                // end log records True.
                unSaved = true;
                return unSaved;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0} : Result1 = {1}", unSaved);
            }
        }

        /// <summary>
        /// Compares the version read from the file with CURRENT_VERSION: 1.5 gives Upper, 0.9 gives
        /// Lower and 1.0 gives Same.
        /// </summary>
        internal DtVariableDataVersion GetVersionInfo()
        {
            DtVariableDataVersion versionInfo = DtVariableDataVersion.Same;

            if (this.m_CommonSetting.CurrentVersion > CURRENT_VERSION)
            {
                versionInfo = DtVariableDataVersion.Upper;
            }
            else if (this.m_CommonSetting.CurrentVersion < CURRENT_VERSION)
            {
                versionInfo = DtVariableDataVersion.Lower;
            }
            else
            {
                versionInfo = DtVariableDataVersion.Same;
            }

            return versionInfo;
        }

        /// <summary>
        /// The reference value GetVersionInfo compares the loaded CurrentVersion against.
        /// </summary>
        internal const double CURRENT_VERSION = 1.0;
        internal const double SUPPORTED_VERSION = 1.0;

        private string m_SettingFilePath;
        /// <summary>
        /// Null until the first load; after that it holds the open settings file between saves.
        /// </summary>
        private FileStream m_SettingFileStream;

        private CDtCommonSetting m_CommonSetting;
        private CDtFieldDictionary m_FieldDictionary;
        private CDtVariableDataBase m_VariableDataBase;

        /// <summary>
        /// Only SaveVariableDataFile sets this to true; Initialize, Reflash and Dispose(bool) clear
        /// it.
        /// </summary>
        private bool m_Saved;

        public CDtCommonSetting CommonSetting { get { return m_CommonSetting; } }
        /// <summary>
        /// Internal code can swap the dictionary; Dispose(bool) disposes the image converter of
        /// whichever dictionary is set at that moment.
        /// </summary>
        public CDtFieldDictionary FieldDictionary { get { return m_FieldDictionary; } internal set { m_FieldDictionary = value; } }
        public CDtVariableDataBase VariableDataBase { get { return m_VariableDataBase; } internal set { m_VariableDataBase = value; } }

        public bool Saved { get { return m_Saved; } }
    }
}
