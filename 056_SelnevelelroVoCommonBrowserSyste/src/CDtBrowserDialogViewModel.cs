/*
 * Exposes the browser settings model's dialog-related flags to the Dialog tab's bindings and keeps
 * the view informed when the model changes. Every property reads and writes straight through to
 * the model, so the view model holds no copy and the model stays the single source of values. The
 * constructor subscribes to the model's PropertyChanged event. The handler re-raises, under the
 * same name, each change whose name is one of the ten constants, so bindings refresh even when the
 * change comes from outside this view model.
 */
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.ViewModel;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
  /// <summary>
  /// ブラウザ設定の［ダイアログ］タブの表示内容や設定内容の操作を行うクラス
  /// </summary>
  internal class CDtBrowserDialogViewModel : SystemSettings.Common.ViewModelBase, IViewModelInterFace
  {
    #region 定数

    /// <summary>
    /// プロパティ名
    /// </summary>
    public const string SYSTEM_SETTING_PROPERTY_IS_ONE_PAGE_UNIT_DIVIDEE_MESSAGE = "IsOnePageUnitDivideMessageChecked";
    /// <summary>
    /// プロパティ名
    /// </summary>
    public const string SYSTEM_SETTING_PROPERTY_IS_DOCUMENT_DIVIDE_MESSAGE = "IsDocumentDivideMessageChecked";
    /// <summary>
    /// プロパティ名
    /// </summary>
    public const string SYSTEM_SETTING_PROPERTY_IS_TURN_NOT_SPECIFIED_DOCUMENT = "IsTurnNotSpecifiedDocumentChecked";

    /// <summary>
    /// プロパティ名
    /// </summary>
    public const string SYSTEM_SETTING_PROPERTY_IS_DELETE_ORIGINAL_FILE_MESSAGE = "IsDeleteOriginalFileMessageChecked";
    /// <summary>
    /// プロパティ名
    /// </summary>
    public const string SYSTEM_SETTING_PROPERTY_IS_DELETE_OR_OVERWRITE_ORIGINAL_FILE_MESSAGE = "IsDeleteOrOverwriteOriginalFileMessageChecked";
    /// <summary>
    /// プロパティ名(チェックアウト時に実行中のアプリケーションが使用する確認メッセージ)
    /// </summary>
    public const string PROPERTY_NAME_IS_CHECKOUT_DIALOG = "IsCheckOutDialogChecked";
    /// <summary>
    /// プロパティ名(チェックイン時に実行中のアプリケーションが使用する確認メッセージ)
    /// </summary>
    public const string PROPERTY_NAME_IS_CHECKIN_DIALOG = "IsCheckInDialogChecked";
    /// <summary>
    /// プロパティ名
    /// </summary>
    public const string SYSTEM_SETTING_PROPERTY_IS_BINDER_FAX_MESSAGE = "IsBinderFaxMessageChecked";
    /// <summary>
    /// プロパティ名
    /// </summary>
    public const string SYSTEM_SETTING_PROPERTY_IS_WDS_NOT_SETTING_MESSAGE = "IsWdsNotSettingMessageChecked";
    /// <summary>
    /// プロパティ名
    /// </summary>
    public const string SYSTEM_SETTING_PROPERTY_IS_PDFA_CONVERT_MESSAGE = "IsPDFAConvertMessageChecked";

    #endregion

    #region フィールド
    /// <summary>
    /// 設定内容モデル。
    /// </summary>
    private CDtBrowserSystemSettingsModel m_browserSystemSettingsModel;
    #endregion

    #region プロパティ

    /// <summary>
    ///分割エラー回避用確認メッセージ
    /// </summary>
    public bool IsOnePageUnitDivideMessageChecked
    {
      // Each constant's string equals the name of the property it stands for, and the handler
      // below forwards the model's name unchanged; a renamed property needs its constant's value
      // changed too, or its binding stops refreshing.
      get { return m_browserSystemSettingsModel.IsOnePageUnitDivideMessageChecked; }
      // Writing here changes the model itself, not a pending copy; the change is announced back to
      // the view only if the model raises PropertyChanged for it.
      set { m_browserSystemSettingsModel.IsOnePageUnitDivideMessageChecked = value; }
    }

    /// <summary>
    /// 文書分割のご使用にあたって
    /// </summary>
    public bool IsDocumentDivideMessageChecked
    {
      get { return m_browserSystemSettingsModel.IsDocumentDivideMessageChecked; }
      set { m_browserSystemSettingsModel.IsDocumentDivideMessageChecked = value; }
    }

    /// <summary>
    /// 社員番号が記入されていない為、管理情報が転記されないことへの対応について
    /// </summary>
    public bool IsTurnNotSpecifiedDocumentChecked
    {
      get { return m_browserSystemSettingsModel.IsTurnNotSpecifiedDocumentChecked; }
      set { m_browserSystemSettingsModel.IsTurnNotSpecifiedDocumentChecked = value; }
    }

    /// <summary>
    /// 「ダイアログ」- 「原本ファイルを削除する。」確認メッセージ
    /// </summary>
    public bool IsDeleteOriginalFileMessageChecked
    {
      // The delete-original and delete-or-overwrite flags are separate model values; setting one
      // here does not touch the other.
      get { return m_browserSystemSettingsModel.IsDeleteOriginalFileMessageChecked; }
      set { m_browserSystemSettingsModel.IsDeleteOriginalFileMessageChecked = value; }
    }

    /// <summary>
    /// 「ダイアログ」- 原本ファイルを「上書きもしくは削除します。」確認メッセージ
    /// </summary>
    public bool IsDeleteOrOverwriteOriginalFileMessageChecked
    {
      get { return m_browserSystemSettingsModel.IsDeleteOrOverwriteOriginalFileMessageChecked; }
      set { m_browserSystemSettingsModel.IsDeleteOrOverwriteOriginalFileMessageChecked = value; }
    }

    /// <summary>
    /// PDF/A 変換設定のご利用にあたって
    /// </summary>
    public bool IsPDFAConvertMessageChecked
    {
      get { return m_browserSystemSettingsModel.IsPDFAConvertMessageChecked; }
      set { m_browserSystemSettingsModel.IsPDFAConvertMessageChecked = value; }
    }

    /// <summary>
    /// チェックアウト時に実行中のアプリケーションが使用している可能性がある確認メッセージ
    /// </summary>
    public bool IsCheckOutDialogChecked
    {
      // The check-out and check-in flags use PROPERTY_NAME_ constants rather than
      // SYSTEM_SETTING_PROPERTY_ ones, but the handler forwards them in the same way.
      get { return m_browserSystemSettingsModel.IsCheckOutDialogChecked; }
      set { m_browserSystemSettingsModel.IsCheckOutDialogChecked = value; }
    }

    /// <summary>
    /// チェックイン時に実行中のアプリケーションが使用している可能性がある確認メッセージ
    /// </summary>
    public bool IsCheckInDialogChecked
    {
      get { return m_browserSystemSettingsModel.IsCheckInDialogChecked; }
      set { m_browserSystemSettingsModel.IsCheckInDialogChecked = value; }
    }

    /// <summary>
    /// バインダーFaxを利用する際のご注意
    /// </summary>
    public bool IsBinderFaxMessageChecked
    {
      get { return m_browserSystemSettingsModel.IsBinderFaxMessageChecked; }
      set { m_browserSystemSettingsModel.IsBinderFaxMessageChecked = value; }
    }

    /// <summary>
    /// OCR出力の設定内容を反映する際にWDSに登録されたOCRが複数存在するが設定されていないことを警告する。
    /// </summary>
    public bool IsWdsNotSettingMessageChecked
    {
      get { return m_browserSystemSettingsModel.IsWdsNotSettingMessageChecked; }
      set { m_browserSystemSettingsModel.IsWdsNotSettingMessageChecked = value; }
    }
    #endregion

    #region コンストラクタ

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="i_model">ブラウザの設定内容</param>
    public CDtBrowserDialogViewModel
    (
      CDtBrowserSystemSettingsModel i_model
    )
    {
      // i_model must not be null: the next line dereferences it to subscribe.
      m_browserSystemSettingsModel = i_model;
      // Subscribing after the field is set means the handler always has a model to read; from here
      // on the model holds a reference to this view model through the event.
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
      // Always reports valid: every value in this view model is a bool, so no input can be out of
      // range.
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
      // Only names matching the ten constants are forwarded. Any other property name raised by the
      // model falls through the switch and is ignored, so a new dialog flag needs both a constant
      // and a case here. For example, the model raising IsBinderFaxMessageChecked makes this view
      // model raise IsBinderFaxMessageChecked, and a binding on that property re-reads it through
      // the getter.
      switch (i_args.PropertyName)
      {
        // A PropertyName that is null or empty, which by WPF convention means all properties
        // changed, matches no case and is not forwarded.
        case SYSTEM_SETTING_PROPERTY_IS_ONE_PAGE_UNIT_DIVIDEE_MESSAGE:
          NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_ONE_PAGE_UNIT_DIVIDEE_MESSAGE);
          break;
        case SYSTEM_SETTING_PROPERTY_IS_DOCUMENT_DIVIDE_MESSAGE:
          NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_DOCUMENT_DIVIDE_MESSAGE);
          break;
        case SYSTEM_SETTING_PROPERTY_IS_TURN_NOT_SPECIFIED_DOCUMENT:
          NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_TURN_NOT_SPECIFIED_DOCUMENT);
          break;
        case SYSTEM_SETTING_PROPERTY_IS_DELETE_ORIGINAL_FILE_MESSAGE:
          NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_DELETE_ORIGINAL_FILE_MESSAGE);
          break;
        case SYSTEM_SETTING_PROPERTY_IS_DELETE_OR_OVERWRITE_ORIGINAL_FILE_MESSAGE:
          NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_DELETE_OR_OVERWRITE_ORIGINAL_FILE_MESSAGE);
          break;
        case PROPERTY_NAME_IS_CHECKOUT_DIALOG:
          NotifyPropertyChanged(PROPERTY_NAME_IS_CHECKOUT_DIALOG);
          break;
        case PROPERTY_NAME_IS_CHECKIN_DIALOG:
          NotifyPropertyChanged(PROPERTY_NAME_IS_CHECKIN_DIALOG);
          break;
        case SYSTEM_SETTING_PROPERTY_IS_BINDER_FAX_MESSAGE:
          NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_BINDER_FAX_MESSAGE);
          break;
        case SYSTEM_SETTING_PROPERTY_IS_WDS_NOT_SETTING_MESSAGE:
          NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_WDS_NOT_SETTING_MESSAGE);
          break;
        case SYSTEM_SETTING_PROPERTY_IS_PDFA_CONVERT_MESSAGE:
          // Case labels must be compile-time constants, which is why the names are declared const
          // rather than readonly.
          NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_PDFA_CONVERT_MESSAGE);
          break;
      }
    }

    #endregion
  }
}
