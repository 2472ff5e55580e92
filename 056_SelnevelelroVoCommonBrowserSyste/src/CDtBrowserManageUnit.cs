/*
 * Provides the browser's Other tab for the settings screen. The constructor records the browser
 * settings model. GetDetailPanelView lazily builds the management panel from it and caches it in
 * PanelView, so repeated calls return one instance.
 */
using System.Windows.Controls;
using Selnevel.elroVo.Common.SystemSettings;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
  /// <summary>
  /// ブラウザの［その他］タブの設定単位
  /// </summary>
  internal class CDtBrowserManageUnit : CDtSystemSettingsUnitBase
  {
    #region プロパティ

    /// <summary>
    /// ブラウザの設定内容パネル
    /// </summary>
    public UserControl PanelView { get; protected set; }

    #endregion

    #region コンストラクタ

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="i_model">ブラウザの設定内容</param> 
    public CDtBrowserManageUnit
    (
      CDtBrowserSystemSettingsModel i_model
    )
    {
      try
      {
        CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        // 渡された設定内容モデルを設定する
        SystemSettingsModel = i_model;
      }
      finally
      {
        // Written in finally, so each logged start has a matching end even when the constructor
        // body fails.
        CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
      }
    }

    #endregion

    #region インターフェイスの定義

    /// <summary>
    /// 詳細設定画面を返す
    /// </summary>
    /// <returns>Panel上に表示する画面オブジェクトを返す。</returns>
    public override object GetDetailPanelView()
    {
      // 未作成の場合は作成し、作成済の場合はそのまま返す
      if (null == PanelView)
      {
        // If the stored model is not a browser settings model, nothing is built and null is
        // returned.
        CDtBrowserSystemSettingsModel browserModel = SystemSettingsModel as CDtBrowserSystemSettingsModel;
        if (null != browserModel)
        {
          PanelView = new CDtBrowserManagePanelView(browserModel);
        }
      }
      return PanelView;
    }
    #endregion

  }
}
