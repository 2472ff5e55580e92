using System;
using System.Runtime.InteropServices;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Windows のプレビューハンドラ (IPreviewHandler)。<see cref="CDtPreviewHost"/> が拡張子に登録された
    /// ハンドラを生成し、パネルのウィンドウにプレビューを表示させる。COM の呼び出し順を保つため全メソッドを宣言する。
    /// </summary>
    [ComImport]
    [Guid("8895b1c6-b41f-4c1c-a562-0d564250836f")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IPreviewHandler
    {
        /// <summary>
        /// 表示先のウィンドウと領域を設定する (IPreviewHandler::SetWindow)。
        /// </summary>
        void SetWindow(IntPtr hwnd, ref RECT rect);

        /// <summary>
        /// 表示領域を変更する (IPreviewHandler::SetRect)。
        /// </summary>
        void SetRect(ref RECT rect);

        /// <summary>
        /// プレビューを表示する (IPreviewHandler::DoPreview)。
        /// </summary>
        void DoPreview();

        /// <summary>
        /// プレビューを破棄する (IPreviewHandler::Unload)。
        /// </summary>
        void Unload();

        /// <summary>
        /// フォーカスを設定する (IPreviewHandler::SetFocus)。
        /// </summary>
        void SetFocus();

        /// <summary>
        /// フォーカスのあるウィンドウを取得する (IPreviewHandler::QueryFocus)。
        /// </summary>
        void QueryFocus(out IntPtr phwnd);

        /// <summary>
        /// キー入力を処理する (IPreviewHandler::TranslateAccelerator)。pmsg は MSG 構造体へのポインタ。
        /// </summary>
        [PreserveSig]
        uint TranslateAccelerator(IntPtr pmsg);
    }

    /// <summary>
    /// ファイルパスで初期化するハンドラ (IInitializeWithFile)。
    /// </summary>
    [ComImport]
    [Guid("b7d14566-0509-4cce-a71f-0a554233bd9b")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IInitializeWithFile
    {
        /// <summary>
        /// 初期化する (IInitializeWithFile::Initialize)。
        /// </summary>
        void Initialize([MarshalAs(UnmanagedType.LPWStr)] string pszFilePath, uint grfMode);
    }

    /// <summary>
    /// ストリームで初期化するハンドラ (IInitializeWithStream)。
    /// </summary>
    [ComImport]
    [Guid("b824b49d-22ac-4161-ac8a-9916e8fa3f7f")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IInitializeWithStream
    {
        /// <summary>
        /// 初期化する (IInitializeWithStream::Initialize)。pstream は IStream を実装するオブジェクト (<see cref="StreamWrapper"/>)。
        /// </summary>
        void Initialize([MarshalAs(UnmanagedType.IUnknown)] object pstream, uint grfMode);
    }

    /// <summary>
    /// シェルアイテムで初期化するハンドラ (IInitializeWithItem)。
    /// </summary>
    [ComImport]
    [Guid("7f73be3f-fb79-493c-a6c7-7ee14e245841")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IInitializeWithItem
    {
        /// <summary>
        /// 初期化する (IInitializeWithItem::Initialize)。
        /// </summary>
        void Initialize(IShellItem psi, uint grfMode);
    }
}
