using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
    /// <summary>
    /// Editor側で使用する定数や固定文字列などを定義するクラス
    /// </summary>
    internal static class CDtDefines
    {
        /// <summary>モジュールID</summary>
        public const string MODULE_ID = "AEC";

        /// <summary>Logger</summary>
        public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger(CDtDefines.MODULE_ID);
    } // クラスの終了
}
