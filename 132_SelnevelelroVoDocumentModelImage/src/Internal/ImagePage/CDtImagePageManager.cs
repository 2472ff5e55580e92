/*
 * Caches page objects for one image source, keyed by page number, and guards index-based access
 * with an initialization check and a range check against the source's page count. Initialze binds
 * a source and empties the cache; Terminate unbinds it, and every checked method then throws
 * InvalidOperationException. GetImagePage turns an index into a page number and returns the cached
 * object for it, creating one on first use, so correction state kept on the page object survives
 * between calls. BackupImage and ReplacePage change which number an index maps to in the source,
 * then move the cached object to the new key.
 */
using System;
using System.Collections.Generic;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.ImageModel.Internal.ImageSource;

namespace Selnevel.elroVo.DocumentModel.ImageModel.Internal.ImagePage
{
    /// <summary>
    /// 画像ページ管理を行う
    /// </summary>
    /// <remarks>
    /// 画像ページ管理を行う
    /// </remarks>
    internal class CDtImagePageManager
    {
        #region 定数

        private const String LOG_CLASS_NAME = "CDtImagePageManager";

        #endregion 定数

        #region フィールド

        /// <summary>
        /// Null before Initialze and after Terminate; throwIfNotInitialized tests exactly this.
        /// </summary>
        private IDtImageSource m_sourceImageData;
        /// <summary>
        /// Keys are page numbers, not indexes, and each value's own page number equals its key;
        /// replaceImagePageNumber keeps the two in step.
        /// </summary>
        private readonly IDictionary<int, CDtImagePage> m_imagePageList;

        #endregion フィールド

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks>
        /// 初期化に必須な情報がないため、他のメソッドを利用するには
        /// Initializeメソッドを呼び出す必要がある
        /// </remarks>
        public CDtImagePageManager()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());

                // Created once and only cleared afterwards, which lets the field be readonly while
                // the source is rebound.
                m_imagePageList = new Dictionary<int, CDtImagePage>();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        #endregion コンストラクタ

        #region パブリックメソッド

