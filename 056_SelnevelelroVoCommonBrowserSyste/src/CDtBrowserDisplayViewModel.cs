/*
 * Exposes the browser settings model's Display tab values to the tab's bindings: file monitoring
 * mode, polling interval, preview exclusions and the working-folder option. Each property passes
 * straight through to the model, so the view model keeps no state beyond the model reference. The
 * constructor subscribes to the model's PropertyChanged. The handler re-raises, under the same
 * name, every change that matches one of the ten property-name constants.
 */
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.ViewModel;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
  /// <summary>
  /// ブラウザ設定の［表示］タブの表示内容や設定内容の操作を行うクラス
  /// </summary>
  internal class CDtBrowserDisplayViewModel : SystemSettings.Common.ViewModelBase, IViewModelInterFace
  {
    #region 定数

    /// <summary>
    /// プロパティ名
    /// </summary>
    public const string SYSTEM_SETTING_PROPERTY_AUTO_SET_UNEMPHASIS = "IsAutoSetUnEmphasisFileChecked";
    /// <summary>
    /// プロパティ名
    /// </summary>
    public const string SYSTEM_SETTING_PROPERTY_IS_SHOW_PAGE_CHECKED = "IsShowPageChecked";

    /// <summary>
    /// プロパティ名
    /// </summary>
    public const string SYSTEM_SETTING_PROPERTY_IS_EVENT_MONITOR = "IsEventMonitorEnabled";
    /// <summary>
    /// プロパティ名
    /// </summary>
    public const string SYSTEM_SETTING_PROPERTY_IS_POLLING_MONITOR = "IsPollingMonitorEnabled";
    /// <summary>
    /// プロパティ名
    /// </summary>
    public const string SYSTEM_SETTING_PROPERTY_POLLING_INTERVAL = "PollingInterval";

    /// <summary>
    /// プロパティ名
    /// </summary>
    public const string SYSTEM_SETTING_PROPERTY_IS_VALID_FOR_PREVIEW_HANDLER = "IsValidForPreviewHandlerChecked";
    /// <summary>
    /// プロパティ名
    /// </summary>
    public const string SYSTEM_SETTING_PROPERTY_IS_PREVIEW_UNUSED_EXTENSION = "IsPreviewUnusedExtensionChecked";
    /// <summary>
    /// プロパティ名
    /// </summary>
    public const string SYSTEM_SETTING_PROPERTY_PREVIEW_UNUSED_EXTENSION_WORDS = "PreviewUnusedExtensionsWords";

    /// <summary>
    /// プロパティ名
    /// </summary>
    public const string SYSTEM_SETTING_PROPERTY_SHOW_WORKING_FOLDER_CHECKED = "ShowWorkingFolderChecked";
    /// <summary>
    /// プロパティ名
    /// </summary>
    public const string SYSTEM_SETTING_PROPERTY_SHOW_WORKING_FOLDER_ENABLED = "ShowWorkingFolderEnabled";

    #endregion

    #region フィールド
    /// <summary>
    /// 設定内容モデル。
    /// </summary>
    private CDtBrowserSystemSettingsModel m_browserSystemSettingsModel;
    #endregion

    #region プロパティ
    /// <summary>
    ///要確認検索結果の表示文書設定
    /// </summary>
    public bool IsAutoSetUnEmphasisFileChecked
    {
      // The constant strings match these property names exactly; forwarding relies on that, so
      // renaming a property means changing its constant's value too.
      get { return m_browserSystemSettingsModel.IsAutoSetUnEmphasisFileChecked; }
      set { m_browserSystemSettingsModel.IsAutoSetUnEmphasisFileChecked = value; }
    }
    /// <summary>
    ///文書イメージ表示モードをページ表示にする
    /// </summary>
    public bool IsShowPageChecked
    {
      get { return m_browserSystemSettingsModel.IsShowPageChecked; }
      set { m_browserSystemSettingsModel.IsShowPageChecked = value; }
    }
    /// <summary>
    ///ファイル / フォルダの作成、削除、変更状態を、リアルタイムに監視する
    /// </summary>
    public bool IsEventMonitorEnabled
    {
      // The event and polling monitor flags are separate model values; this view model does not
      // keep them exclusive, and setting one here leaves the other as it was.
      get { return m_browserSystemSettingsModel.IsEventMonitorEnabled; }
      set { m_browserSystemSettingsModel.IsEventMonitorEnabled = value; }
    }
    /// <summary>
    ///ファイル / フォルダの作成、削除、変更状態を、定期的に監視する
    /// </summary>
    public bool IsPollingMonitorEnabled
    {
      get { return m_browserSystemSettingsModel.IsPollingMonitorEnabled; }
      set { m_browserSystemSettingsModel.IsPollingMonitorEnabled = value; }
    }

    /// <summary>
    ///監視間隔（単位[秒]）
    /// </summary>
    public int PollingInterval
    {
      // Seconds, with no range check here: a value below 10 passes through unchanged until
      // CDtBrowserDisplayUnit.IsValidData raises it to 10 through this setter.
      get { return m_browserSystemSettingsModel.PollingInterval; }
      set { m_browserSystemSettingsModel.PollingInterval = value; }
    }

    /// <summary>
    ///プレビュー機能利用者のみチェックする
    /// </summary>
    public bool IsValidForPreviewHandlerChecked
    {
      get { return m_browserSystemSettingsModel.IsValidForPreviewHandlerChecked; }
      set { m_browserSystemSettingsModel.IsValidForPreviewHandlerChecked = value; }
    }

    /// <summary>
    ///プレビュー画面で表示しない拡張子
    /// </summary>
    public bool IsPreviewUnusedExtensionChecked
    {
      // The checkbox and the extension text are separate values; turning the checkbox off does not
      // clear PreviewUnusedExtensionsWords.
      get { return m_browserSystemSettingsModel.IsPreviewUnusedExtensionChecked; }
      set { m_browserSystemSettingsModel.IsPreviewUnusedExtensionChecked = value; }
    }

    /// <summary>
    ///プレビュー画面で表示しない拡張子
    /// </summary>
    public string PreviewUnusedExtensionsWords
    {
      // The text is stored as typed; this view model neither splits nor validates it.
      get { return m_browserSystemSettingsModel.PreviewUnusedExtensionsWords; }
      set { m_browserSystemSettingsModel.PreviewUnusedExtensionsWords = value; }
    }

    /// <summary>
    ///メインウィンドウ左パネルにファイルシステム管理用の格納場所を表示する
    /// </summary>
    public bool ShowWorkingFolderChecked
    {
      get { return m_browserSystemSettingsModel.ShowWorkingFolderChecked; }
      set { m_browserSystemSettingsModel.ShowWorkingFolderChecked = value; }
    }

    /// <summary>
    ///メインウィンドウ左パネルにファイルシステム管理用の格納場所を表示するが利用できるかを表す
    /// </summary>
    public bool ShowWorkingFolderEnabled
    {
      // Read-only, so the view cannot change whether the option is available; its binding
      // refreshes only through the forwarded SYSTEM_SETTING_PROPERTY_SHOW_WORKING_FOLDER_ENABLED
      // notification.
      get { return m_browserSystemSettingsModel.ShowWorkingFolderEnabled; }
    }

    #endregion

    #region コンストラクタ

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="i_model">ブラウザの設定内容</param>
    public CDtBrowserDisplayViewModel
    (
      CDtBrowserSystemSettingsModel i_model
    )
    {
      // i_model must not be null, since the next line subscribes to its event.
      m_browserSystemSettingsModel = i_model;
      // Subscribed after the field is set, so the handler always reads a live model; the model
      // then holds this view model through the event.
      m_browserSystemSettingsModel.PropertyChanged += browserSystemSettingsModel_PropertyChanged;
    }
    #endregion

    #region API

    /// <summary>
    /// 入力チェックを行う。
    /// </summary>
    /// <returns>true:正常、false:異常</returns>
    public bool IsValid()
    {
      // Returns true in every case; the polling interval minimum is enforced by the display unit,
      // not here.
      return true;
    }

    #endregion

    #region Private メソッド

    /// <summary>
    /// BrowserSystemSettingsクラスのプロパティの変更イベントを処理する
    /// </summary>
    /// <param name="i_sender">BrowserSystemSettingsクラスのインスタンス</param>
    /// <param name="i_args">変更情報</param>
    private void browserSystemSettingsModel_PropertyChanged(object i_sender, System.ComponentModel.PropertyChangedEventArgs i_args)
    {
      // Unknown names fall through and are dropped, so a new Display setting needs a constant and
      // a case before its binding refreshes. For example, the model changing PollingInterval from
      // 3 to 10 raises PollingInterval here, and the bound field re-reads 10 through the getter.
      switch (i_args.PropertyName)
      {
        case SYSTEM_SETTING_PROPERTY_AUTO_SET_UNEMPHASIS:
          NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_AUTO_SET_UNEMPHASIS);
          break;
        case SYSTEM_SETTING_PROPERTY_IS_SHOW_PAGE_CHECKED:
          NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_SHOW_PAGE_CHECKED);
          break;
        case SYSTEM_SETTING_PROPERTY_IS_EVENT_MONITOR:
          NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_EVENT_MONITOR);
          break;
        case SYSTEM_SETTING_PROPERTY_IS_POLLING_MONITOR:
          NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_POLLING_MONITOR);
          break;
        // If the model announces the corrected interval, this case is what lets the correction
        // made in IsValidData reach the view.
        case SYSTEM_SETTING_PROPERTY_POLLING_INTERVAL:
          NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_POLLING_INTERVAL);
          break;
        case SYSTEM_SETTING_PROPERTY_IS_VALID_FOR_PREVIEW_HANDLER:
          NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_VALID_FOR_PREVIEW_HANDLER);
          break;
        case SYSTEM_SETTING_PROPERTY_IS_PREVIEW_UNUSED_EXTENSION:
          NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_PREVIEW_UNUSED_EXTENSION);
          break;
        case SYSTEM_SETTING_PROPERTY_PREVIEW_UNUSED_EXTENSION_WORDS:
          NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_PREVIEW_UNUSED_EXTENSION_WORDS);
          break;
        case SYSTEM_SETTING_PROPERTY_SHOW_WORKING_FOLDER_CHECKED:
          NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_SHOW_WORKING_FOLDER_CHECKED);
          break;
        // A PropertyName that is null or empty, meaning all properties by convention, matches no
        // case and is not forwarded.
        case SYSTEM_SETTING_PROPERTY_SHOW_WORKING_FOLDER_ENABLED:
          NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_SHOW_WORKING_FOLDER_ENABLED);
          break;
      }
    }


    #endregion
  }
}
