namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// CDtBrowserErrorCodeManager からエラーコードを取得するときの呼出し元の指定。
    /// 値は GetProperty / GetPropertyNumber の i_callerIndex (スタックフレームの位置) です。
    /// </summary>
    public static class DtErrorCodeManagerColumns
    {
        /// <summary>
        /// 16進エラーコード: エラーコード取得メソッド(例外クラスの GetErrorCode / GetReturnCode)を呼び出したクラスの
        /// クラス番号で組み立てる (0 が CDtBrowserErrorCodeManager、1 が例外クラスのメソッド、2 がその呼出し元)。
        /// </summary>
        public const int HexadecimalErrorCode = 2;
    }
}
