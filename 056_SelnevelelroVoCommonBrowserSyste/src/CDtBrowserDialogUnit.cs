/*
 * Ties the browser's Dialog tab into the system settings screen. The constructor stores the
 * browser settings model in the base class. GetDetailPanelView builds the tab's panel from that
 * model on the first request and hands back the same panel afterwards.
 */
using System.Windows.Controls;

using Selnevel.elroVo.Common.SystemSettings;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
  /// <summary>
  /// ブラウザの［ダイアログ］タブの設定単位
  /// </summary>
  internal class CDtBrowserDialogUnit: CDtSystemSettingsUnitBase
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
    public CDtBrowserDialogUnit
    (
      CDtBrowserSystemSettingsModel i_model
    )
    {
      try
      {
        // The logged name is taken by reflection, so the start and end entries both carry this
        // class and constructor name without a hard-coded string.
        CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        // 渡された設定内容モデルを設定する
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
        // The as cast yields null when the stored model is another settings type; then no panel is
        // built, null is returned, and the next call tries again.
        CDtBrowserSystemSettingsModel browserModel = SystemSettingsModel as CDtBrowserSystemSettingsModel;
        if (null != browserModel)
        {
          PanelView = new CDtBrowserDialogPanelView(browserModel);
        }
      }
      return PanelView;
    }

    /// <summary>
    /// 設定内容の正常性をチェックする。
    /// </summary>
    /// <returns>true:正常、false:異常</returns>
    public override bool IsValidData()
    {
      // Returns true whatever the model's checkbox values are.
      return true;
    }
    #endregion

  }
}
