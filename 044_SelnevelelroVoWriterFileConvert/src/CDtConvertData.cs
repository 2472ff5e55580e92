/*
 * Carries one conversion's source path, target path and error result as plain auto-properties
 * without validation, so each starts as null or the enum's default until assigned. The constructor
 * only logs entry and exit. Nothing here links the three values; whoever fills the object decides
 * when Result matches the paths.
 */
using System.Diagnostics.CodeAnalysis;

namespace Selnevel.elroVo.Writer.FileConvert
{
    /// <summary>
    /// 変換結果クラス。
    /// </summary>
    internal  class CDtConvertData
    {
        #region プロパティ

        /// <summary>
        /// コンバート元でファイルパスを取得または設定する。
        /// </summary>
        internal string SourceFilePath
        {
            [ExcludeFromCodeCoverage]
            get;

            [ExcludeFromCodeCoverage]
            set;
        }

        /// <summary>
        /// コンバート先のファイルパスを取得または設定する。
        /// </summary>
        internal string TargetFilePath
        {
            [ExcludeFromCodeCoverage]
            get;

            [ExcludeFromCodeCoverage]
            set;
        }

        /// <summary>
        /// 変換結果を取得または設定する。
        /// </summary>
        internal DtFileConvertErrorResult Result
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
        internal CDtConvertData() : base()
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
