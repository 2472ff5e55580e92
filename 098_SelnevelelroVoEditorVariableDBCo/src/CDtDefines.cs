/*
 * Holds the module and component identifiers and exposes a logger, fetched by module ID on every
 * access, which the other files use for logging and for tagging exceptions.
 */
namespace Selnevel.elroVo.Editor.Variable.DBConnectiorWow64Exe
{
  /// <summary>デフォルト定義情報クラス</summary>
  internal static class CDtDefines
  {
    #region module、component



    /// <summary>モジュールID</summary>
    public const string MODULE_ID = "VDA";

    /// <summary>コンポーネントID</summary>
    public const string COMPONENT_ID = "VariableLib";

    #endregion


    #region プロパティ

    /// <summary>ロガーインスタンスを取得する。</summary>
    internal static Selnevel.iW.Common.Library.Log.CIwLogger Logger
    {
      get
      {
        return Selnevel.iW.Common.Library.Log.CIwLogManager.GetLogger(MODULE_ID);
      }
    }

    #endregion
  }
}
