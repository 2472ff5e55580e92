/*
 * Holds the saved state of one file in the binder: its path, the two thumbnail settings and the
 * file content. The path is fixed at construction, callers may change the thumbnail settings, and
 * only the binder side can reach the content. Copy produces an entry without content, and Dispose
 * frees nothing held by the object.
 */
using System;

namespace Selnevel.elroVo.Common.BinderTK
{
    /// <summary>
    /// Binderに格納されたファイル1件の保存情報です。
    /// </summary>
    /// <remarks>
    /// CDtBinder.GetStoredFileInfoが返すのは写しです。変更はSetStoredFileInfoで戻したときにBinderへ反映されます。
    /// </remarks>
    public class CDtStoredFileInfo : IDisposable
    {
        #region プロパティ
        /// <summary>
        /// Binder内の保管ファイルパスを取得します。
        /// </summary>
        public string StoredFilePath { get; private set; }

        /// <summary>
        /// サムネイル画像かどうかを取得または設定します。
        /// </summary>
        public bool ThumbnailImage { get; set; }

        /// <summary>
        /// サムネイルのサイズ（ピクセル）を取得または設定します。
        /// </summary>
        public int ThumbnailSize { get; set; }

        /// <summary>
        /// 格納ファイルの内容（Binderが保持する情報のみが持ち、写しはnull）を取得または設定します。
        /// </summary>
        internal byte[] Data { get; set; }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// インスタンスの初期化を行います。
        /// </summary>
        /// <param name="i_storedFilePath">Binder内の保管ファイルパス</param>
        internal CDtStoredFileInfo(string i_storedFilePath)
        {
            // The path has a private setter and is assigned only here, so it stays the same for
            // the life of the entry.
            this.StoredFilePath = i_storedFilePath;
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 内容を除いた保存情報の写しを作成します。
        /// </summary>
        /// <returns>写し</returns>
        internal CDtStoredFileInfo Copy()
        {
            // Data is left out, so the copy always has null content; only the path and the two
            // thumbnail values carry over.
            return new CDtStoredFileInfo(this.StoredFilePath) { ThumbnailImage = this.ThumbnailImage, ThumbnailSize = this.ThumbnailSize };
        }

        /// <summary>
        /// リソースを破棄します（保存情報はBinderとは切り離された値のみを持ちます）。
        /// </summary>
        public void Dispose()
        {
            // This only tells the runtime not to finalize the object; no field is cleared.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
