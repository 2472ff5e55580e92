/*
 * Saves up to three JPEG thumbnails (small, middle, large) of a document into a binder under
 * "root/Thumbnail/". SetThumbnail encodes the supplied images to temp files and flags each slot it
 * wrote. Save then copies the flagged files into the binder, tags them with thumbnail metadata,
 * and deletes stored thumbnails for unflagged slots. The required order is
 * MakeTemporaryFolderName, SetThumbnail, Save. Index i links the file name, the thumbnail size,
 * the temp path, the flag and the stored path of one slot across every array. Load, Complement and
 * Close do nothing here.
 */
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.Common.BinderTK;
using System;
using System.Globalization;
using System.IO;
using System.Windows.Media.Imaging;


namespace Selnevel.elroVo.Binder
{
    /// <summary>
    /// サムネイルファイル
    /// </summary>
    internal class CDtBinderThumbnailFile : CDtBinderTargetFile
    {
        /// <summary>
        /// サムネイルファイルの名称
        /// </summary>
        private static readonly string[] THUMBNAIL_FILENAMES = new string[]
		{
			"small.jpg",
			"middle.jpg",
			"large.jpg"
		};

        /// <summary>
        /// サムネイルサイズの定義
        /// </summary>
        private static readonly DtThumbnailSize[] THUMBNAIL_SIZES = new DtThumbnailSize[]
        {
            DtThumbnailSize.Size48,		// small
			DtThumbnailSize.Size96,		// middle
			DtThumbnailSize.Size256		// large
		};

        /// <summary>
        /// サムネイルの識別子
        /// </summary>
        private const string THUMBNAIL_IDENTIFIER = "root/Thumbnail/";


        /// <summary>
        /// サムネイルファイルのパス
        /// </summary>
        private string[] m_thumbnailFilePath = new string[3];    // small、middle、large の3種類

        /// <summary>
        /// サムネイルをBinderに保存するフラグ
        /// </summary>
        private bool[] m_isSetThumbnail = new bool[3];

        /// <summary>
        /// 中間モジュールに保存しているパス
        /// </summary>
        private readonly string[] m_storedThumbnailFilePath = new string[3];

        
        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CDtBinderThumbnailFile()
        {
            // Example: slot 0 gets "root/Thumbnail/small.jpg", and slot 2 gets
            // "root/Thumbnail/large.jpg".
            for (int i = 0; i < m_storedThumbnailFilePath.Length; i++)
            {
                // THUMBNAIL_FILENAMES must have at least as many entries as the three-slot arrays.
                m_storedThumbnailFilePath[i] = THUMBNAIL_IDENTIFIER + THUMBNAIL_FILENAMES[i];
            }
        }


        /// <summary>
        /// テンポラリフォルダ名の作成
        /// </summary>
        /// <param name="i_instanceTemporaryFolder">インスタンステンポラリフォルダ名</param>
        internal override void MakeTemporaryFolderName(string i_instanceTemporaryFolder)
        {
            // Fills all three temp paths so SetThumbnail and Save can use any slot.
            for (int i = 0; i < m_thumbnailFilePath.Length; i++)
            {
                // Each slot keeps its own file name inside the instance folder.
                m_thumbnailFilePath[i] = Path.Combine(i_instanceTemporaryFolder, THUMBNAIL_FILENAMES[i]);
            }
        }

        /// <summary>
        /// テンポラリフォルダ名の破棄
        /// </summary>
        internal override void ClearTemporaryFolderName()
        {
            // Clears every slot's temp path. The flags are left as they were.
            for (int i = 0; i < m_thumbnailFilePath.Length; i++)
            {
                m_thumbnailFilePath[i] = string.Empty;
            }
        }

        /// <summary>
        /// サムネイルファイルの読込（本ファイルでは処理しない）
        /// </summary>
        /// <param name="i_binder">Binderモジュール</param>
        /// <param name="i_pdf">所持電子原稿（空なら読み込まない）</param>
        internal override void Load(CDtBinder i_binder, CDtPDFModelAccessor i_pdf)
        {
        }

