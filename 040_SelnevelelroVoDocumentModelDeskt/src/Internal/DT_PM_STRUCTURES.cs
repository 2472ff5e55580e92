using System.Runtime.InteropServices;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter.Internal
{
    #region 座標

    /// <summary>
    /// ページマークの矩形（1/20ポイント）
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct DT_PM_RECT
    {
        /// <summary>左</summary>
        public int Left;

        /// <summary>上</summary>
        public int Top;

        /// <summary>右</summary>
        public int Right;

        /// <summary>下</summary>
        public int Bottom;
    }

    /// <summary>
    /// ページマークの座標（1/20ポイント）
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct DT_PM_POINT
    {
        /// <summary>X座標</summary>
        public int X;

        /// <summary>Y座標</summary>
        public int Y;
    }

    /// <summary>
    /// ページマークの大きさ（1/20ポイント）
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct DT_PM_SIZE
    {
        /// <summary>幅</summary>
        public int Width;

        /// <summary>高さ</summary>
        public int Height;
    }

    #endregion

    #region ページマーク

    /// <summary>
    /// ページマーク：テキスト（UNICODE）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct DT_PM_TEXT_W
    {
        /// <summary>表示枠</summary>
        public DT_PM_RECT Frame;

        /// <summary>テキスト</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public string Text;

        /// <summary>フォント名</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string FontName;

        /// <summary>フォントスタイル（CDtConstants.PM_FONTSTYLE_～）</summary>
        public short FontStyle;

        /// <summary>フォントサイズ（1/20ポイント）</summary>
        public short FontSize;

        /// <summary>装飾（CDtConstants.PM_DECORATION_～）</summary>
        public short Decoration;

        /// <summary>文字色</summary>
        public uint FontColor;
    }

    /// <summary>
    /// ページマーク：テキスト（MBCS）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct DT_PM_TEXT_A
    {
        /// <summary>表示枠</summary>
        public DT_PM_RECT Frame;

        /// <summary>テキスト</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public string Text;

        /// <summary>フォント名</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string FontName;

        /// <summary>フォントスタイル（CDtConstants.PM_FONTSTYLE_～）</summary>
        public short FontStyle;

        /// <summary>フォントサイズ（1/20ポイント）</summary>
        public short FontSize;

        /// <summary>装飾（CDtConstants.PM_DECORATION_～）</summary>
        public short Decoration;

        /// <summary>文字色</summary>
        public uint FontColor;
    }

    /// <summary>
    /// ページマーク：メモ（UNICODE）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct DT_PM_MEMO_W
    {
        /// <summary>表示枠</summary>
        public DT_PM_RECT Frame;

        /// <summary>テキスト</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public string Text;

        /// <summary>フォント名</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string FontName;

        /// <summary>フォントスタイル（CDtConstants.PM_FONTSTYLE_～）</summary>
        public short FontStyle;

        /// <summary>フォントサイズ（1/20ポイント）</summary>
        public short FontSize;

        /// <summary>装飾（CDtConstants.PM_DECORATION_～）</summary>
        public short Decoration;

        /// <summary>文字色</summary>
        public uint FontColor;

        /// <summary>配置（CDtConstants.PM_ARRANGE_～）</summary>
        public short TextArrange;

        /// <summary>枠の線種（CDtConstants.PM_LINETYPE_～）</summary>
        public short LineType;

        /// <summary>枠の線色</summary>
        public uint LineColor;

        /// <summary>枠の背景色（0xFFFFFFFF=背景色なし）</summary>
        public uint FrameSurfaceColor;
    }

    /// <summary>
    /// ページマーク：メモ（MBCS）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct DT_PM_MEMO_A
    {
        /// <summary>表示枠</summary>
        public DT_PM_RECT Frame;

        /// <summary>テキスト</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public string Text;

        /// <summary>フォント名</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string FontName;

        /// <summary>フォントスタイル（CDtConstants.PM_FONTSTYLE_～）</summary>
        public short FontStyle;

        /// <summary>フォントサイズ（1/20ポイント）</summary>
        public short FontSize;

        /// <summary>装飾（CDtConstants.PM_DECORATION_～）</summary>
        public short Decoration;

        /// <summary>文字色</summary>
        public uint FontColor;

        /// <summary>配置（CDtConstants.PM_ARRANGE_～）</summary>
        public short TextArrange;

        /// <summary>枠の線種（CDtConstants.PM_LINETYPE_～）</summary>
        public short LineType;

        /// <summary>枠の線色</summary>
        public uint LineColor;

        /// <summary>枠の背景色（0xFFFFFFFF=背景色なし）</summary>
        public uint FrameSurfaceColor;
    }

    /// <summary>
    /// ページマーク：蛍光ペン（UNICODE）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct DT_PM_MARKER_W
    {
        /// <summary>表示枠</summary>
        public DT_PM_RECT Frame;

        /// <summary>塗りつぶし色</summary>
        public uint SurfaceColor;
    }

    /// <summary>
    /// ページマーク：蛍光ペン（MBCS）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct DT_PM_MARKER_A
    {
        /// <summary>表示枠</summary>
        public DT_PM_RECT Frame;

        /// <summary>塗りつぶし色</summary>
        public uint SurfaceColor;
    }

    /// <summary>
    /// ページマーク：直線（UNICODE）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct DT_PM_LINE_W
    {
        /// <summary>始点</summary>
        public DT_PM_POINT Start;

        /// <summary>終点</summary>
        public DT_PM_POINT End;

        /// <summary>始点の矢印（CDtConstants.PM_ARROW_～）</summary>
        public short StartStyle;

        /// <summary>終点の矢印（CDtConstants.PM_ARROW_～）</summary>
        public short EndStyle;

        /// <summary>線種（CDtConstants.PM_LINETYPE_～）</summary>
        public short LineType;

        /// <summary>線色</summary>
        public uint LineColor;
    }

    /// <summary>
    /// ページマーク：直線（MBCS）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct DT_PM_LINE_A
    {
        /// <summary>始点</summary>
        public DT_PM_POINT Start;

        /// <summary>終点</summary>
        public DT_PM_POINT End;

        /// <summary>始点の矢印（CDtConstants.PM_ARROW_～）</summary>
        public short StartStyle;

        /// <summary>終点の矢印（CDtConstants.PM_ARROW_～）</summary>
        public short EndStyle;

        /// <summary>線種（CDtConstants.PM_LINETYPE_～）</summary>
        public short LineType;

        /// <summary>線色</summary>
        public uint LineColor;
    }

    /// <summary>
    /// ページマーク：四角形（UNICODE）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct DT_PM_RECT_W
    {
        /// <summary>表示枠</summary>
        public DT_PM_RECT Frame;

        /// <summary>線種（CDtConstants.PM_LINETYPE_～）</summary>
        public short LineType;

        /// <summary>線色</summary>
        public uint LineColor;

        /// <summary>背景色（0xFFFFFFFF=背景色なし）</summary>
        public uint FrameSurfaceColor;
    }

    /// <summary>
    /// ページマーク：四角形（MBCS）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct DT_PM_RECT_A
    {
        /// <summary>表示枠</summary>
        public DT_PM_RECT Frame;

        /// <summary>線種（CDtConstants.PM_LINETYPE_～）</summary>
        public short LineType;

        /// <summary>線色</summary>
        public uint LineColor;

        /// <summary>背景色（0xFFFFFFFF=背景色なし）</summary>
        public uint FrameSurfaceColor;
    }

    /// <summary>
    /// ページマーク：角丸四角形（UNICODE）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct DT_PM_ROUNDRECT_W
    {
        /// <summary>表示枠</summary>
        public DT_PM_RECT Frame;

        /// <summary>線種（CDtConstants.PM_LINETYPE_～）</summary>
        public short LineType;

        /// <summary>線色</summary>
        public uint LineColor;

        /// <summary>背景色（0xFFFFFFFF=背景色なし）</summary>
        public uint FrameSurfaceColor;

        /// <summary>角丸の大きさ</summary>
        public DT_PM_POINT Round;
    }

    /// <summary>
    /// ページマーク：角丸四角形（MBCS）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct DT_PM_ROUNDRECT_A
    {
        /// <summary>表示枠</summary>
        public DT_PM_RECT Frame;

        /// <summary>線種（CDtConstants.PM_LINETYPE_～）</summary>
        public short LineType;

        /// <summary>線色</summary>
        public uint LineColor;

        /// <summary>背景色（0xFFFFFFFF=背景色なし）</summary>
        public uint FrameSurfaceColor;

        /// <summary>角丸の大きさ</summary>
        public DT_PM_POINT Round;
    }

    /// <summary>
    /// ページマーク：円(楕円)（UNICODE）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct DT_PM_CIRCLE_W
    {
        /// <summary>表示枠</summary>
        public DT_PM_RECT Frame;

        /// <summary>線種（CDtConstants.PM_LINETYPE_～）</summary>
        public short LineType;

        /// <summary>線色</summary>
        public uint LineColor;

        /// <summary>背景色（0xFFFFFFFF=背景色なし）</summary>
        public uint FrameSurfaceColor;
    }

    /// <summary>
    /// ページマーク：円(楕円)（MBCS）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct DT_PM_CIRCLE_A
    {
        /// <summary>表示枠</summary>
        public DT_PM_RECT Frame;

        /// <summary>線種（CDtConstants.PM_LINETYPE_～）</summary>
        public short LineType;

        /// <summary>線色</summary>
        public uint LineColor;

        /// <summary>背景色（0xFFFFFFFF=背景色なし）</summary>
        public uint FrameSurfaceColor;
    }

    /// <summary>
    /// ページマーク：画像（UNICODE）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct DT_PM_IMAGE_W
    {
        /// <summary>表示枠</summary>
        public DT_PM_RECT Frame;

        /// <summary>画像ファイルのパス（データファイルのフォルダからの相対パス）</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string SourceFilePath;
    }

    /// <summary>
    /// ページマーク：画像（MBCS）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct DT_PM_IMAGE_A
    {
        /// <summary>表示枠</summary>
        public DT_PM_RECT Frame;

        /// <summary>画像ファイルのパス（データファイルのフォルダからの相対パス）</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string SourceFilePath;
    }

    /// <summary>
    /// ページマーク：長方形枠以外マスク（UNICODE）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct DT_PM_RECTMASK_W
    {
        /// <summary>マスクしない枠</summary>
        public DT_PM_RECT Frame;
    }

    /// <summary>
    /// ページマーク：長方形枠以外マスク（MBCS）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct DT_PM_RECTMASK_A
    {
        /// <summary>マスクしない枠</summary>
        public DT_PM_RECT Frame;
    }

    /// <summary>
    /// ページマーク：楕円枠以外マスク（UNICODE）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct DT_PM_CIRCLEMASK_W
    {
        /// <summary>マスクしない枠</summary>
        public DT_PM_RECT Frame;
    }

    /// <summary>
    /// ページマーク：楕円枠以外マスク（MBCS）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct DT_PM_CIRCLEMASK_A
    {
        /// <summary>マスクしない枠</summary>
        public DT_PM_RECT Frame;
    }

    /// <summary>
    /// ページマーク：透かし（テキスト）（UNICODE）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct DT_PM_WATERMARK_TEXT_W
    {
        /// <summary>透かし名</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string Name;

        /// <summary>透かし種別（CDtConstants.PM_EFFECT_～）</summary>
        public short Effect;

        /// <summary>X方向オフセット</summary>
        public short XOffset;

        /// <summary>Y方向オフセット</summary>
        public short YOffset;

        /// <summary>テキスト</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Text;

        /// <summary>枠（CDtConstants.PM_FRAMESTYLE_～）</summary>
        public short FrameStyle;

        /// <summary>傾き指定（CDtConstants.PM_TEXT_SLANT_～）</summary>
        public short AngleType;

        /// <summary>任意の傾き（度）</summary>
        public short FreeAngle;

        /// <summary>フォント名</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string FontName;

        /// <summary>フォントスタイル（CDtConstants.PM_FONTSTYLE_～）</summary>
        public short FontStyle;

        /// <summary>フォントサイズ（1/20ポイント）</summary>
        public short FontSize;

        /// <summary>文字色</summary>
        public uint FontColor;
    }

    /// <summary>
    /// ページマーク：透かし（テキスト）（MBCS）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct DT_PM_WATERMARK_TEXT_A
    {
        /// <summary>透かし名</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string Name;

        /// <summary>透かし種別（CDtConstants.PM_EFFECT_～）</summary>
        public short Effect;

        /// <summary>X方向オフセット</summary>
        public short XOffset;

        /// <summary>Y方向オフセット</summary>
        public short YOffset;

        /// <summary>テキスト</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Text;

        /// <summary>枠（CDtConstants.PM_FRAMESTYLE_～）</summary>
        public short FrameStyle;

        /// <summary>傾き指定（CDtConstants.PM_TEXT_SLANT_～）</summary>
        public short AngleType;

        /// <summary>任意の傾き（度）</summary>
        public short FreeAngle;

        /// <summary>フォント名</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string FontName;

        /// <summary>フォントスタイル（CDtConstants.PM_FONTSTYLE_～）</summary>
        public short FontStyle;

        /// <summary>フォントサイズ（1/20ポイント）</summary>
        public short FontSize;

        /// <summary>文字色</summary>
        public uint FontColor;
    }

    /// <summary>
    /// ページマーク：透かし（画像）（UNICODE）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct DT_PM_WATERMARK_IMAGE_W
    {
        /// <summary>透かし名</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string Name;

        /// <summary>透かし種別（CDtConstants.PM_EFFECT_～）</summary>
        public short Effect;

        /// <summary>X方向オフセット</summary>
        public short XOffset;

        /// <summary>Y方向オフセット</summary>
        public short YOffset;

        /// <summary>画像ファイルのパス（データファイルのフォルダからの相対パス）</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string SourceFilePath;

        /// <summary>画像サイズの指定方法（CDtConstants.PM_IMAGE_SIZE_～）</summary>
        public short ImageSizeType;

        /// <summary>画像倍率</summary>
        public short ImageZoomRate;
    }

    /// <summary>
    /// ページマーク：透かし（画像）（MBCS）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct DT_PM_WATERMARK_IMAGE_A
    {
        /// <summary>透かし名</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string Name;

        /// <summary>透かし種別（CDtConstants.PM_EFFECT_～）</summary>
        public short Effect;

        /// <summary>X方向オフセット</summary>
        public short XOffset;

        /// <summary>Y方向オフセット</summary>
        public short YOffset;

        /// <summary>画像ファイルのパス（データファイルのフォルダからの相対パス）</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string SourceFilePath;

        /// <summary>画像サイズの指定方法（CDtConstants.PM_IMAGE_SIZE_～）</summary>
        public short ImageSizeType;

        /// <summary>画像倍率</summary>
        public short ImageZoomRate;
    }

    /// <summary>
    /// ページマーク：ヘッダー（UNICODE）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct DT_PM_HEADER_W
    {
        /// <summary>位置（CDtConstants.PM_HEADER_FOOTER_POSITION_～）</summary>
        public short Position;

        /// <summary>テキスト（マクロを含む）</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Text;

        /// <summary>フォント名</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string FontName;

        /// <summary>フォントスタイル（CDtConstants.PM_FONTSTYLE_～）</summary>
        public short FontStyle;

        /// <summary>フォントサイズ（1/20ポイント）</summary>
        public short FontSize;

        /// <summary>文字色</summary>
        public uint FontColor;
    }

    /// <summary>
    /// ページマーク：ヘッダー（MBCS）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct DT_PM_HEADER_A
    {
        /// <summary>位置（CDtConstants.PM_HEADER_FOOTER_POSITION_～）</summary>
        public short Position;

        /// <summary>テキスト（マクロを含む）</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Text;

        /// <summary>フォント名</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string FontName;

        /// <summary>フォントスタイル（CDtConstants.PM_FONTSTYLE_～）</summary>
        public short FontStyle;

        /// <summary>フォントサイズ（1/20ポイント）</summary>
        public short FontSize;

        /// <summary>文字色</summary>
        public uint FontColor;
    }

    /// <summary>
    /// ページマーク：フッター（UNICODE）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct DT_PM_FOOTER_W
    {
        /// <summary>位置（CDtConstants.PM_HEADER_FOOTER_POSITION_～）</summary>
        public short Position;

        /// <summary>テキスト（マクロを含む）</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Text;

        /// <summary>フォント名</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string FontName;

        /// <summary>フォントスタイル（CDtConstants.PM_FONTSTYLE_～）</summary>
        public short FontStyle;

        /// <summary>フォントサイズ（1/20ポイント）</summary>
        public short FontSize;

        /// <summary>文字色</summary>
        public uint FontColor;
    }

    /// <summary>
    /// ページマーク：フッター（MBCS）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct DT_PM_FOOTER_A
    {
        /// <summary>位置（CDtConstants.PM_HEADER_FOOTER_POSITION_～）</summary>
        public short Position;

        /// <summary>テキスト（マクロを含む）</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Text;

        /// <summary>フォント名</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string FontName;

        /// <summary>フォントスタイル（CDtConstants.PM_FONTSTYLE_～）</summary>
        public short FontStyle;

        /// <summary>フォントサイズ（1/20ポイント）</summary>
        public short FontSize;

        /// <summary>文字色</summary>
        public uint FontColor;
    }

    /// <summary>
    /// ページマーク：タブ文字列（UNICODE）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct DT_PM_TAB_STRING_W
    {
        /// <summary>タブ数</summary>
        public short TabCount;

        /// <summary>先頭タブの枠</summary>
        public DT_PM_RECT FirstTabFrame;

        /// <summary>タブの間隔</summary>
        public DT_PM_SIZE Pitch;

        /// <summary>タブの配置（CDtConstants.PM_TAB_LAYOUT_～）</summary>
        public short Layout;

        /// <summary>フォント名</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string FontName;

        /// <summary>フォントスタイル（CDtConstants.PM_FONTSTYLE_～）</summary>
        public short FontStyle;

        /// <summary>フォントサイズ（1/20ポイント）</summary>
        public short FontSize;

        /// <summary>文字色</summary>
        public uint FontColor;
    }

    /// <summary>
    /// ページマーク：タブ文字列（MBCS）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct DT_PM_TAB_STRING_A
    {
        /// <summary>タブ数</summary>
        public short TabCount;

        /// <summary>先頭タブの枠</summary>
        public DT_PM_RECT FirstTabFrame;

        /// <summary>タブの間隔</summary>
        public DT_PM_SIZE Pitch;

        /// <summary>タブの配置（CDtConstants.PM_TAB_LAYOUT_～）</summary>
        public short Layout;

        /// <summary>フォント名</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string FontName;

        /// <summary>フォントスタイル（CDtConstants.PM_FONTSTYLE_～）</summary>
        public short FontStyle;

        /// <summary>フォントサイズ（1/20ポイント）</summary>
        public short FontSize;

        /// <summary>文字色</summary>
        public uint FontColor;
    }

    /// <summary>
    /// ページマーク：冊子面付用の罫線（UNICODE）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct DT_PM_BORDER_W
    {
        /// <summary>横方向の分割数</summary>
        public short XDivide;

        /// <summary>縦方向の分割数</summary>
        public short YDivide;

        /// <summary>線種（CDtConstants.PM_LINETYPE_～）</summary>
        public short LineType;

        /// <summary>外枠あり</summary>
        [MarshalAs(UnmanagedType.Bool)]
        public bool HasOuterFrame;
    }

    /// <summary>
    /// ページマーク：冊子面付用の罫線（MBCS）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct DT_PM_BORDER_A
    {
        /// <summary>横方向の分割数</summary>
        public short XDivide;

        /// <summary>縦方向の分割数</summary>
        public short YDivide;

        /// <summary>線種（CDtConstants.PM_LINETYPE_～）</summary>
        public short LineType;

        /// <summary>外枠あり</summary>
        [MarshalAs(UnmanagedType.Bool)]
        public bool HasOuterFrame;
    }

    /// <summary>
    /// ページマーク：EXTRAタグ（テキスト）（UNICODE）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct DT_PM_EXTRATEXT_W
    {
        /// <summary>テキスト</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Text;

        /// <summary>フォント名</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string FontName;

        /// <summary>フォントスタイル（CDtConstants.PM_FONTSTYLE_～）</summary>
        public short FontStyle;

        /// <summary>フォントサイズ（1/20ポイント）</summary>
        public short FontSize;

        /// <summary>文字色</summary>
        public uint FontColor;

        /// <summary>透過指定（CDtConstants.PM_EXT_EFFECT_～）</summary>
        public short Effect;

        /// <summary>回転角度（度）</summary>
        public short Angle;

        /// <summary>表示位置（CDtConstants.PM_EXT_POSITION_～）</summary>
        public short PositionType;

        /// <summary>X方向の移動量</summary>
        public short XHiMetricDirection;

        /// <summary>Y方向の移動量</summary>
        public short YHiMetricDirection;
    }

    /// <summary>
    /// ページマーク：EXTRAタグ（テキスト）（MBCS）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct DT_PM_EXTRATEXT_A
    {
        /// <summary>テキスト</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Text;

        /// <summary>フォント名</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string FontName;

        /// <summary>フォントスタイル（CDtConstants.PM_FONTSTYLE_～）</summary>
        public short FontStyle;

        /// <summary>フォントサイズ（1/20ポイント）</summary>
        public short FontSize;

        /// <summary>文字色</summary>
        public uint FontColor;

        /// <summary>透過指定（CDtConstants.PM_EXT_EFFECT_～）</summary>
        public short Effect;

        /// <summary>回転角度（度）</summary>
        public short Angle;

        /// <summary>表示位置（CDtConstants.PM_EXT_POSITION_～）</summary>
        public short PositionType;

        /// <summary>X方向の移動量</summary>
        public short XHiMetricDirection;

        /// <summary>Y方向の移動量</summary>
        public short YHiMetricDirection;
    }

    /// <summary>
    /// ページマーク：EXTRAタグ（画像）（UNICODE）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct DT_PM_EXTRAIMAGE_W
    {
        /// <summary>画像ファイル名</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string ImageFileName;

        /// <summary>画像ファイルのパス（データファイルのフォルダからの相対パス）</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string SourceFilePath;

        /// <summary>画像サイズの指定方法（CDtConstants.PM_IMAGE_SIZE_～）</summary>
        public short ImageSizeType;

        /// <summary>画像倍率</summary>
        public short ImageZoomRate;

        /// <summary>透過指定（CDtConstants.PM_EXT_EFFECT_～）</summary>
        public short Effect;

        /// <summary>回転角度（度）</summary>
        public short Angle;

        /// <summary>表示位置（CDtConstants.PM_EXT_POSITION_～）</summary>
        public short PositionType;

        /// <summary>X方向の移動量</summary>
        public short XHiMetricDirection;

        /// <summary>Y方向の移動量</summary>
        public short YHiMetricDirection;
    }

    /// <summary>
    /// ページマーク：EXTRAタグ（画像）（MBCS）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct DT_PM_EXTRAIMAGE_A
    {
        /// <summary>画像ファイル名</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string ImageFileName;

        /// <summary>画像ファイルのパス（データファイルのフォルダからの相対パス）</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string SourceFilePath;

        /// <summary>画像サイズの指定方法（CDtConstants.PM_IMAGE_SIZE_～）</summary>
        public short ImageSizeType;

        /// <summary>画像倍率</summary>
        public short ImageZoomRate;

        /// <summary>透過指定（CDtConstants.PM_EXT_EFFECT_～）</summary>
        public short Effect;

        /// <summary>回転角度（度）</summary>
        public short Angle;

        /// <summary>表示位置（CDtConstants.PM_EXT_POSITION_～）</summary>
        public short PositionType;

        /// <summary>X方向の移動量</summary>
        public short XHiMetricDirection;

        /// <summary>Y方向の移動量</summary>
        public short YHiMetricDirection;
    }

    /// <summary>
    /// ページマーク：EXTRAタグ（塗りつぶし）（UNICODE）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct DT_PM_EXTRAFILL_W
    {
        /// <summary>塗りつぶし色</summary>
        public uint FillColor;
    }

    /// <summary>
    /// ページマーク：EXTRAタグ（塗りつぶし）（MBCS）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct DT_PM_EXTRAFILL_A
    {
        /// <summary>塗りつぶし色</summary>
        public uint FillColor;
    }

    /// <summary>
    /// ページマーク：面付け：トンボ（UNICODE）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct DT_PM_BLEEDMARK_W
    {
        /// <summary>横方向の分割数</summary>
        public short XDivide;

        /// <summary>縦方向の分割数</summary>
        public short YDivide;

        /// <summary>裁ち落とし幅</summary>
        public short BorderWidth;

        /// <summary>線幅</summary>
        public short LineWidth;

        /// <summary>トンボの長さ</summary>
        public short Length;

        /// <summary>線色</summary>
        public uint LineColor;

        /// <summary>外側の溝：左</summary>
        public short OuterDitchLeft;

        /// <summary>外側の溝：上</summary>
        public short OuterDitchTop;

        /// <summary>外側の溝：右</summary>
        public short OuterDitchRight;

        /// <summary>外側の溝：下</summary>
        public short OuterDitchBottom;

        /// <summary>内側の溝：左</summary>
        public short InterDitchLeft;

        /// <summary>内側の溝：右</summary>
        public short InterDitchRight;

        /// <summary>内側の溝：上</summary>
        public short InterDitchUpper;

        /// <summary>内側の溝：下</summary>
        public short InterDitchLower;

        /// <summary>トンボ出力対象（CDtConstants.PM_BLEEDMARK_EDGECORNER_TYPE_～）</summary>
        public short EdgeCornerType;

        /// <summary>内部トンボ種別：横（CDtConstants.PM_BLEEDMARK_INTERCORNER_TYPE_～）</summary>
        public short InterCornerTypeH;

        /// <summary>内部トンボ種別：縦（CDtConstants.PM_BLEEDMARK_INTERCORNER_TYPE_～）</summary>
        public short InterCornerTypeV;

        /// <summary>トンボセンター種別：横（CDtConstants.PM_BLEEDMARK_CENTER_TYPE_～）</summary>
        public short CenterTypeH;

        /// <summary>トンボセンター種別：縦（CDtConstants.PM_BLEEDMARK_CENTER_TYPE_～）</summary>
        public short CenterTypeV;

        /// <summary>本折トンボ種別：横（CDtConstants.PM_BLEEDMARK_FOLD_TYPE_～）</summary>
        public short FoldTypeH;

        /// <summary>本折トンボ種別：縦（CDtConstants.PM_BLEEDMARK_FOLD_TYPE_～）</summary>
        public short FoldTypeV;

        /// <summary>天地背、左右きわトンボ出力対象（CDtConstants.PM_BLEEDMARK_VALID_～）</summary>
        public short CornerValid;
    }

    /// <summary>
    /// ページマーク：面付け：トンボ（MBCS）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct DT_PM_BLEEDMARK_A
    {
        /// <summary>横方向の分割数</summary>
        public short XDivide;

        /// <summary>縦方向の分割数</summary>
        public short YDivide;

        /// <summary>裁ち落とし幅</summary>
        public short BorderWidth;

        /// <summary>線幅</summary>
        public short LineWidth;

        /// <summary>トンボの長さ</summary>
        public short Length;

        /// <summary>線色</summary>
        public uint LineColor;

        /// <summary>外側の溝：左</summary>
        public short OuterDitchLeft;

        /// <summary>外側の溝：上</summary>
        public short OuterDitchTop;

        /// <summary>外側の溝：右</summary>
        public short OuterDitchRight;

        /// <summary>外側の溝：下</summary>
        public short OuterDitchBottom;

        /// <summary>内側の溝：左</summary>
        public short InterDitchLeft;

        /// <summary>内側の溝：右</summary>
        public short InterDitchRight;

        /// <summary>内側の溝：上</summary>
        public short InterDitchUpper;

        /// <summary>内側の溝：下</summary>
        public short InterDitchLower;

        /// <summary>トンボ出力対象（CDtConstants.PM_BLEEDMARK_EDGECORNER_TYPE_～）</summary>
        public short EdgeCornerType;

        /// <summary>内部トンボ種別：横（CDtConstants.PM_BLEEDMARK_INTERCORNER_TYPE_～）</summary>
        public short InterCornerTypeH;

        /// <summary>内部トンボ種別：縦（CDtConstants.PM_BLEEDMARK_INTERCORNER_TYPE_～）</summary>
        public short InterCornerTypeV;

        /// <summary>トンボセンター種別：横（CDtConstants.PM_BLEEDMARK_CENTER_TYPE_～）</summary>
        public short CenterTypeH;

        /// <summary>トンボセンター種別：縦（CDtConstants.PM_BLEEDMARK_CENTER_TYPE_～）</summary>
        public short CenterTypeV;

        /// <summary>本折トンボ種別：横（CDtConstants.PM_BLEEDMARK_FOLD_TYPE_～）</summary>
        public short FoldTypeH;

        /// <summary>本折トンボ種別：縦（CDtConstants.PM_BLEEDMARK_FOLD_TYPE_～）</summary>
        public short FoldTypeV;

        /// <summary>天地背、左右きわトンボ出力対象（CDtConstants.PM_BLEEDMARK_VALID_～）</summary>
        public short CornerValid;
    }

    /// <summary>
    /// ページマーク：面付け：面番号（UNICODE）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct DT_PM_FACE_OPTION_W
    {
        /// <summary>テキスト（マクロを含む）</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Text;

        /// <summary>表示位置（CDtConstants.PM_EXT_POSITION_～）</summary>
        public short PositionType;

        /// <summary>フォント名</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string FontName;

        /// <summary>フォントスタイル（CDtConstants.PM_FONTSTYLE_～）</summary>
        public short FontStyle;

        /// <summary>フォントサイズ（1/20ポイント）</summary>
        public short FontSize;

        /// <summary>文字色</summary>
        public uint FontColor;
    }

    /// <summary>
    /// ページマーク：面付け：面番号（MBCS）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct DT_PM_FACE_OPTION_A
    {
        /// <summary>テキスト（マクロを含む）</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Text;

        /// <summary>表示位置（CDtConstants.PM_EXT_POSITION_～）</summary>
        public short PositionType;

        /// <summary>フォント名</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string FontName;

        /// <summary>フォントスタイル（CDtConstants.PM_FONTSTYLE_～）</summary>
        public short FontStyle;

        /// <summary>フォントサイズ（1/20ポイント）</summary>
        public short FontSize;

        /// <summary>文字色</summary>
        public uint FontColor;
    }

    #endregion
}
