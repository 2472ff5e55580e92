/*
 * Base for undoable image edit commands. The public Do, Undo, Redo and Remove entry points wrap
 * the abstract DoCore, UndoCore, RedoCore and RemoveCore hooks that subclasses supply, and add
 * function logging around each. Each entry point clears a per-call cache of image-page checks both
 * before and after its hook, so IsImagePage answers from one operation never carry into the next.
 * Subclasses reach the shared page manager through m_imagePageManager and build their change
 * notifications with CreateChangeEventArgs, which marks every listed page as an updated image
 * edit. The constructor needs a non-null page manager and creates the cache.
 */
using System;
using System.Collections.Generic;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.ImageModel.Internal.ImagePage;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.DocumentModel.ImageModel.Internal.Command
{
    /// <summary>
    /// 編集コマンドの基底クラス
    /// </summary>
    internal abstract class CDtImageCommand : IDtImageCommand
    {
        /// <summary>
        /// ログクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtImageCommand";

        /// <summary>
        /// ページイメージ管理
        /// </summary>
        protected readonly CDtImagePageManager m_imagePageManager = null;

        /// <summary>
        /// キャッシュ検索キー | 画像編集対象ページかどうか
        /// </summary>
        private IDictionary<int, bool> m_imagePageCheckedIndex = null;
        #region 初期化

        /// <summary>
        /// コマンドの実行処理を行います。
        /// </summary>
        protected abstract CDtChangeEventArgs DoCore();
        /// <summary>
        /// アンドゥ処理を行います。
        /// </summary>
        protected abstract CDtChangeEventArgs UndoCore();
        /// <summary>
        /// リドゥ処理を行います。
        /// </summary>
        protected abstract CDtChangeEventArgs RedoCore();
        /// <summary>
        /// コマンド終了処理
        /// </summary>
        protected abstract void RemoveCore();
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        private CDtImageCommand()
        { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_imagePageManager">ページイメージ管理</param>
        public CDtImageCommand(CDtImagePageManager i_imagePageManager)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);

                // A null manager is rejected before any field is set, so every constructed command
                // has a manager that IsImagePage can query.
                if (i_imagePageManager == null)
                {
                    throw new ArgumentNullException("i_imagePageManager");
                }

                this.m_imagePageManager = i_imagePageManager;
                // The cache starts empty. IsImagePage fills it lazily, and each public entry point
                // empties it.
                this.m_imagePageCheckedIndex = new Dictionary<int, bool>();
            }
            catch (Exception ex)
            {
                // The exception is logged and rethrown unchanged, so the caller still receives the
                // ArgumentNullException.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }

        #endregion

        #region インターフェース実装

        /// <summary>
        /// コマンドの実行
        /// </summary>
        /// <returns>変更通知用の引数オブジェクト</returns>
        public CDtChangeEventArgs Do()
        {
            CDtChangeEventArgs retVal = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);

                // Clearing before the hook means DoCore starts with no cached answers, even if
                // IsImagePage was called outside an entry point.
                this.clearImagePageIndexList();
                retVal = this.DoCore();
            }
            finally
            {
                // The clear in finally runs whether DoCore returns or throws, so the cache is
                // empty between operations. The end log shows null when DoCore throws before
                // assigning retVal.
                this.clearImagePageIndexList();
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", retVal);
            }
            return retVal;
        }

        /// <summary>
        /// コマンドの巻き戻し
        /// </summary>
        /// <returns>変更通知用の引数オブジェクト</returns>
        public CDtChangeEventArgs Undo()
        {
            CDtChangeEventArgs retVal = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);

                // This follows the same clear-before and clear-after pattern as Do, around
                // UndoCore. Exceptions from UndoCore are not caught here and reach the caller
                // after the cache is cleared.
                this.clearImagePageIndexList();
                retVal = this.UndoCore();
            }
            finally
            {
                this.clearImagePageIndexList();
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", retVal);
            }
            return retVal;
        }

        /// <summary>
        /// コマンドの再実行
        /// </summary>
        /// <returns>変更通知用の引数オブジェクト</returns>
        public CDtChangeEventArgs Redo()
        {
            CDtChangeEventArgs retVal = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);

                // This mirrors Undo, but runs RedoCore.
                this.clearImagePageIndexList();
                retVal = this.RedoCore();
            }
            finally
            {
                this.clearImagePageIndexList();
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", retVal);
            }
            return retVal;
        }

        /// <summary>
        /// コマンド終了処理
        /// </summary>
        public void Remove()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);

                // Remove returns nothing. It only clears the cache around RemoveCore, which
                // releases whatever the subclass holds.
                this.clearImagePageIndexList();

                this.RemoveCore();
            }
            finally
            {
                this.clearImagePageIndexList();

                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 指定されたページ番号のリストから、PDFDocumentが要求する変更通知用の引数オブジェクトを生成します。
        /// ページは全部編集扱いとして、変更通知をするとしてください。
        /// </summary>
        /// <param name="i_updateList">編集ページ番号リスト</param>
        /// <returns>変更通知用の引数オブジェクト</returns>
        protected static CDtChangeEventArgs CreateChangeEventArgs(IList<int> i_updateList)
        {
            string FUNC_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            CDtChangeEventArgs retVal = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(FUNC_NAME, "Argument1 = {0}", i_updateList);

                // A null list throws ArgumentNullException, which the catch below logs and
                // rethrows.
                if (i_updateList == null)
                {
                    throw new ArgumentNullException("i_updateList");
                }

                retVal = new CDtChangeEventArgs();
                // Every listed page is reported as an Update change with the same old and new
                // index. An empty list gives an empty PageSettingsList, never null. A duplicated
                // index gives a duplicated entry.
                retVal.IsImageEdit = true; // 画像編集であることを示すフラグをONにする

                retVal.PageSettingsList = new List<CDtPageChangeSettings>();
                // For the list {2, 5}, this loop yields two Update entries: one with old and new
                // index 2, and one with old and new index 5.
                foreach (int item in i_updateList)
                {
                    CDtPageChangeSettings kind = new CDtPageChangeSettings();
                    kind.Kind = CDtPageChangeSettings.DtKind.Update;
                    kind.NewPageIndex = item;
                    kind.OldPageIndex = item;
                    retVal.PageSettingsList.Add(kind);
                }

            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(FUNC_NAME, "Return = {0}", retVal);
            }
            return retVal;
        }

        /// <summary>
        /// ページが画像編集対象のページかどうかを判定する。
        /// ページ１つにつき、２回以上の同じ処理をしないため、内部テーブルを作成している。
        /// 画像編集対象のページかどうかを判定する際は、必ず本メソッドから呼び出すこと。
        /// </summary>
        /// <param name="i_pageIndex">描画対象のページインデックス</param>
        /// <returns>判定結果（true：画像編集対象、false：画像編集しない）</returns>
        protected bool IsImagePage(int i_pageIndex)
        {
            bool retVal = false;

            // The first lookup for a page asks the manager and records the answer. Later lookups
            // in the same operation read the dictionary, so the manager is queried at most once
            // per page per Do, Undo, Redo or Remove.
            if (!m_imagePageCheckedIndex.ContainsKey(i_pageIndex))
            {
                retVal = m_imagePageManager.IsImagePage(i_pageIndex);
                m_imagePageCheckedIndex.Add(i_pageIndex, retVal);
            }
            else
            {
                // For example, checking page 3 twice during one UndoCore calls the manager once
                // and returns the stored result the second time.
                retVal = m_imagePageCheckedIndex[i_pageIndex];
            }

            return retVal;
        }
        #endregion

        /// <summary>
        /// 処理済みページリストをクリアする。
        /// </summary>
        private void clearImagePageIndexList()
        {
            // This is called at both ends of every public entry point. It keeps the dictionary
            // object and only removes its entries.
            this.m_imagePageCheckedIndex.Clear();
        }
    }
}
