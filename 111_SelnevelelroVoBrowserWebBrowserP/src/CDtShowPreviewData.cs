using System.Windows;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.WebBrowserPreview
{
    /// <summary>
    /// ファイルを表示するためのデータクラス。
    /// </summary>
    public class CDtShowPreviewData
    {
        #region フィールド類

        /// <summary>
        /// プレビュー処理中止フラグ
        /// </summary>
        private volatile bool m_previewCancelRequest;

        #endregion

        #region プロパティ

        /// <summary>
        /// 表示するファイルのパスを取得する。
        /// </summary>
        public string LibraryFilePath
        {
            // Null when built by the parameterless constructor, as the manager's initial cache is.
            get; set;
        }

        /// <summary>
        /// プレビュー処理中止フラグを取得・設定する
        /// </summary>
        public bool PreviewCancelRequest
        {
            // Volatile so a cancel set from another thread is seen by a thread reading it.
            get { return m_previewCancelRequest; }
            set { m_previewCancelRequest = value; }
        }

        /// <summary>
        /// PDFビューワで使用する表示ペインのサイズを取得する。
        /// </summary>
        public Size PreviewPaneSize
        {
            // 0 x 0 for an instance built by the parameterless constructor.
            get; set;
        }

        /// <summary>
        /// プレビューウィンドウのタイプを取得する。
        /// </summary>
        public DtPreviewWindow PreviewWindowType
        {
            get;
            set;
        }
        #endregion
        /// <summary>
        /// クラス「CDTShowPreviewData」の新しいインスタンスを初期化します。
        /// </summary>
        public CDtShowPreviewData()
        {
        }

        /// <summary>
        /// クラス「CDTShowPreviewData」の新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_libraryFilePath">
        /// ライブラリ.ファイル所在パス
        /// </param>
        /// <param name="i_windowSize">
        /// ウィンドウサイズ
        /// </param>
        /// <param name="i_previewWindowType">
        /// プレビュー・ウィンドウのタイプ
        /// </param>
        public CDtShowPreviewData(string i_libraryFilePath, Size i_windowSize, DtPreviewWindow i_previewWindowType)
        {
            // Stored as given, with no validation of the path or size.
            LibraryFilePath = i_libraryFilePath;
            PreviewPaneSize = i_windowSize;
            PreviewWindowType = i_previewWindowType;
        }
    }
}