        /// <summary>
        /// 初期化を行う
        /// </summary>
        /// <param name="i_imageSource">画像情報を取得するクラスのインスタンス</param>
        public void Initialze(IDtImageSource i_imageSource)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}",
                    i_imageSource);

                // A null source is rejected before clear runs, so a failed call leaves the
                // previous binding and cache in place.
                if (i_imageSource == null)
                {
                    throw new ArgumentNullException("i_imageSource");
                }

                // Drops page objects built for a previous source, since each one holds that
                // source.
                clear();
                
                m_sourceImageData = i_imageSource;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 編集状態をクリアする
        /// </summary>
        public void Terminate()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());

                // Leaves the manager uninitialized; Initialze must be called again before the
                // checked methods can be used.
                clear();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 画像ページを全件削除
        /// </summary>
        public void ClearImagePages()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
                // Empties only the cache: the source stays bound, and later GetImagePage calls
                // build new page objects whose correction state starts empty.
                m_imagePageList.Clear();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ページインデックスに対応したページが編集対象ページかを判断する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>編集対象ページならtrue、それ以外はfalse</returns>
        /// <exception cref="System.InvalidOperationException">
        /// 初期化が行われていない場合
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// i_pageIndexがPDFのページ数+背景ページ数より大きい又は0より小さい場合
        /// </exception>
        public bool IsImagePage(int i_pageIndex)
        {
            bool returnvalue = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Argument1 = {0}",
                    i_pageIndex);
                throwIfNotInitialized();

                // Valid indexes run from 0 to page count minus one: with 5 pages, 4 is accepted
                // and 5 throws.
                if (i_pageIndex < 0 || i_pageIndex >= m_sourceImageData.GetPageCount())
                {
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }

                int pageNumber = m_sourceImageData.ConvertToPageNumber(i_pageIndex);
                // The source answers by page number, so the index is converted first.
                returnvalue = m_sourceImageData.IsImagePage(pageNumber);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Return = {0}", returnvalue);
            }
            return returnvalue;
        }

        /// <summary>
        /// 指定されたページインデックスの画像ページインスタンスを返す
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>編集番号デックスに対応した画像編集対象ページ</returns>
        /// <exception cref="System.InvalidOperationException">
        /// 初期化が行われていない場合
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// i_pageIndexがPDFのページ数+背景ページ数より大きい又は0より小さい場合
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// PDFページの場合
        /// </exception>
        public CDtImagePage GetImagePage(int i_pageIndex)
        {
            string methodLog = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            CDtImagePage imagePage = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodLog, "Argument1 = {0}",
                    i_pageIndex);

                // IsImagePage already performs the initialization and range checks, so they are
                // not repeated here.
                if (!IsImagePage(i_pageIndex))
                {
                    throw new ArgumentException("画像ページではないインデックスが指定されました", "i_pageIndex");
                }

                int pageNumber = m_sourceImageData.ConvertToPageNumber(i_pageIndex);

                // m_imagePageListに生成済みの値があれば再利用する。
                // なければ新規で生成する
                if (!m_imagePageList.TryGetValue(pageNumber, out imagePage))
                {
                    imagePage = getImagePageByPageNumber(pageNumber);
                    m_imagePageList.Add(pageNumber, imagePage);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodLog, "Return = {0}", imagePage);
            }
            return imagePage;
        }

        /// <summary>
        /// 画像ページのバックアップを作成する
        /// </summary>
        /// <param name="i_pageIndex">対象ページのページインデックス</param>
        /// <returns>バックアップのページ番号</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// i_pageIndexがPDFのページ数+背景ページ数より大きい又は0より小さい場合
        /// </exception>
        public int BackupImage(int i_pageIndex)
        {
            string methodLog = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            int backupPageNumber = 0;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodLog, "Argument1 = {0}",
                    i_pageIndex);
                throwIfNotInitialized();

                if (i_pageIndex < 0 || i_pageIndex >= m_sourceImageData.GetPageCount())
                {
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }

                // The number is read before and after the backup because the source's BackupImage
                // may change which number the index maps to; the cached object is then moved from
                // the old number to the new one.
                int original = m_sourceImageData.ConvertToPageNumber(i_pageIndex);
                // The returned number comes from the source's BackupImage, not from the before and
                // after lookups.
                backupPageNumber = m_sourceImageData.BackupImage(i_pageIndex);
                int backup = m_sourceImageData.ConvertToPageNumber(i_pageIndex);

                // 編集対象のページ番号を入れ替えた場合、管理Listのキーも入れ替える
                replaceImagePageNumber(original, backup);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodLog, "Return = {0}", backupPageNumber);
            }
            return backupPageNumber;
        }

        /// <summary>
        /// ページ差し替えを行う
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_replacePageNumber">差し替えページ番号</param>
        /// <returns>差し替え前のページ番号</returns>
        /// <exception cref="System.InvalidOperationException">
        /// 初期化が行われていない場合
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// i_pageIndexがPDFのページ数+背景ページ数より大きい又は0より小さい場合
        /// </exception>
        public int ReplacePage(int i_pageIndex, int i_replacePageNumber)
        {
            int originalPageNumber = 0;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1}",
                    i_pageIndex,
                    i_replacePageNumber);
                throwIfNotInitialized();

                if (i_pageIndex < 0 || i_pageIndex >= m_sourceImageData.GetPageCount())
                {
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }

                // Taken before the source replaces the page; it is both the old cache key and the
                // value returned to the caller.
                int beforePageNumber = m_sourceImageData.ConvertToPageNumber(i_pageIndex);
                m_sourceImageData.ReplacePage(i_pageIndex, i_replacePageNumber);

                originalPageNumber = beforePageNumber;
                // Unlike BackupImage, the new key is the number given by the caller, not one read
                // back from the source.
                replaceImagePageNumber(beforePageNumber, i_replacePageNumber);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Return = {0}", originalPageNumber);
            }
            return originalPageNumber;
        }
        
        /// <summary>
        /// 画像ファイルの削除を行う
        /// </summary>
        /// <param name="i_pageNumber">削除を行う画像ファイルのページ番号</param>
        /// <exception cref="System.InvalidOperationException">
        /// 初期化が行われていない場合
        /// </exception>
        public void DeleteImage(int i_pageNumber)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}",
                    i_pageNumber);
                throwIfNotInitialized();

                // Takes a page number, not an index, so no range check applies; the page cache is
                // not changed here.
                m_sourceImageData.DeleteImage(i_pageNumber);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        #endregion パブリックメソッド

        #region プライベートメソッド

        /// <summary>
        /// Initializeが行われているか調べ、行われていない場合は例外を送出する
        /// </summary>
        private void throwIfNotInitialized()
        {
            if (m_sourceImageData == null)
            {
                throw new InvalidOperationException("初期化が行われていません");
            }
        }

        /// <summary>
        /// 各種メンバ変数の初期化を行う
        /// </summary>
        private void clear()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());

                // Initialze also calls this and sets the new source only afterwards.
                m_sourceImageData = null;
                m_imagePageList.Clear();
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 指定されたページ番号に対応した画像ページを返す
        /// </summary>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <returns>編集対象ページ</returns>
        private CDtImagePage getImagePageByPageNumber(int i_pageNumber)
        {
            CDtImagePage imageEditPageInstance = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}",
                    i_pageNumber);

                // The page constructor rejects a null source and a negative number.
                imageEditPageInstance = new CDtImagePage(m_sourceImageData, i_pageNumber);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", imageEditPageInstance);
            }
            return imageEditPageInstance;
        }

        /// <summary>
        /// 管理Listで保持している編集対象ページ番号の差し替え処理を行う
        /// </summary>
        /// <param name="i_beforePageNumber">変更前ページ番号</param>
        /// <param name="i_afterPageNumber">変更後ページ番号</param>
        private void replaceImagePageNumber(int i_beforePageNumber, int i_afterPageNumber)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1}",
                    i_beforePageNumber,
                    i_afterPageNumber);

                CDtImagePage imagePage = null;
                // A cached object is kept so its correction state survives renumbering: cached
                // under 3 and renumbered to 7, it gets page number 7, leaves key 3 and is added
                // under 7.
                if (m_imagePageList.TryGetValue(i_beforePageNumber, out imagePage))
                {
                    imagePage.ReplacePageNumber(i_afterPageNumber);
                    // Keyとして扱っているページ番号を入れ替え
                    m_imagePageList.Remove(i_beforePageNumber);
                    // Removing the old key first lets a renumbering to the same number work; if
                    // the new number is already a key, Add throws ArgumentException.
                    m_imagePageList.Add(i_afterPageNumber, imagePage);
                }
                else
                {
                    // 未保持の場合は新規作成
                    imagePage = getImagePageByPageNumber(i_afterPageNumber);
                    // The new page object starts with no correction flags and zero rotation.
                    m_imagePageList.Add(i_afterPageNumber, imagePage);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        #endregion プライベートメソッド
    }
}