        /// <summary>
        /// 状態情報を保存する
        /// </summary>
        /// <param name="io_binder">保存対象のBinder</param>
        /// <param name="i_editor">設定内容を反映したPDF情報を保持するエディタ</param>
        /// <param name="i_device">Binderが出力されたデバイス情報</param>
        internal override void Save(CDtBinder io_binder, CDtDocumentStructureEditor i_editor, CDtDevice i_device)
        {
            // Logged and thrown before the binder is touched.
            if (m_disposed)
            {
                ObjectDisposedException exception = new ObjectDisposedException(GetType().FullName);
                CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                throw exception;
            }

            // Walks every slot, so each stored thumbnail is either replaced or removed.
            for (int i = 0; i < m_storedThumbnailFilePath.Length; i++)
            {
                // Flags start false, so a Save without a prior SetThumbnail removes every stored
                // thumbnail.
                if (m_isSetThumbnail[i])
                {
                    // Replaces the stored JPEG with the temp file written by SetThumbnail.
                    setFile(io_binder, m_storedThumbnailFilePath[i], m_thumbnailFilePath[i]);

                    // サムネイル情報を付与する
                    CDtStoredFileInfo info = io_binder.GetStoredFileInfo(m_storedThumbnailFilePath[i]);   // サムネイルのCDtStoredFileInfoを取得
                    // If the entry cannot be read back, the file stays stored without thumbnail
                    // metadata.
                    if (info != null)
                    {
                        // Marks the entry as a thumbnail and records its size as the
                        // DtThumbnailSize enum's integer value for this slot.
                        info.ThumbnailImage = true;
                        info.ThumbnailSize = (int)THUMBNAIL_SIZES[i];
                        // The changed info object must be written back, or the metadata is not
                        // kept.
                        io_binder.SetStoredFileInfo(m_storedThumbnailFilePath[i], info); // サムネイルのCDtStoredFileInfoを設定
                    }
                }
                else
                {
                    // Only an existing entry is deleted, so a slot never stored needs no binder
                    // call.
                    CDtStoredFileInfo ret = io_binder.GetStoredFileInfo(m_storedThumbnailFilePath[i]);
                    if (ret != null)
                    {
                        // Removes a stale thumbnail for a slot that got no image this time.
                        io_binder.DeleteStoredFile(m_storedThumbnailFilePath[i]);
                    }
                }
            }
        }

        /// <summary>
        /// 作成中のBinderからEditorの状態情報を補完する
        /// </summary>
        /// <param name="i_binder">補完するBinder</param>
        /// <param name="io_editor">補完先のCDtDocumentStructureEditor</param>
        internal override void Complement(CDtBinder i_binder, CDtDocumentStructureEditor io_editor)
        {
        }

        /// <summary>
        /// 使用終了処理
        /// </summary>
        internal override void Close()
        {
        }

        /// <summary>
        /// リソースの破棄
        /// </summary>
        /// <param name="i_disposing">明示的な破棄か否か（デストラクタからの破棄呼び出しでは、マネージリソースの破棄に失敗するため）</param>
        internal override void Dispose(bool i_disposing)
        {
            // Unlike the other files, this sets the flag whether or not disposal is explicit.
            m_disposed = true;
        }

        /// <summary>
        /// 文字列表現を取得する
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            // Only the base representation is logged.
            return iW.Common.Library.Log.CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base", base.ToString());
        }

        /// <summary>
        /// サムネイルの設定（バウンドプルーフ印刷では呼び出し元（SetCellImagesMeth()）よりnullが渡される）
        /// </summary>
        /// <param name="i_images">サムネイル画像</param>
        internal void SetThumbnail(BitmapSource[] i_images)
        {
            // Logged and thrown before any file is written.
            if (m_disposed)
            {
                ObjectDisposedException exception = new ObjectDisposedException(GetType().FullName);
                CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                throw exception;
            }

            // Any encoding or file error is logged and rethrown unchanged.
            try
            {
                // Reads i_images[0] to i_images[2], so the array must have at least three entries
                // in small, middle, large order.
                for (int i = 0; i < m_thumbnailFilePath.Length; i++)
                {
                    // A null image marks its slot absent, so Save deletes that stored thumbnail.
                    if (i_images[i] == null)
                    {
                        m_isSetThumbnail[i] = false;
                    }
                    else
                    {
                        // The flag is set before writing, so after a write failure the flag is
                        // already true for that slot.
                        m_isSetThumbnail[i] = true;
                        // FileMode.Create overwrites the image from any earlier call.
                        using (FileStream fs = new FileStream(m_thumbnailFilePath[i], FileMode.Create))
                        {
                            // Each file holds a single JPEG frame built from the given image.
                            JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                            encoder.Frames.Add(BitmapFrame.Create(i_images[i]));
                            encoder.Save(fs);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Logged here, then passed to the caller as the original exception.
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
        }
    }
}
