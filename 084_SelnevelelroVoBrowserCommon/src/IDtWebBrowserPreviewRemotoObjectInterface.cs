using System;
using System.Windows;
using System.Windows.Input;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Web ブラウザプレビュープロセスのリモートオブジェクト (CDtWebBrowserPreviewRemoteObject) のインターフェース。
    /// ブラウザ側 (CDtWebBrowserProcessPreviewManager) は .NET Remoting で取得したプロキシをこの型で呼び出します。
    /// </summary>
    public interface IDtWebBrowserPreviewRemotoObjectInterface
    {
        /// <summary>プレビュープロセスの生存確認</summary>
        bool PingWebBrowserPreviewProcess();

        /// <summary>プレビュープロセスの終了</summary>
        void ShutdownWebBrowserPreviewProcess();

        /// <summary>プレビュープロセスの初期化</summary>
        void InitializeWebBrowserPreviewProcess();

        /// <summary>プレビュー用ディスパッチャの開始</summary>
        bool StartPreviewDispatcher(DtPreviewWindow i_previewWindow);

        /// <summary>プレビューウィンドウの作成</summary>
        long CreatePreviewWindow(IntPtr i_wndHandle, DtPreviewWindow i_previewWindow);

        /// <summary>プレビューウィンドウの親の設定</summary>
        long SetPreviewWindowParent(IntPtr i_wndHandle, DtPreviewWindow i_previewWindow);

        /// <summary>プレビューの表示</summary>
        CDtIpcResultData ShowPreview(string i_filePath, Size i_windowSize, DtPreviewWindow i_previewWindow, IntPtr i_ownerHandle);

        /// <summary>プレビューの取消し</summary>
        CDtIpcResultData CancelPreview(DtPreviewWindow i_previewWindow);

        /// <summary>タブ順の設定</summary>
        CDtIpcResultData SetTabOrder(FocusNavigationDirection i_focusNavigationDirection, DtPreviewWindow i_previewWindow);

        /// <summary>マウスカーソルの設定</summary>
        CDtIpcResultData SetMouseCursor(string i_settingCursor, DtPreviewWindow i_previewWindow);

        /// <summary>プロセス状態の確認</summary>
        bool ProcessStatusCheck();
    }
}
