/*
 * Holds the callback delegate obtained from the DtFileConvert object so it can be passed around
 * the conversion code; the constructor only logs entry and exit. Callback is a plain
 * auto-property, so it stays null until assigned and callers must allow for that.
 */
using System.Diagnostics.CodeAnalysis;

namespace Selnevel.elroVo.Writer.FileConvert
{
    /// <summary>
    /// コールバック情報クラス。
    /// </summary>
    internal class CDtCallbackInformation
    {
        #region プロパティ

        /// <summary>
        /// DtFileConvert オブジェクトからのコールバック関数を取得または設定する。
        /// </summary>
        internal FileConvertCallback Callback
        {
            [ExcludeFromCodeCoverage]
            get;

            [ExcludeFromCodeCoverage]
            set;
        }

        #endregion プロパティ

        #region コンストラクタ

        /// <summary>
        /// クラスのコンストラクタです
        /// </summary>
        internal CDtCallbackInformation() : base()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion コンストラクタ
    }
}
