using System.Globalization;
using System.Text;
using System.Windows;

namespace Selnevel.elroVo.Common.SystemSettings.Plugin
{
  /// <summary>
  /// <para>Class name : CDtGroupingUnit</para>
  /// </summary>
  public class CDtGroupingUnit : CDtSettingUnitBase
  {
    /// <summary>
    /// <para>Property name : PanelView</para>
    /// <para>description</para>
    /// <para>- Get</para>
    /// </summary>
    public System.Windows.Controls.UserControl PanelView
    {
      // Tree node for a group of settings that shows the detail panel of the group's first unit.
      // It holds no settings data of its own.
      get
      {
        // Null when there is no first unit or its panel is not a UserControl.
        System.Windows.Controls.UserControl userControl = null;
        if (m_groupFirstUnit != null)
        {
          userControl = m_groupFirstUnit.GetDetailPanelView() as System.Windows.Controls.UserControl;
        }
        return userControl;
      }
    }

    #region 変数
    /// <summary>グループの先頭Unit</summary>
    private CDtSettingUnitBase m_groupFirstUnit;
    #endregion

    #region コンストラクタ
    /// <summary>
    /// CDtGroupingUnit Constructor
    /// </summary>
    private CDtGroupingUnit()
      : base()
    {
    }

    /// <summary>
    /// CDtGroupingUnit Constructor
    /// </summary>
    /// <param name="i_unitBase">CDtSettingUnitBase</param>
    public CDtGroupingUnit(CDtSettingUnitBase i_unitBase)
      : base()
    {
      // The unit is stored as given, so a null argument leaves PanelView null.
      m_groupFirstUnit = i_unitBase;
    }

    #endregion

    #region メソッド
    #region publicメソッド
    /// <summary>
    /// 機能 ToString
    /// </summary>
    /// <returns>String</returns>
    public override string ToString()
    {
      var builder = new StringBuilder();
      builder.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
      // Formatting PanelView asks the first unit for its detail panel view.
      builder.AppendFormat(CultureInfo.CurrentCulture, ", PanelView: {0}", this.PanelView);
      return builder.ToString();
    }
    #endregion

    #region オーバーライドメソッド
    /// <summary>
    /// データの妥当性をチェックする
    /// </summary>
    /// <returns>チェック結果</returns>
    public override bool IsValidData()
    {
      // Always valid, so CDtMouseDownAction never blocks leaving a grouping node.
      return true;
    }

    /// <summary>
    /// 機能 WriteCheck
    /// </summary>
    /// <returns>レスポンスコード</returns>
    public override bool NeedWrite()
    {
      // This and every write, cancel, export, import, backup and rollback below do nothing and
      // report success, so none of them can fail.
      return true;
    }

    /// <summary>
    /// 機能 Write
    /// </summary>
    public override void Write()
    {
    }

    /// <summary>
    /// 機能 Cancel
    /// </summary>
    public override void Cancel()
    {
    }

    /// <summary>
    /// 強制書き込み
    /// </summary>
    /// <param name="i_ownerWindow">ダイアログの親ウィンドウ</param>
    /// <returns>レスポンスコード</returns>
    public override bool ForceWrite(Window i_ownerWindow)
    {
      return true;
    }

    /// <summary>
    /// エクスポートする
    /// </summary>
    /// <param name="i_exportFolder">エクスポート先フォルダ</param>
    /// <param name="i_ownerWindow">ダイアログの親ウィンドウ</param>
    /// <returns>エクスポート処理の結果</returns>
    public override bool Export(string i_exportFolder, Window i_ownerWindow)
    {
      bool bResult = true;

      return bResult;
    }

    /// <summary>
    /// インポートする
    /// </summary>
    /// <param name="i_importFolder">インポート元フォルダ</param>
    /// <param name="i_ownerWindow">ダイアログの親ウィンドウ</param>
    /// <returns>インポート処理の結果</returns>
    public override bool Import(string i_importFolder, Window i_ownerWindow)
    {
      bool bResult = true;

      return bResult;
    }

    /// <summary>
    /// バックアップをする
    /// </summary>
    /// <param name="i_backUpFolder">バックアップフォルダ</param>
    /// <param name="i_ownerWindow">ダイアログの親ウィンドウ</param>
    /// <returns>バックアップ処理の結果</returns>
    public override bool BackUp(string i_backUpFolder, Window i_ownerWindow)
    {
      bool bResult = true;

      return bResult;
    }

    /// <summary>
    /// ロールバックする
    /// </summary>
    /// <param name="i_backUpFolder">バックアップフォルダ</param>
    /// <param name="i_ownerWindow">ダイアログの親ウィンドウ</param>
    /// <returns>ロールバック処理の結果</returns>
    public override bool RollBack(string i_backUpFolder, Window i_ownerWindow)
    {
      bool bResult = true;

      return bResult;
    }

    // 機能 GetDetailPanelView
    public override object GetDetailPanelView()
    {
      // Delegates to the first unit through PanelView.
      return this.PanelView;
    }
    #endregion
    #endregion
  }
}
