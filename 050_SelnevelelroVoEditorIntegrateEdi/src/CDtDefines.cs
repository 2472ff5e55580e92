/*
 * Holds the module and component identifiers and the error exit code for the editor process. It
 * also keeps one logger, created on first use under the module identifier, and turns an exception
 * plus a local error code into a common error code tagged with that identifier.
 */
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Integrate.EditorProcess
{
  /// <summary>共通定義クラス</summary>
  internal static class CDtDefines
  {
    #region 内部フィールド
    /// <summary>モジュールID</summary>
    internal const string MODULE_ID      = "IEP"; // Integrate Editor Process
    /// <summary>コンポーネントID</summary>
    internal const string COMPONENT_ID   = "IntegrateEditor";
    /// <summary>異常終了コード</summary>
    internal const int EXIT_CODE_ERROR = 1;
    #endregion 


    #region 内部プロパティ
    /// <summary>
    /// Stays null until Logger is first read, then holds that logger for every later call.
    /// </summary>
    private static CIwLogger s_logger;
    /// <summary>ロガー</summary>
    internal static CIwLogger Logger
    {
      get
      {
        if (s_logger == null)
        {
          s_logger = CIwLogManager.GetLogger(MODULE_ID);
        }
        return s_logger;
      }
    }
    #endregion
    #region 内部メソッド
    /// <summary>ソースコードからインターフェースコードに変換する</summary>
    /// <param name="ex">例外情報</param>
    /// <param name="errorCode">ソースコードエラーコード</param>
    internal static string GetCommonErrorCode(System.Exception ex, DtErrorCode errorCode)
    {
      // The enum is passed as its integer value so the analysis can pair it with MODULE_ID.
      return CDtErrorAnalysis.GetCommonErrorCode(ex, MODULE_ID, (int)errorCode);
    }
    #endregion
  }
}
