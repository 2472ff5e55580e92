using System;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.Common.Scan.Twain
{
    #region TWAINプロトコル構造体

    /// <summary>
    /// TW_FIX32。値は Whole + Frac / 65536。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal struct DT_TW_FIX32
    {
        /// <summary>整数部</summary>
        public short Whole;
        /// <summary>小数部(1/65536単位)</summary>
        public ushort Frac;
    }

    /// <summary>
    /// TW_VERSION。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2, CharSet = CharSet.Ansi)]
    internal struct DT_TW_VERSION
    {
        /// <summary>メジャーバージョン</summary>
        public ushort MajorNum;
        /// <summary>マイナーバージョン</summary>
        public ushort MinorNum;
        /// <summary>言語(TWLG_xxx)</summary>
        public ushort Language;
        /// <summary>国(TWCY_xxx)</summary>
        public ushort Country;
        /// <summary>バージョン情報(TW_STR32)</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
        public string Info;
    }

    /// <summary>
    /// TW_IDENTITY。アプリケーションとソースの識別情報。Idは DSM が MSG_OPENDSM / MSG_OPENDS で振る。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2, CharSet = CharSet.Ansi)]
    internal struct DT_TW_IDENTITY
    {
        /// <summary>DSMが割り当てるID(0は未オープン)</summary>
        public uint Id;
        /// <summary>バージョン</summary>
        public DT_TW_VERSION Version;
        /// <summary>プロトコルメジャーバージョン</summary>
        public ushort ProtocolMajor;
        /// <summary>プロトコルマイナーバージョン</summary>
        public ushort ProtocolMinor;
        /// <summary>対応データグループ(DGのビット和)</summary>
        public uint SupportedGroups;
        /// <summary>製造元(TW_STR32)</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
        public string Manufacturer;
        /// <summary>製品ファミリー(TW_STR32)</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
        public string ProductFamily;
        /// <summary>製品名(TW_STR32)。ソースではドライバー名として使う</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
        public string ProductName;
    }

    /// <summary>
    /// TW_STATUS。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal struct DT_TW_STATUS
    {
        /// <summary>条件コード(TWCC)</summary>
        public ushort ConditionCode;
        /// <summary>予約</summary>
        public ushort Reserved;
    }

    /// <summary>
    /// TW_USERINTERFACE。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal struct DT_TW_USERINTERFACE
    {
        /// <summary>ドライバーのUIを表示するか(TW_BOOL)</summary>
        public ushort ShowUI;
        /// <summary>UIをモーダルにするか(TW_BOOL)</summary>
        public ushort ModalUI;
        /// <summary>親ウィンドウハンドル</summary>
        public IntPtr hParent;
    }

    /// <summary>
    /// TW_CAPABILITY。hContainerはグローバルメモリハンドルで、取得要求ではソースが確保し呼出し側が解放する。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal struct DT_TW_CAPABILITY
    {
        /// <summary>ケーパビリティ(CAP)</summary>
        public ushort Cap;
        /// <summary>コンテナ種別(TWON)</summary>
        public ushort ConType;
        /// <summary>コンテナのハンドル</summary>
        public IntPtr hContainer;
    }

    /// <summary>
    /// TW_ONEVALUE。コンテナの中身。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal struct DT_TW_ONE_VALUE
    {
        /// <summary>アイテム型(TWTY)</summary>
        public ushort ItemType;
        /// <summary>値</summary>
        public uint Item;
    }

    /// <summary>
    /// TW_EVENT。pEventはウィンドウメッセージ(DT_WIN_MESSAGE)へのポインタ。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal struct DT_TW_EVENT
    {
        /// <summary>ウィンドウメッセージへのポインタ</summary>
        public IntPtr pEvent;
        /// <summary>ソースからのメッセージ(MSG_xxx)</summary>
        public ushort TWMessage;
    }

    /// <summary>
    /// TW_IMAGEINFO。ソースが構造体全体に書き込むため、解像度以外の項目も並びのとおり持つ。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal struct DT_TW_IMAGEINFO
    {
        /// <summary>横解像度(現在の単位)</summary>
        public DT_TW_FIX32 XResolution;
        /// <summary>縦解像度(現在の単位)</summary>
        public DT_TW_FIX32 YResolution;
        /// <summary>画像幅(ピクセル)</summary>
        public int ImageWidth;
        /// <summary>画像高さ(ピクセル)</summary>
        public int ImageLength;
        /// <summary>ピクセル当たりのサンプル数</summary>
        public short SamplesPerPixel;
        /// <summary>サンプル当たりのビット数</summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public short[] BitsPerSample;
        /// <summary>ピクセル当たりのビット数</summary>
        public short BitsPerPixel;
        /// <summary>プレーン形式か(TW_BOOL)</summary>
        public ushort Planar;
        /// <summary>ピクセル種別</summary>
        public short PixelType;
        /// <summary>圧縮方式</summary>
        public ushort Compression;
    }

    /// <summary>
    /// TW_PENDINGXFERS。MSG_ENDXFER後のCountが残り枚数(0で終了)。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal struct DT_TW_PENDINGXFERS
    {
        /// <summary>残り転送数</summary>
        public ushort Count;
        /// <summary>ジョブ制御(予約)</summary>
        public uint EOJ;
    }

    /// <summary>
    /// Win32 MSG。DAT_EVENTでソースに渡すウィンドウメッセージ。
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct DT_WIN_MESSAGE
    {
        /// <summary>ウィンドウハンドル</summary>
        public IntPtr hwnd;
        /// <summary>メッセージ</summary>
        public uint msg;
        /// <summary>WPARAM</summary>
        public IntPtr wParam;
        /// <summary>LPARAM</summary>
        public IntPtr lParam;
        /// <summary>メッセージ時刻</summary>
        public uint time;
        /// <summary>カーソル位置X</summary>
        public int x;
        /// <summary>カーソル位置Y</summary>
        public int y;
    }

    /// <summary>
    /// Win32 BITMAPINFO(BITMAPINFOHEADERとカラーテーブル)。ネイティブ転送のDIB先頭から読み、
    /// CreateDIBSectionに渡す。8ビット以下の画像はカラーテーブルが必要なため最大256色分を持つ。
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct DT_BITMAPINFO
    {
        /// <summary>ヘッダーサイズ</summary>
        public int biSize;
        /// <summary>幅</summary>
        public int biWidth;
        /// <summary>高さ</summary>
        public int biHeight;
        /// <summary>プレーン数</summary>
        public short biPlanes;
        /// <summary>ピクセル当たりのビット数</summary>
        public short biBitCount;
        /// <summary>圧縮形式</summary>
        public int biCompression;
        /// <summary>画像データサイズ</summary>
        public int biSizeImage;
        /// <summary>横解像度(ピクセル/メートル)</summary>
        public int biXPelsPerMeter;
        /// <summary>縦解像度(ピクセル/メートル)</summary>
        public int biYPelsPerMeter;
        /// <summary>使用色数(0は biBitCount から決まる)</summary>
        public int biClrUsed;
        /// <summary>重要色数</summary>
        public int biClrImportant;
        /// <summary>カラーテーブル(RGBQUAD)</summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public int[] bmiColors;
    }

    /// <summary>
    /// ネイティブ構造体のサイズ。
    /// </summary>
    internal static class C_Sizeof
    {
        /// <summary>RGBQUADのバイト数</summary>
        internal const int rgbQuad = 4;
    }

    #endregion
}
