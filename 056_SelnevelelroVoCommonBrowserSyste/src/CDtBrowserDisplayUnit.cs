/*
 * Connects the browser's Display tab to the settings screen. It stores the model, builds the tab's
 * panel once and reuses it. Validation corrects the polling interval instead of rejecting it.
 */
using System.Windows.Controls;
using Selnevel.elroVo.Common.SystemSettings;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
  /// <summary>
  /// ブラウザの［表示］タブの設定単位
  /// </summary>
  internal class CDtBrowserDisplayUnit: CDtSystemSettingsUnitBase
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
    public CDtBrowserDisplayUnit
    (
      CDtBrowserSystemSettingsModel i_model
    )
    {
      try
      {
        CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        SystemSettingsModel = i_model;
      }
      finally
      {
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
        // A model of another type makes the cast return null, so no panel is made and null is
        // returned.
        CDtBrowserSystemSettingsModel browserModel = SystemSettingsModel as CDtBrowserSystemSettingsModel;
        if (null != browserModel)
        {
          PanelView = new CDtBrowserDisplayPanelView(browserModel);
        }
      }
      return PanelView;
    }

    /// <summary>
    /// 設定の正しさをチェックします
    /// </summary>
    /// <returns>true:正常、false:異常</returns>
    public override bool IsValidData()
    {
      // Runs only once the panel exists, and relies on its DataContext being the display view
      // model. Values under 10 seconds are raised to 10, so 3 becomes 10 while 10 or 30 stay as
      // they are.
      if (null != PanelView
        && (PanelView.DataContext as CDtBrowserDisplayViewModel).PollingInterval < 10)
      {
        (PanelView.DataContext as CDtBrowserDisplayViewModel).PollingInterval = 10;
      }
      // Returns true even after correcting, so a too-short interval is repaired rather than
      // reported.
      return true;
    }

    #endregion

  }
}
