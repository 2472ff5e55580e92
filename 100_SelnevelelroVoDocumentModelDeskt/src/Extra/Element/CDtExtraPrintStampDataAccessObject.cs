/*
 * Exposes the registered stamps used for stamp printing, their previews and the stamp font, color
 * and encircle alternatives. Every instance-level stamp operation (list, move, add, edit, delete,
 * save, unique name, existence check, manager access) goes through the StampUtility property,
 * which builds one CDtStampUtility on first use and keeps it for later calls on this object. The
 * preview grid and preview image calls instead use static CDtStampUtility methods, with the paper
 * width and height taken from the default binder settings. The alternative lists come from static
 * CDtAlternativeUtility calls and need no instance state. Dispose releases the utility instance if
 * one was built and sets the disposed flag, which only Dispose(bool) reads.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Extra.Protected;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Utility;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Extra.Element
{
    /// <summary>
    /// 印刷元データベース スタンプ用のデータベースオブジェクト.
    /// </summary>
    /// <remarks>
    /// VersionUpより追加インポートされる印刷元完了ファイル用の
    /// 印刷元データベースエッジの操作を行う.
    /// </remarks>
    public class CDtExtraPrintStampDataAccessObject : IDisposable
    {
        #region 定数

        /// <summary>
        /// ログ用クラス名
        /// </summary>
        private const String LOG_CLASS_NAME = "CDtExtraPrintStampDataAccessObject";

        #endregion
        /// <summary>
        /// Dispose済みなのか
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// スタンプ管理クラスインスタンス
        /// </summary>
        private CDtStampUtility _stampUtility;
        /// <summary>
        /// スタンプ管理クラスインスタンス(遅延構築)
        /// </summary>
        private CDtStampUtility StampUtility
        {
            // Lazy creation: the utility is built on the first stamp operation rather than in the
            // constructor, and no lock is taken here.
            get
            {
                // Also true after Dispose has set the field back to null, so a later stamp call on
                // this object builds a fresh utility.
                if (_stampUtility == null)
                {
                    _stampUtility = new CDtStampUtility();
                }
                return _stampUtility;
            }
        }

        #region 制御関数
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtExtraPrintStampDataAccessObject()
        {
            // A null utility means none has been built yet; the StampUtility getter and
            // Dispose(bool) both rely on this.
            m_disposed = false;
            _stampUtility = null;
        }

        /// <summary>
        /// オブジェクトをDisposeします.
        /// </summary>
        /// <remarks>
        /// なし
        /// </remarks>
        public void Dispose()
        {
            try
            {
                // The start and end log calls sit in try/finally, so the end entry is written even
                // if Dispose(true) throws.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name);
                Dispose(true);
                // The class declares no finalizer, but this still stops the runtime from
                // finalizing a derived type that adds one, because cleanup has already run.
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region 登録スタンプ機能
        /// <summary>
        /// EyeLead Binderに登録されているスタンプ印刷用のスタンプの情報を取得する
        /// </summary>
        /// <returns>登録数分のスタンプ印刷用のスタンプの情報</returns>
        /// <remarks>
        /// なし
        /// </remarks>
        public IList<CDtStampData> GetRegisterStampData()
        {
            // Returns the StampList of the manager that the lazily built utility holds, so it
            // reads the same manager that GetRegisterStampManager returns.
            return StampUtility.GetRegisterStampManager().StampList;
        }
        /// <summary>
        /// 登録されているスタンプを移動する。
        /// </summary>
        /// <param name="i_targetId">変更対象のスタンプのID</param>
        /// <param name="i_moveType">変更する方向</param>
        public void MoveRegisterStampData(String i_targetId, DtMoveStampDataType i_moveType)
        {
            // Building the utility through the property means a move can be the first stamp call
            // on this object.
            StampUtility.MoveRegisterStampData(i_targetId, i_moveType);
        }

        /// <summary>
        /// 登録スタンプ機能に、スタンプを追加する。
        /// </summary>
        /// <param name="i_addStampData">追加するスタンプ</param>
        /// <remarks>
        /// 引数のスタンプ名が、登録スタンプで使われていなかったら、スタンプを追加する.
        /// 既に同じスタンプ名が使われていたら、スタンプを追加しない.
        /// </remarks>
        public void AddRegisterStampData(CDtStampData i_addStampData)
        {
            StampUtility.AddRegisterStampData(i_addStampData);
        }
        /// <summary>
        /// 登録されているスタンプを編集する
        /// </summary>
        /// <param name="i_editStampData">編集したデータ</param>
        /// <param name="i_editTargetId">編集対象データのId</param>
        public void EditRegisterStampData(CDtStampData i_editStampData, String i_editTargetId)
        {
            StampUtility.EditRegisterStampData(i_editStampData,i_editTargetId);
        }

        /// <summary>
        /// 登録スタンプ機能から、スタンプを削除する。
        /// </summary>
        /// <param name="i_deleteTargetId">削除対象のスタンプのID</param>
        public void DeleteRegisterStampData(String i_deleteTargetId)
        {
            StampUtility.DeleteRegisterStampData(i_deleteTargetId);
        }

        /// <summary>
        /// 登録スタンプ管理クラスの情報を、登録済みスタンプファイルに保存する。
        /// </summary>
        public void SaveRegisterStampData()
        {
            // Goes through the same utility instance as the move, add, edit and delete calls made
            // on this object.
            StampUtility.SaveRegisterStampData();
        }

        /// <summary>
        /// ユニークな登録スタンプ名を作成する。
        /// </summary>
        /// <param name="i_baseStampName">新規スタンプ名称に使用する基準スタンプ名称</param>
        /// <returns>スタンプ名称</returns>
        public String CreateUniqueRegisterStampName(String i_baseStampName)
        {
            return StampUtility.CreateUniqueRegisterStampName(i_baseStampName);
        }

        /// <summary>
        /// 登録スタンプ名が登録済みスタンプに存在するかどうかをチェックする。
        /// </summary>
        /// <param name="i_stampName">チェック対象のスタンプ名</param>
        /// <returns>同じスタンプ名があったら、true。なかったらfalse。</returns>
        public Boolean IsExistRegisterStampName(String i_stampName)
        {
            return StampUtility.IsExistRegisterStampName(i_stampName);
        }

        /// <summary>
        /// スタンプ名の最大文字数を返す
        /// </summary>
        /// <returns>最大文字数</returns>
        public static Int32 GetStampNameMaxLength()
        {
            // A fixed value that depends on no settings or instance; it is static, so callers can
            // check a name length without creating this object.
            return 31;
        }

        /// <summary>
        /// スタンプ印刷用のスタンプのプレビュー画像の表示ができるグリッドを取得します
        /// </summary>
        /// <param name="i_actualHeight">表示エリアの高さ</param>
        /// <returns>スタンプ印刷用のスタンプのプレビュー画像の表示ができるグリッド</returns>
        public CDtStampPreviewGridImage GetStampPreviewGridImage(Double i_actualHeight)
        {
            // The paper size comes from the default binder settings and not from any stamp, so the
            // grid is always sized for that default paper, and this call never builds the lazy
            // utility.
            CDtDefaultSettings defaultBinderSettings = CDtExtraCommonData.GetDefaultBinderSettings();
            return CDtStampUtility.GetStampPreviewGridImage(defaultBinderSettings.PaperWidth, defaultBinderSettings.PaperHeight, i_actualHeight);
        }

        /// <summary>
        /// 設定されているスタンプ印刷用のスタンプを表示するプレビュー画像を取得する
        /// </summary>
        /// <param name="i_actualHeight">プレビュー表示エリアの高さ</param>
        /// <param name="i_stampList">プレビュー画像に表示する、スタンプのリスト</param>
        /// <param name="i_previewAreaScale">プレビューを表示するエリアのスケール(プレビューエリアサイズと対象紙サイズが異なる場合に使用)</param>
        /// <returns>プレビュー画像</returns>
        public CDtStampPreviewImage GetStampPreviewImage(Double i_actualHeight, IList<CDtStampData> i_stampList, Double i_previewAreaScale)
        {
            // Uses the same default paper size as the grid; the stamp list and area scale are
            // passed through unchanged, and the lazy utility is not touched.
            CDtDefaultSettings defaultBinderSettings = CDtExtraCommonData.GetDefaultBinderSettings();
            return CDtStampUtility.GetStampPreviewImage(defaultBinderSettings.PaperWidth, defaultBinderSettings.PaperHeight, i_actualHeight, i_stampList, i_previewAreaScale);
        }

        /// <summary>
        /// スタンプの代替フォント情報を取得する
        /// </summary>
        /// <returns>フォント代替情報</returns>
        public static IList<CDtAlternativeItem> GetStampFontAlternative()
        {
            // Static, like the other alternative getters, so it can be called without an instance
            // or a built utility.
            return CDtAlternativeUtility.GetFontAlternative();
        }

        /// <summary>
        /// スタンプの代替文字色情報を取得する
        /// </summary>
        /// <returns>文字色代替情報</returns>
        public static IList<CDtAlternativeItem> GetStampFontColorAlternative()
        {
            return CDtAlternativeUtility.GetFontColorAlternative();
        }

        /// <summary>
        /// スタンプの代替文字飾り情報を取得する
        /// </summary>
        /// <returns>文字飾り代替情報</returns>
        public static IList<CDtAlternativeItem> GetStampEncicleAlternative()
        {
            return CDtAlternativeUtility.GetStampEncicleAlternative();
        }

        /// <summary>
        /// スタンプ印刷用のスタンプ管理クラスを取得する。
        /// </summary>
        /// <returns>スタンプ管理クラス</returns>
        /// <remarks>
        /// なし
        /// </remarks>
        internal CDtStampManager GetRegisterStampManager()
        {
            // This internal accessor returns the same manager whose StampList GetRegisterStampData
            // exposes.
            return StampUtility.GetRegisterStampManager();
        }
        #endregion



        /// <summary>
        /// リソースを解放します.
        /// </summary>
        /// <param name="i_disposing">Disposingか</param>
        /// <remarks>
        /// なし
        /// </remarks>
        protected virtual void Dispose(bool i_disposing)
        {
            // After the first call sets m_disposed, later calls do nothing, so Dispose can be
            // called more than once.
            if (!m_disposed)
            {
                // Managed cleanup runs only on the Dispose() path; with false only the flag is
                // set.
                if (i_disposing)
                {
                    // スタンプ関連クラスをクリーンアップする
                    if (_stampUtility != null)
                    {
                        // Only a utility that was actually built is disposed; if no stamp call was
                        // made there is nothing to release.
                        _stampUtility.Dispose();
                        // Clearing the reference keeps a second cleanup from disposing the same
                        // utility twice and lets the getter build a new one.
                        _stampUtility = null;
                    }
                }

                // Set whether or not managed cleanup ran, so every later Dispose(bool) call is
                // skipped.
                m_disposed = true;
            }
        }
    }
}
