/*
 * Inserts one new, named chapter into the document at a given chapter index, as a single editor
 * step built on CDtEditor. The constructor checks the index and name and stores them. EditDocument
 * does the insertion through the document data access object and then sets a success flag.
 * CreateUndoRedoCommand and RestoreException both build the insert-chapter undo/redo command from
 * the same stored index, and RestoreException runs its Undo only when the flag shows the insertion
 * went through. No PDF work is done, and the change event reports one added chapter.
 */
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit
{
    /// <summary>
    /// 章挿入用のエディットクラス
    /// </summary>
    public class CDtInsertNewChapterEditor : CDtEditor
    {
        #region メンバ変数

        /// <summary>
        /// ログのクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtInsertNewChapterEditor";

        /// <summary>
        /// 章挿入に成功したかどうか
        /// true:成功　false:失敗
        /// </summary>
        private bool m_isInsertNewChapterSuccess;

        /// <summary>
        /// 挿入対象章のインデックス
        /// </summary>
        private int m_newChapterIndex;

        /// <summary>
        /// 新しい章の名称
        /// </summary>
        private string m_newChapterName;
        #endregion


        #region コンストラクタ

        /// <summary>
        /// コンストラクタ(デフォルト引数なし用)
        /// </summary>
        private CDtInsertNewChapterEditor()
        {
        }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_toChapterIndex">挿入先の章インデックス</param>
        /// <param name="i_chapterName">挿入する章名称</param>
        /// <param name="i_documentDataAccessObject">ドキュメントデータアクセスクラス</param>
        public CDtInsertNewChapterEditor( int i_toChapterIndex, string i_chapterName, IDtDocumentDataAccessObject i_documentDataAccessObject )
            : base( i_documentDataAccessObject )
        {
            // The finally block logs the end of the constructor even when a check below throws, so
            // each start entry gets a matching end entry.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtInsertNewChapterEditor.CDtInsertNewChapterEditor", "Argument1 = {0} : Argument2 = {1}", i_toChapterIndex, i_chapterName );

                // The inherited CheckChapterPositionRange checks the index before any field is
                // set, so a rejected index leaves nothing stored.
                this.CheckChapterPositionRange( i_toChapterIndex );

                // A null name and an empty name are both rejected, and both are reported as
                // ArgumentNullException.
                if ( string.IsNullOrEmpty( i_chapterName ) )
                {
                    throw new System.ArgumentNullException( "i_chapterName" );
                }

                //フィールドを初期化
                this.m_newChapterIndex = i_toChapterIndex;
                // string.Copy gives the editor its own string instance for the name.
                this.m_newChapterName = string.Copy( i_chapterName );
                // The flag stays false unless EditDocument gets past InsertNewChapter. If that
                // call throws, RestoreException leaves the document as it is.
                this.m_isInsertNewChapterSuccess = false;    //初期値はfalse
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtInsertNewChapterEditor.CDtInsertNewChapterEditor", null );
            }
        }
        #endregion


        #region メソッド

        /// <summary>
        /// 編集準備処理のメソッド
        /// </summary>
        protected override void InitializeEdit()
        {
            //編集準備処理はここには記述しない
        }

        /// <summary>
        /// PDFの編集を行うメソッド
        /// </summary>
        protected override void EditPdf()
        {
            //PDFは編集しないので処理は書かない
        }

        /// <summary>
        /// ドキュメントの編集を行うメソッド
        /// </summary>
        protected override void EditDocument()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtInsertNewChapterEditor.EditDocument", null );

                //インデックス指定位置に新章を挿入する
                this.DocumentDataAccessObject.InsertNewChapter( this.m_newChapterIndex, this.m_newChapterName );

                //章の挿入に成功
                this.m_isInsertNewChapterSuccess = true;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtInsertNewChapterEditor.EditDocument", null );
            }
        }

        /// <summary>
        /// Undo/Redo用のコマンド生成メソッド
        /// </summary>
        /// <returns>Undo/Redoのコマンドクラス</returns>
        protected override IDtEditUndoRedoCommand CreateUndoRedoCommand()
        {
            IDtEditUndoRedoCommand result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtInsertNewChapterEditor.CreateUndoRedoCommand", null);

                // The command is given the stored index and the data access object, but not the
                // chapter name.
                result = new Internal.DocumentEdit.UndoRedo.CDtInsertNewChapterUndoRedoCommand(this.m_newChapterIndex, this.DocumentDataAccessObject);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtInsertNewChapterEditor.CreateUndoRedoCommand", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// IWB用の変更イベント引数を生成する
        /// </summary>
        /// <returns>変更イベント引数</returns>
        protected override CDtChangeEventArgs GetChangeEventArgs()
        {
            CDtChangeEventArgs result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtInsertNewChapterEditor.GetChangeEventArgs", null);

                CDtChangeIwbEventArgs changeIwbEventArgs = new CDtChangeIwbEventArgs();

                CDtChapterChangeSettings chapterChangeSettings = new CDtChapterChangeSettings();
                // Kind Add, with NewChapterIndex set to the insert position, tells listeners where
                // the chapter went. The settings list holds exactly this one entry.
                chapterChangeSettings.Kind = CDtChapterChangeSettings.DtKind.Add;
                chapterChangeSettings.NewChapterIndex = this.m_newChapterIndex;
                chapterChangeSettings.OldChapterIndex = -1; //挿入なので-1
                changeIwbEventArgs.ChapterSettingsList = new System.Collections.Generic.List<CDtChapterChangeSettings>();
                changeIwbEventArgs.ChapterSettingsList.Add( chapterChangeSettings );

                result = changeIwbEventArgs;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtInsertNewChapterEditor.GetChangeEventArgs", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 例外発生時の復帰用のメソッド
        /// </summary>
        public override void RestoreException()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtInsertNewChapterEditor.RestoreException", null );

                // The chapter is undone only if EditDocument finished the insertion; before that
                // there is no inserted chapter to reverse.
                if ( false != this.m_isInsertNewChapterSuccess )
                {
                    // A fresh command is built from the same index that CreateUndoRedoCommand
                    // uses, so recovering from an error reverses the insertion the same way an
                    // undo does.
                    Internal.DocumentEdit.UndoRedo.CDtInsertNewChapterUndoRedoCommand undoRedoCommand = new Internal.DocumentEdit.UndoRedo.CDtInsertNewChapterUndoRedoCommand(this.m_newChapterIndex,this.DocumentDataAccessObject);
                    undoRedoCommand.Undo();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtInsertNewChapterEditor.RestoreException", null );
            }
        }
        #endregion
    }
}
