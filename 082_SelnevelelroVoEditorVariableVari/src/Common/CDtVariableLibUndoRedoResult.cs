/*
 * Carries the outcome of an undo/redo run to the host: a list of per-command results and the pages
 * to redraw or re-preview. The public result exposes UpdatePageList only by reading through the
 * internal CDtUpdateUndoRedoResult. That internal class also holds the page-field pairs and the
 * NeedCheckVariablePrint flag. Both classes have internal constructors and setters, so only this
 * library creates and fills them.
 */
using Selnevel.elroVo.DocumentModel.Common;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.Common
{
    /// <summary>
    /// Host層で指定するUndo/Redoコマンド実行結果の情報の情報を保持するクラスです。
    /// </summary>
    public class CDtVariableLibUndoRedoResult
    {
        /// <summary>
        /// 各変更点Commandの結果情報が格納されたリストを取得します。
        /// </summary>
        public Collection<object> CommandResultList { get; internal set; }

        /// <summary>
        /// 再描画・プレビュー更新を実施するページ番号のリストを取得します。
        /// </summary>
        public IList<int> UpdatePageList
        {
            get{
                // UpdateUndoRedoResult must be set before this property is read, otherwise
                // dereferencing it throws. The list returned is the inner object's own list.
                return UpdateUndoRedoResult.UpdatePageList ;
            }
        }

        /// <summary>
        /// 可変請求情報の再描画・プレビュー更新の情報を保持するクラスを取得します。
        /// </summary>
        internal CDtUpdateUndoRedoResult UpdateUndoRedoResult { get; set; }


        /// <summary>
        /// 初期化を行います。
        /// </summary>
        internal CDtVariableLibUndoRedoResult()
        {
        }
    }


    /// <summary>
    /// Host層で指定するUndo/Redoコマンド実行結果の情報の情報を保持するクラスです。
    /// </summary>
    internal class CDtUpdateUndoRedoResult
    {
        /// <summary>
        /// 再描画・プレビュー更新を実施するページ番号のリストを取得または設定します。
        /// </summary>
        public IList<int> UpdatePageList { get; internal set; }

        /// <summary>
        /// 再描画・プレビュー更新を実施するページ情報-可変項目情報の情報のリストを取得または設定します。
        /// </summary>
        public IList<CDtPageFieldPair> PageFieldPairList { get; internal set; }

        /// <summary>
        /// 可変節情報変更チェックを行うかを取得または設定します。
        /// </summary>
        public bool NeedCheckVariablePrint { get; internal set; }


        /// <summary>
        /// 初期化を行います。
        /// </summary>
        internal CDtUpdateUndoRedoResult()
        {
            // The lists start as null and the flag as false until the library assigns them, so
            // UpdatePageList reads null for an unfilled result.
            UpdatePageList         = null;
            PageFieldPairList      = null;
            NeedCheckVariablePrint = false;
        }
    }
}
