/*
 * Connects fax output to the output bar. It builds fax icons from the user and basic XML nodes
 * through a per-logic-view-model manager, wraps each one in a CDtOutputFaxIconViewModel and keeps
 * those view models in m_iconList. Execute, CanExecute and RemoveIcon find view models in that
 * list by icon info, so an icon can only run after GetIcon or AddIcon has registered it. Adding
 * and editing open a fax settings dialog that is given the current fax names. The resend command
 * opens a printer selection dialog and runs a short-lived view model. Initialize must be called
 * before any other member, because it sets m_logicVM, m_manager and m_iconList.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Security;
using System.Xml.XPath;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Output.Fax
{
  /// <summary>
  /// FAX用PlugIn
  /// </summary>
  public class CDtOutputFaxPlugIn : IDtOutputBarPlugIn, IDisposable {

    #region FiledDefine
    // 保持するメニューアイテム
    private CDtLogicViewModel m_logicVM;
    /// <summary>
    /// Obtained for the logic view model in Initialize; it creates icon infos and receives added
    /// and edited icon infos together with the user XML node.
    /// </summary>
    private CDtOutputFaxManager m_manager;
    /// <summary>
    /// Built once in Initialize; the same instance is what Initialize returns.
    /// </summary>
    private IList<DtCommandId> m_commandList;
    /// <summary>
    /// View models registered by GetIcon and AddIcon; lookups by icon info in Execute, CanExecute
    /// and RemoveIcon search only this list.
    /// </summary>
    private IList<CDtOutputFaxIconViewModel> m_iconList;
    /// <summary>
    /// Set only while executeResendMenu runs its send, which disposes it and resets it to null in a
    /// finally block; Shutdown and Dispose release it if it is still set.
    /// </summary>
    private CDtOutputFaxIconViewModel m_menuResendIcon;
    #endregion

    #region Method
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CDtOutputFaxPlugIn() {
      // The constructor only logs; the try/finally writes the end entry even if the start logging
      // throws. All real setup happens in Initialize.
      try {
        CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

      } finally {
        CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
      }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="i_logicVM">ロジックビューモデル</param>
    /// <returns>コマンドリスト</returns>
    public IList<DtCommandId> Initialize(object i_logicVM) {

      // The as cast yields null for any argument that is not a CDtLogicViewModel; later members
      // read m_logicVM.Agent, so callers must pass that type.
      m_logicVM = i_logicVM as CDtLogicViewModel;
      m_manager = CDtOutputFaxManager.GetInstance(m_logicVM);

      // リストの初期化
      m_iconList = new Collection<CDtOutputFaxIconViewModel>();

      // コマンドリスト作成
      m_commandList = new Collection<DtCommandId> {
        // 実行
        DtCommandId.OutputIconExecute,
        // ページ実行
        DtCommandId.OutputIconDrop,
        // ドロップによるアイコン登録
        DtCommandId.AddPrinterIcon,
        // アイコン登録
        DtCommandId.OutputIconAdd,
        // アイコン編集
        DtCommandId.OutputIconEdit,
        // アイコン削除
        DtCommandId.OutputIconRemove,
        // リモートUI表示
        DtCommandId.OutputIconShowRemoteUI,
        // 履歴付き実行
        DtCommandId.OutputBarFaxSendPageWithHistory,
        // 再印刷
        DtCommandId.EditPrintWithoutHistory,
        DtCommandId.OutputBarFaxColorChange,
        // 印刷＞カラー
        DtCommandId.FaxResend,
        // アイコンの色を編集
        DtCommandId.OutputIconColorEdit
      };

      return m_commandList;
    }

    /// <summary>
    /// アイコンを取得します
    /// </summary>
    /// <param name="io_userXmlNode">ユーザ情報 XMLドキュメントオブジェクト</param>
    /// <param name="i_basicXmlNode">基本情報 XMLドキュメントオブジェクト</param>
    /// <returns>アイコン情報</returns>
    public object GetIcon(IXPathNavigable io_userXmlNode, IXPathNavigable i_basicXmlNode) {
      // アイコンインフォ作成
      CDtOutputFaxIconInfo iconInfo = m_manager.CreateIcon(io_userXmlNode, i_basicXmlNode) as CDtOutputFaxIconInfo;
      if (iconInfo != null) {
        // アイコンビューモデル作成
        CDtOutputFaxIconViewModel iconView = getIconViewModel(iconInfo);

        // Registers the new view model in m_iconList through the helper so later lookups by icon
        // info can find it; when iconInfo is null nothing is registered and null is returned.
        CDtOutputIconHelper.SetIcon<CDtOutputFaxIconViewModel>(m_iconList, iconView);

        return iconView;
      }
      return null;
    }

    /// <summary>
    /// アイコン追加
    /// </summary>
    /// <param name="io_userXmlNode">ユーザ情報 XMLドキュメントオブジェクト</param>
    /// <param name="i_basicXmlNode">基本情報 XMLドキュメントオブジェクト</param>
    /// <param name="i_fileName">ドラッグ&ドロップされたファイル名</param>
    /// <param name="i_commandId">コマンドID</param>
    /// <returns>アイコン情報</returns>
    [SecurityCritical]
    public object AddIcon(IXPathNavigable io_userXmlNode, IXPathNavigable i_basicXmlNode, string i_fileName,
      DtCommandId i_commandId) {
      // Only OutputIconAdd, and AddPrinterIcon with a non-null file name, are handled; every other
      // combination returns null.
      if (i_commandId == DtCommandId.OutputIconAdd) {
        // FAX名称リストを取得
        IList<String> faxNameList = CDtOutputFaxManager.GetFaxNames();
        // A null name list ends quietly with null, while an empty list is reported as error code
        // "001" with message MG_OTB_0008.
        if (faxNameList == null) {
          return null;
        }
        if (faxNameList.Count == 0) {
          String msgCode = CDtOutputBarException.GetErrorCode("001");
          throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0008", msgCode), msgCode);
        }

        // Dialog payload: slot 0 holds a new icon info built from the basic XML with a null name,
        // slot 1 the fax names and slot 2 true; EditIcon fills the same slots with the existing
        // info and false.
        object[] dialogData = new object[3];
        dialogData[0] = m_manager.CreateIconInfo(null, i_basicXmlNode);
        dialogData[1] = faxNameList;
        dialogData[2] = true;
        var dialogInfo = new CDtDialogData(this.m_logicVM.Agent.OwnerWindow, null, null, dialogData);

        // FAX登録ダイアログを表示
        CDtOutputFaxSetDialog setDialog = CDtDialogHelper.CreateDialogBaseInstance(
          typeof(CDtOutputFaxSetDialog), dialogInfo) as CDtOutputFaxSetDialog;
        setDialog.ShowDialog();
        // Only an accepted dialog registers an icon; otherwise control falls through to the final
        // return null.
        if (setDialog.DialogResult.Value) {
          CDtOutputFaxIconInfo iconInfo = setDialog.IconInfo;
          // The manager receives the icon before the view model exists, and the view model is
          // appended directly with Add rather than through the helper used by GetIcon.
          m_manager.AddIcon(iconInfo, io_userXmlNode, i_basicXmlNode);

          // アイコンビューモデル作成
          CDtOutputFaxIconViewModel iconView = new CDtOutputFaxIconViewModel(this.m_logicVM, iconInfo);
          m_iconList.Add(iconView);
          return iconView;
        }
      } else if (i_commandId == DtCommandId.AddPrinterIcon && i_fileName != null) {
        // ドロップアイコンの場合
        CDtOutputFaxIconInfo iconInfo = null;
        // The nullable result has three outcomes: null ends with null, true builds an icon info
        // named after the dropped file, and false throws error code "002" with MG_OTB_0001.
        var exist = CDtOutputFaxManager.ExistFaxName(i_fileName);
        if (!exist.HasValue) {
          return null;
        } else if (exist.Value) {
          iconInfo = m_manager.CreateIconInfo(i_fileName, i_basicXmlNode);
        } else {
          String msgCode = CDtOutputBarException.GetErrorCode("002");
          throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0001", msgCode), msgCode);
        }
        if (iconInfo != null) {
          m_manager.AddIcon(iconInfo, io_userXmlNode, i_basicXmlNode);

          // アイコンビューモデル作成
          CDtOutputFaxIconViewModel iconView = new CDtOutputFaxIconViewModel(this.m_logicVM, iconInfo);
          m_iconList.Add(iconView);
          return iconView;
        }
      }
      return null;
    }

    /// <summary>
    /// アイコン編集
    /// </summary>
    /// <param name="io_iconInfo">アイコンインフォ</param>
    /// <param name="i_userXmlNode">ユーザ情報XMLドキュメントオブジェクト</param>
    /// <param name="i_commandId">コマンドID</param>
    /// <returns>結果</returns>
    [SecurityCritical]
    public bool EditIcon(object io_iconInfo, IXPathNavigable i_userXmlNode, DtCommandId i_commandId) {
      // May be null when the argument is not a CDtOutputIconInfo; the ApplyIcon path passes it to
      // the manager as it is.
      CDtOutputIconInfo iconInfo = io_iconInfo as CDtOutputIconInfo;
      if (i_commandId == DtCommandId.OutputIconEdit) {
        CDtOutputFaxIconInfo conditionIconInfo = iconInfo as CDtOutputFaxIconInfo;
        // Editing through the dialog requires a fax icon info; any other type returns false
        // without showing anything.
        if (conditionIconInfo == null) {
          return false;
        }
        // FAX名称リストを取得
        IList<String> faxNameList = CDtOutputFaxManager.GetFaxNames();
        if (faxNameList == null) {
          return false;
        }
        // With no fax names the message depends on the icon: work icons get "004"/MG_OTB_0168, all
        // others get "003"/MG_OTB_0014 with an extra true argument.
        if (faxNameList.Count == 0) {
          String msgCode;
          if (CDtOutputBarCheckCommon.IsWorkIcon(conditionIconInfo.Id)) {
            msgCode = CDtOutputBarException.GetErrorCode("004");
            throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0168", msgCode), msgCode);
          } else {
            msgCode = CDtOutputBarException.GetErrorCode("003");
            throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0014", msgCode), msgCode, true);
          }
        }

        object[] dialogData = new object[3];
        dialogData[0] = conditionIconInfo;
        dialogData[1] = faxNameList;
        dialogData[2] = false;
        var dialogInfo = new CDtDialogData(this.m_logicVM.Agent.OwnerWindow, null, null, dialogData);

        CDtOutputFaxSetDialog setDialog = CDtDialogHelper.CreateDialogBaseInstance(
          typeof(CDtOutputFaxSetDialog), dialogInfo) as CDtOutputFaxSetDialog;
        setDialog.ShowDialog();
        if (setDialog.DialogResult.Value) {
          // A CDtOutputBarException from the manager turns into false; other exceptions propagate
          // to the caller.
          try {
            m_manager.EditIcon(setDialog.IconInfo, i_userXmlNode);

          } catch (CDtOutputBarException) {
            return false;
          }

          return true;
        }
      } else if (i_commandId == DtCommandId.ApplyIcon || i_commandId == DtCommandId.CreateNewNameIcon) {
        // 実行選択編集
        try {
          // ApplyIcon and CreateNewNameIcon skip the dialog and hand the icon info straight to the
          // manager.
          m_manager.EditIcon(iconInfo, i_userXmlNode);

        } catch (CDtOutputBarException) {
          return false;
        }

        return true;
      } else if (i_commandId == DtCommandId.OutputIconColorEdit) {
        // アイコンの色編集
        return CDtOutputIconColorEditor.Edit(iconInfo, i_userXmlNode, m_manager, this.m_logicVM.Agent.OwnerWindow);
      }

      return false;
    }

    /// <summary>
    /// アイコン削除
    /// </summary>
    /// <param name="io_iconInfo">アイコンインフォ</param>
    /// <param name="i_commandId">コマンドID</param>
    /// <returns>結果</returns>
    public bool RemoveIcon(object io_iconInfo, DtCommandId i_commandId) {
      // The && short-circuits, so the helper runs only for OutputIconRemove, and its result
      // becomes the return value.
      return i_commandId == DtCommandId.OutputIconRemove &&
        CDtOutputIconHelper.RemoveIcon<CDtOutputFaxIconViewModel>(m_iconList, io_iconInfo as CDtOutputIconInfo);
    }

    /// <summary>
    /// アイコンの実行。
    /// </summary>
    /// <param name="i_iconInfo">アイコンインフォ</param>
    /// <param name="i_targetItems">対象アイテム</param>
    /// <param name="i_commandId">コマンドID</param>
    /// <param name="io_userXmlNode">ユーザ情報 XMLドキュメントオブジェクト</param>
    /// <returns>処理結果</returns>
    [SecurityCritical]
    public DtOutputExecuteCommandResult Execute(object i_iconInfo, IList<IDtViewItemInfo> i_targetItems,
      DtCommandId i_commandId, IXPathNavigable io_userXmlNode) {
      var iconInfo = i_iconInfo as CDtOutputIconInfo;

      if (i_targetItems == null) {
        // When the list is null it goes through ValidateArgument, and whatever that returns
        // replaces it.
        i_targetItems = CDtBrowserUtility.ValidateArgument<IList<IDtViewItemInfo>>(i_targetItems, "i_targetItems");
      }

      if (i_commandId == DtCommandId.OutputIconExecute || i_commandId == DtCommandId.OutputIconDrop ||
          i_commandId == DtCommandId.OutputBarFaxSendPageWithHistory || i_commandId == DtCommandId.EditPrintWithoutHistory) {
        CDtOutputFaxIconViewModel iconView = CDtOutputIconHelper.GetIcon<CDtOutputFaxIconViewModel>(m_iconList, iconInfo);
        // An icon that is not in m_iconList, or whose CanExecute check fails, ends with
        // CancelExecute.
        if (iconView != null && iconView.CanExecute(i_targetItems, true)) {
          // Example: OutputIconExecute while the browser is in edit preview gives faxHistory false
          // and reprint true; EditPrintWithoutHistory always gives reprint true.
          bool faxHistory = (i_commandId == DtCommandId.OutputBarFaxSendPageWithHistory);
          bool reprint = (i_commandId == DtCommandId.EditPrintWithoutHistory ||
                          m_logicVM.Agent.Browser.Status.IsEditPreview);

          // 特定FAX送信(アプリケーションから)の場合のみ
          if (iconView.IconInfo.SpecifiedFaxSendType.Equals(DtSpecifiedFaxSendType.Application)) {
            // reprint is passed as i_isPage, which selects the page variants of the warning
            // messages; Cancel in the box returns CancelExecute before anything is sent.
            if (!confirmBeforeApplicationFax(i_targetItems, reprint)) return DtOutputExecuteCommandResult.CancelExecute;
          }
          iconView.Execute(i_targetItems, faxHistory, reprint);
          return DtOutputExecuteCommandResult.Success;
        }
      } else if (i_commandId == DtCommandId.FaxResend) {
        // When executeResendMenu returns false, for example because the printer dialog was
        // cancelled, control falls through to CancelExecute.
        if (executeResendMenu(i_targetItems)) {
          return DtOutputExecuteCommandResult.Success;
        }
      } else if (i_commandId == DtCommandId.OutputIconShowRemoteUI) {
        // リモートUI表示
        CDtOutputFaxIconViewModel iconView = CDtOutputIconHelper.GetIcon<CDtOutputFaxIconViewModel>(m_iconList, iconInfo);
        if (iconView != null) {
          iconView.ShowRemoteUI();
        }
        // Reports Success even when no view model matched the icon info.
        return DtOutputExecuteCommandResult.Success;
      }
      return DtOutputExecuteCommandResult.CancelExecute;
    }

    /// <summary>
    /// アイコンのコマンドが実行可能であるか確認します。
    /// </summary>
    /// <param name="i_iconInfo">アイコンインフォ</param>
    /// <param name="i_targetItems">対象アイテム</param>
    /// <param name="i_commandId">コマンドID</param>
    /// <returns>確認結果</returns>
    [SecurityCritical]
    public bool CanExecute(object i_iconInfo, IList<IDtViewItemInfo> i_targetItems, DtCommandId i_commandId) {
      CDtOutputIconInfo iconInfo = i_iconInfo as CDtOutputIconInfo;

      // Only these two commands consult the icon's view model here; commands not matched below,
      // such as EditPrintWithoutHistory and OutputIconColorEdit, end at the final false.
      if (i_commandId == DtCommandId.OutputIconExecute || i_commandId == DtCommandId.OutputIconDrop) {
        CDtOutputFaxIconViewModel iconView = CDtOutputIconHelper.GetIcon<CDtOutputFaxIconViewModel>(m_iconList, iconInfo);
        if (iconView != null) {
          return iconView.CanExecute(i_targetItems);
        }
      } else if (i_commandId == DtCommandId.FaxResend) {
        // FAXアイテムが1件選択されている場合のみ実行可能。
        if (i_targetItems != null && i_targetItems.Count == 1 && i_targetItems[0] != null &&
            i_targetItems[0].ItemInfo is CDtFaxItem) {
          // Exactly one selected item, whose ItemInfo is a CDtFaxItem, is required; two fax items
          // or one non-fax item give false.
          return true;
        }
      } else if (i_commandId == DtCommandId.OutputIconShowRemoteUI) {
        // リモートUI表示
        CDtOutputFaxIconViewModel iconView = CDtOutputIconHelper.GetIcon<CDtOutputFaxIconViewModel>(m_iconList, iconInfo);
        return iconView != null && iconView.CanShowRemoteUI();
      } else if (i_commandId == DtCommandId.OutputIconAdd) {
        return true;
      } else if (i_commandId == DtCommandId.OutputBarFaxSendPageWithHistory) {
        // 対象がFAXアイテムの場合は無効
        if (i_targetItems != null && i_targetItems.Count > 0 && i_targetItems[0] != null &&
            i_targetItems[0].ItemInfo is CDtFaxItem) {
          // Only the first item is inspected: the items [non-fax, fax] give true, while [fax,
          // non-fax] give false.
          return false;
        }

        return true;
      } else if (i_commandId == DtCommandId.OutputBarFaxColorChange) {
        return true;
      }

      return false;
    }

    /// <summary>
    /// 電源退避指示処理。
    /// </summary>
    public void PreSuspend() {
    }

    /// <summary>
    /// 電源復帰指示処理。
    /// </summary>
    public void PreResume() {
    }

    /// <summary>
    /// シャットダウン処理
    /// </summary>
    public void Shutdown() {
      // 「印刷＞カラー」用のアイコンを開放する
      if (m_menuResendIcon != null) {
        // Releases the resend view model if it is still held; the view models in m_iconList are
        // only removed from the list, not disposed.
        m_menuResendIcon.Dispose();
        m_menuResendIcon = null;
      }

      m_iconList.Clear();
    }

    /// <summary>
    /// IDisposable.Disposeメソッド（継承先用）
    /// </summary>
    /// <param name="disposing">Dispose呼び出しフラグ</param>
    protected virtual void Dispose(bool disposing) {
      // With disposing false nothing is released.
      if (disposing) {
        // 「印刷＞カラー」用のアイコンを開放する
        if (m_menuResendIcon != null) {
          m_menuResendIcon.Dispose();
          m_menuResendIcon = null;
        }
      }
    }

    /// <summary>
    /// IDisposable.Disposeメソッド
    /// </summary>
    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// 印刷 → カラーを実行します。
    /// </summary>
    /// <param name="i_targetItems">対象アイテム</param>
    /// <returns>実行した場合はtrue</returns>
    private bool executeResendMenu(IList<IDtViewItemInfo> i_targetItems) {
      // Needs exactly one target item; any other count returns false, which Execute turns into
      // CancelExecute.
      if (i_targetItems == null || i_targetItems.Count != 1) {
        return false;
      }

      // A failed status check on the fax item is reported as error code "901" with MG_FHL_0022.
      if (!CDtOutputBarCheckCommon.CheckFaxItemStatus(i_targetItems)) {
        var msgCode = CDtOutputBarException.GetErrorCode("901");
        throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_FHL_0022", msgCode), msgCode);
      }

      IList<String> printers = null;

      // The installed printers are filtered by GetFaxDevices using the DriverForFaxLibrary table;
      // a CDtOutputBarException is swallowed, which leaves printers null so the next check reports
      // it.
      try {
        IList<String> allPrinters = CDtPrinterUtility.GetInstalledPrinters();
        IDictionary<String, String> addPrintersDict = CDtOutputBarData.GetInstance().GetTableData(
            DtOutputBarStringStringTableData.DriverForFaxLibrary);

        printers = CDtPrinterUtility.GetFaxDevices(allPrinters, addPrintersDict);
      } catch (CDtOutputBarException) {
      }

      // No fax device, or a failed lookup, is reported as error code "902" with MG_FHL_0023.
      if (printers == null || printers.Count == 0) {
        var msgCode = CDtOutputBarException.GetErrorCode("902");
        throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_FHL_0023", msgCode), msgCode);
      }

      // プリンタ選択ダイアログの表示
      CDtFaxItem faxItem = i_targetItems[0].ItemInfo as CDtFaxItem;
      // Dialog parameters: the fax devices, the selected fax item's PrinterName (an empty string
      // when ItemInfo is not a CDtFaxItem), and the FaxOnly dialog type.
      object[] setDialogPrameter = {
          printers,
          faxItem != null ? faxItem.PrinterName : string.Empty,
          DtPrinterSelectDialogType.FaxOnly
        };
      CDtDialogData faxSetDialog = new CDtDialogData(m_logicVM.Agent.OwnerWindow, null, null, setDialogPrameter);
      CDtPrinterSelectDialog resendSelectDialog
          = CDtDialogHelper.CreateDialogBaseInstance(
          typeof(CDtPrinterSelectDialog),
          faxSetDialog) as CDtPrinterSelectDialog;
      resendSelectDialog.ShowDialog();

      if (resendSelectDialog.DialogResult.Value) {

        // ダイアログから得られた情報からアイコン情報を作成する。
        CDtOutputFaxIconInfo iconInfo = new CDtOutputFaxIconInfo();
        // This icon info carries only the chosen printer name and the IsMenuResend flag; it is
        // never given to the manager or added to m_iconList.
        iconInfo.FaxName = resendSelectDialog.PrinterName;
        iconInfo.IsMenuResend = true;

        // アイコン情報からビューモデルを作成する。
        try {
          // The finally disposes the view model even if Execute throws, and resets the field so
          // Shutdown and Dispose do not dispose it a second time.
          m_menuResendIcon = new CDtOutputFaxIconViewModel(m_logicVM, iconInfo);

          // ビューモデルのメソッドを呼び出し
          m_menuResendIcon.Execute(i_targetItems, false, false);
        } finally {
          // アイコンビューモデルを破棄する。
          if (m_menuResendIcon != null) {
            m_menuResendIcon.Dispose();
            m_menuResendIcon = null;
          }
        }

        return true;
      }

      return false;
    }

    /// <summary>
    /// アプリからFAXを実行する時の注意メッセージを表示して、
    /// ユーザが「キャンセル」を押下した場合は実行キャンセルとする。
    /// </summary>
    /// <param name="i_targetItems">対象アイテム</param>
    /// <param name="i_isPage">ページを印刷しようとしている時はtrue</param>
    /// <returns>実行するかどうか</returns>
    private bool confirmBeforeApplicationFax(IList<IDtViewItemInfo> i_targetItems, bool i_isPage) {
      var result = new CDtMessageBoxResultData();
      bool hasPdf = false;
      var openPdfType = default(DtOpenPdfType);

      try {
        // A FormatException while reading the setting falls back to opening PDFs with the
        // application.
        openPdfType = CDtUserSettings.SystemSettingXmlDocument.OpenPdfType;
      } catch (FormatException) {
        openPdfType = DtOpenPdfType.DtOpenPdfApplication;
      }

      foreach (var item in i_targetItems) {
        // The first PDF item, when PDFs open with the application, triggers the PDF warning and
        // stops the loop; with any other PDF setting, PDFs get the general message.
        if (CDtBrowserCheckUtility.IsPdf(item.FileLeafName) &&
            openPdfType.Equals(DtOpenPdfType.DtOpenPdfApplication)) {
          result = CDtBrowserMessageBoxHelper.ShowMessageBox(
            m_logicVM.Agent.OwnerWindow,
            CDtBrowserMessageBoxHelper.GetMessageData(
              i_isPage ? "MG_OTB_0172" : "MG_OTB_0073"));
          hasPdf = true;
          break;
        }
      }

      // Exactly one message box is shown in every case; for example, a page send with no PDFs
      // shows MG_OTB_0173.
      if (!hasPdf) {
        result = CDtBrowserMessageBoxHelper.ShowMessageBox(
          m_logicVM.Agent.OwnerWindow,
          CDtBrowserMessageBoxHelper.GetMessageData(
            i_isPage ? "MG_OTB_0173" : "MG_OTB_0080"));
      }

      // Any answer other than Cancel lets the fax proceed.
      return (result.MessageResult != DtMessageResult.Cancel);
    }

    /// <summary>
    /// アイコンインフォから、アイコンビューモデルを取得します。
    /// </summary>
    /// <param name="i_iconInfo">アイコン情報</param>
    /// <returns>アイコンビューモデル</returns>
    private CDtOutputFaxIconViewModel getIconViewModel(CDtOutputFaxIconInfo i_iconInfo) {
      // Builds a fresh view model on every call; GetIcon then hands it to the helper for
      // registration.
      CDtOutputFaxIconViewModel vm
          = new CDtOutputFaxIconViewModel(m_logicVM, i_iconInfo);

      return vm;
    }
    #endregion
  }
}
