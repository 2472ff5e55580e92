/*
 * Renames one chapter in the document composition, without touching the PDF, and keeps the old
 * name so the rename can be undone or reverted after a failed commit. The constructor validates
 * the index and the new name. EditDocument reads the current name, writes the new one and sets a
 * flag. CreateUndoRedoCommand and RestoreException both build an undo command from the index and
 * the saved old name; RestoreException does so only when the flag shows the rename took place.
 */
using System;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.UndoRedo;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit
{
    /// <summary>
    /// Iwbファイルから読みこんだ章名と、ユーザー編集による章名の変更を検知して、
    /// Document情報の変更及びUndoRedoを実行するクラス
    /// </summary>
    public class CDtRenameChapterEditor : CDtEditor
    {
	    #region　定数定義
        /// <summary>ログ出力のクラス名称</summary>
        private const string LOG_CLASS_NAME = "CDtRenameChapterEditor";
        #endregion
        
        #region 内部変数定義
        /// <summary>
        /// Set only after the new name has been written, so RestoreException does nothing when
        /// EditDocument failed before the change.
        /// </summary>
        private bool m_isRenameChapterSuccess;
        private int m_renameChapterIndex;   // リネーム対象の章インデックス
        // リネーム後の指定章名
        private string m_newChapterName = string.Empty;
        // リネーム前の指定章名
        private string m_oldChapterName = string.Empty;
        #endregion
        
        #region 生成
        //デフォルトコンストラクタ生成禁止
        private CDtRenameChapterEditor() { }

        /// <summary>
        /// フィールドの初期化を行います。
        /// </summary>
        public CDtRenameChapterEditor(
            int i_renameChapterIndex,
            string i_newChapterName,
            IDtDocumentDataAccessObject i_documentDataAccessObject)
            : base(i_documentDataAccessObject)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtRenameChapterEditor", "Argument1 = {0} : Argument2 = {1}", i_renameChapterIndex, i_newChapterName);

                //**引数チェック
                CheckChapterIndexRange(new int[] { i_renameChapterIndex });

                // 空白はNGとする
                if (string.IsNullOrEmpty(i_newChapterName))
                {
                    // An empty name is rejected with the same exception type as null.
                    throw new ArgumentNullException("i_newChapterName");
                }

                m_renameChapterIndex = i_renameChapterIndex;
                m_newChapterName = string.Copy(i_newChapterName);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtRenameChapterEditor");
            }
        }
        #endregion
        
        #region 継承メソッド実装
        /// <summary>
        /// 編集前の初期化処理
        /// </summary>
        protected override void InitializeEdit() 
        {
            // No preparation is needed, because the current name is read in EditDocument.
            return;
        }
        /// <summary>
        /// PDFの編集
        /// PDFの編集は発生しない処理
        /// </summary>
        protected override void EditPdf()
        {
            // Renaming changes only document data, so the PDF is left as it is.
            return;
        }
        /// <summary>
        /// Document情報の編集
        /// </summary>
        protected override void EditDocument()
        {
            try
            {
                // The old name is captured at edit time, not in the constructor, so undo restores
                // the name the chapter had when the edit ran. The new name is assigned on the
                // chapter object that GetChapter returns.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".EditDocument");

                // 指定章情報を取得する
                CDtChapterComposition renameChapter = DocumentDataAccessObject.GetChapter(m_renameChapterIndex);

                // リネーム前の指定章名を記憶する
                m_oldChapterName = string.Copy(renameChapter.Name);

                // 指定章名を変更する
                renameChapter.Name = m_newChapterName;

                // 確定OKの状態にする
                m_isRenameChapterSuccess = true;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".EditDocument");
            }
        }
        /// <summary>
        /// 戻す/やり直しコマンド生成メソッド
        /// </summary>
        /// <returns>取り消し/やり直しコマンド</returns>
        protected override IDtEditUndoRedoCommand CreateUndoRedoCommand()
        {
            IDtEditUndoRedoCommand command = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CreateUndoRedoCommand");

                //**UndoRedoデータ作成
                // リネーム対象の章情報、リネーム前の指定章名
                command = new CDtRenameChapterUndoRedoCommand(m_renameChapterIndex, m_oldChapterName, DocumentDataAccessObject);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CreateUndoRedoCommand", "Return = {0}", command);
            }
            return command;
        }
        /// <summary>
        /// 変更情報作成メソッド
        /// </summary>
        /// <returns>変更情報</returns>
        protected override CDtChangeEventArgs GetChangeEventArgs()
        {
            CDtChangeEventArgs eventArgs = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetChangeEventArgs");

                // ドキュメントデータの変更通知メンバを生成
                var iwbArgs = new CDtChangeIwbEventArgs()
                {
                    ChapterSettingsList = new System.Collections.Generic.List<CDtChapterChangeSettings>()
                };
                // A single Update entry with the same old and new index reports that the chapter
                // changed in place without moving.
                var setting = new CDtChapterChangeSettings();
                // リネーム対象の章情報を変更通知メンバに追加
                setting.Kind = CDtChapterChangeSettings.DtKind.Update;
                setting.OldChapterIndex = m_renameChapterIndex;
                setting.NewChapterIndex = m_renameChapterIndex;
                iwbArgs.ChapterSettingsList.Add(setting);

                eventArgs = iwbArgs;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetChangeEventArgs", "Return = {0}", eventArgs);
            }
            return eventArgs;
        }
        /// <summary>
        /// コミット時の例外が発生した際のDocument情報とPDFバッファの復元処理
        /// </summary>
        public override void RestoreException()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".RestoreException");

                // Recovery reuses the undo command's Undo rather than writing the old name back
                // directly.
                if (true == m_isRenameChapterSuccess)
                {
                    //**Document情報を元に戻す
                    var command = new CDtRenameChapterUndoRedoCommand(m_renameChapterIndex, m_oldChapterName, DocumentDataAccessObject);
                    command.Undo();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".RestoreException");
            }
        }
        #endregion
    }
}
