namespace Selnevel.elroVo.DocumentModel.ImageEdit
{
    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    ///     <para>定数定義クラス。</para>
    /// </summary>
    internal static class CDtDefines
    {
        /// <summary>モジュールID</summary>
        public const string MODULE_ID = "DIE";

        /// <summary>モジュール名</summary>
        public const string MODULE_NAME = "ImageModel";

        /// <summary>ログユーティリティ</summary>
        public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger(MODULE_ID);
    }
}
