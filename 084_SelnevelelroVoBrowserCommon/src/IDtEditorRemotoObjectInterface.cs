using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// エディタプロセスのリモートオブジェクト (CDtEditorRemoteObject) のインターフェース。
    /// ブラウザ側 (CDtEditorProcessManager) は .NET Remoting で取得したプロキシをこの型で呼び出します。
    /// </summary>
    public interface IDtEditorRemotoObjectInterface
    {
        /// <summary>エディタプロセスの生存確認</summary>
        bool PingEditorProcess();

        /// <summary>エディタプロセスの終了</summary>
        void ShutdownEditorProcess();

        /// <summary>エディタプロセスの初期化</summary>
        void InitializeEditorProcess();

        /// <summary>プロパティの更新</summary>
        void UpdateProperty(bool i_isEditMode);

        /// <summary>プレビュー用ディスパッチャの開始</summary>
        bool StartPreviewDispatcher(DtPreviewWindow i_previewWindow);

        /// <summary>プレビューウィンドウの作成</summary>
        long CreatePreviewWindow(IntPtr i_wndHandle, DtPreviewWindow i_previewWindow);

        /// <summary>ページウィンドウの親の設定</summary>
        long SetPageWindowParent(IntPtr i_wndHandle, DtPreviewWindow i_previewWindow);

        /// <summary>サムネイルビューアウィンドウの作成</summary>
        long CreateThumbnailViewerWindow(IntPtr i_wndHandle, DtPreviewWindow i_previewWindow);

        /// <summary>サムネイルウィンドウの親の設定</summary>
        long SetThumbnailWindowParent(IntPtr i_wndHandle, DtPreviewWindow i_previewWindow);

        /// <summary>プレビューの表示</summary>
        CDtIpcResultData ShowPreview(
            string i_filePath,
            string i_saveFilePath,
            string i_libraryFilePath,
            IList<int> i_selectPages,
            double i_verticalOffset,
            double i_horizontalOffset,
            Size i_windowSize,
            CDtPreviewSettingData i_previewSettingData,
            bool i_canUpload,
            DtPreviewWindow i_previewWindow,
            IntPtr i_ownerHandle,
            bool i_isReplyNumberLibrary);

        /// <summary>プレビューの取消し</summary>
        CDtIpcResultData CancelPreview(DtPreviewWindow i_previewWindow);

        /// <summary>プレビュービューアの切替え</summary>
        CDtIpcResultData ChangePreviewViewer(
            DtPreviewViewerType i_previewViewerType,
            IList<int> i_selectPages,
            int i_rotateAngleType,
            bool i_isFocus,
            DtPreviewWindow i_previewWindow);

        /// <summary>タブ順の設定</summary>
        CDtIpcResultData SetTabOrder(FocusNavigationDirection i_focusNavigationDirection, DtPreviewWindow i_previewWindow);

        /// <summary>プロセス状態の確認</summary>
        bool ProcessStatusCheck();

        /// <summary>マウスカーソルの設定</summary>
        CDtIpcResultData SetMouseCursor(string i_settingCursor, DtPreviewWindow i_previewWindow);

        /// <summary>表示倍率設定ダイアログの結果の設定</summary>
        CDtIpcResultData SetShowZoomSettingDialogResult(
            int i_newZoom,
            DtZoomSettingType i_newZoomSettingType,
            DtBrowserDialogResult i_browserDialogResult,
            DtPreviewWindow i_previewWindow);

        /// <summary>倍率ラベルのポップアップが開いているか</summary>
        bool IsOpenPopupZoomLabel(DtPreviewWindow i_previewWindow);

        /// <summary>PDFページの分割</summary>
        CDtIpcResultData DividePdfPage(string i_targetFilePath, string i_cacheFilePath, string i_cacheFolderPath);

        /// <summary>PDFページの抽出</summary>
        CDtIpcResultData ExtractPdfPage(string i_targetFilePath, string i_cacheFilePath, string i_cacheFolderPath);

        /// <summary>PDFページのコピー</summary>
        CDtIpcResultData CopyPdfPage(string i_targetFilePath, string i_cacheFilePath, string i_cacheFolderPath);

        /// <summary>PDFページの削除</summary>
        CDtIpcResultData DeletePdfPage(string i_targetFilePath, string i_cacheFilePath);

        /// <summary>PDFページのエクスポート</summary>
        CDtIpcResultData ExportPdfPage(string i_targetFilePath, string i_cacheFilePath, string i_exportFolderPath);

        /// <summary>PDFページの回転</summary>
        CDtIpcResultData RotatePdfPage(IList<int> i_pageIndexes, DtRotateAngle i_angle);

        /// <summary>PDFページの逆順</summary>
        CDtIpcResultData ReversePdfPage();

        /// <summary>編集の開始</summary>
        CDtIpcResultData EditStart(CDtEditPreviewInfomation i_editPreviewInformation);

        /// <summary>編集</summary>
        CDtIpcResultData Edit(DtPreviewEditType i_previewEditType);

        /// <summary>元に戻す</summary>
        CDtIpcResultData Undo();

        /// <summary>やり直し</summary>
        CDtIpcResultData Redo();

        /// <summary>選択ページへのスクロール</summary>
        void ScrollToSelectPage();

        /// <summary>エディタを開く</summary>
        CDtIpcResultData OpenEditor(CDtStartupInformation i_startupInformation, string i_saveFilePath);

        /// <summary>エディタで開かれているか</summary>
        bool GetIsEditorOpened(string i_libraryFilePath, string i_documentFilePath);

        /// <summary>ライブラリの切断</summary>
        void DisconnectLibrary(string i_libraryRootPath, string i_libraryPath);

        /// <summary>出力バーのショートカットキーの再読込み</summary>
        void ReloadOutputBarShortcutKey();

        /// <summary>出力バーのショートカットキーの追加</summary>
        void AddOutputBarShortcutKey(Key i_mainKey, string i_id);

        /// <summary>出力バーのショートカットキーの編集</summary>
        void EditOutputBarShortcutKey(Key i_mainKey, string i_id);

        /// <summary>出力バーのショートカットキーの削除</summary>
        void RemoveOutputBarShortcutKey(string i_id);

        /// <summary>IPCによる出力</summary>
        CDtIpcResultData IpcOutput(CDtStartupInformation i_startupInformation, bool i_licenseValided);
    }
}
