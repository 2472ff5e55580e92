/*
 * Handles the page-settings commands of the binder status view model passed to the constructor:
 * switching the header/footer/watermark custom setting, registering a custom setting through a
 * dialog, and opening the header/footer and stamp detail dialogs. Each method reaches the document
 * through that view model's facade access agent. Print-setting changes go through
 * CDtPrintSettingsChange.CDtExecutor.Execute together with the view model's SaveManager, and are
 * followed by TriggerNotifyChangeCommand to refresh the display. Every method logs its start and
 * logs its end in a finally block, so the end entry is written even when an exception escapes.
 */
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.Editor.Binder.Editor.Resources;
using System;
using System.Collections.Generic;


using Selnevel.elroVo.Editor.Binder.Editor.AgentClient.PrintSettingsChange;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Dialog;
using Selnevel.elroVo.Editor.Binder.Editor.View.Dialog;
using Selnevel.elroVo.Editor.Binder.Editor.Dialog.HeaderFooter;
using Selnevel.elroVo.Editor.Binder.Editor.Dialog.Stamp;
using Selnevel.elroVo.Editor.Integrate.Editor.Exceptions;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;

namespace Selnevel.elroVo.Editor.Binder.Editor.Processor {

	class CDtPageSettingsProcessor {

		// ViewModel
		private CDtBinderStatusViewModel m_binderStatusViewModel;

		/// <summary>
		///  コンストラクタ
		/// </summary>
		internal CDtPageSettingsProcessor(CDtBinderStatusViewModel i_binderStatusViewModel) {
			m_binderStatusViewModel = i_binderStatusViewModel;
		}

		/// <summary>
		/// ヘッダー/フッター/透かしのユーザ設定情報の選択項目変更
		/// </summary>
		internal void SelectedChangedHeaderFooterCustomSettingsExecute(Guid i_selectItemGuid) {
			try {
				CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Argument1 = {0}" , i_selectItemGuid);

				// The GUID of the empty custom setting; selecting it is handled specially below.
				Guid sBlankGuid = m_binderStatusViewModel.GetFacadeAccessAgent().GetHeaderFooterCustomSettingsBlankId();

				// 変更情報の作成
				IDictionary<DtAttribute, object> dictChangeSettings = new Dictionary<DtAttribute, object>();

				// 詳細＝編集するGUID＝空のユーザ設定は更新しない
				if (i_selectItemGuid == sBlankGuid) {
					// Choosing the blank entry resets these four values to the initialization
					// print settings instead of keeping the current ones; the bool casts throw if
					// the stored value is null or not a bool, while the as casts give null for any
					// other type.
					bool boolIsEnableHeaderFooter = (bool)m_binderStatusViewModel.GetFacadeAccessAgent().GetInitializationPrintSettingsValue(DtAttribute.IsPrintHeaderFooter);
					bool boolIsEnableWatermark = (bool)m_binderStatusViewModel.GetFacadeAccessAgent().GetInitializationPrintSettingsValue(DtAttribute.WatermarkIsEnable);
					CDtHeaderFooter headerFooter = m_binderStatusViewModel.GetFacadeAccessAgent().GetInitializationPrintSettingsValue(DtAttribute.HeaderFooter) as CDtHeaderFooter;
					CDtHeaderFooter watermark = m_binderStatusViewModel.GetFacadeAccessAgent().GetInitializationPrintSettingsValue(DtAttribute.Watermark) as CDtHeaderFooter;

					dictChangeSettings.Add(DtAttribute.IsPrintHeaderFooter, boolIsEnableHeaderFooter);
					dictChangeSettings.Add(DtAttribute.WatermarkIsEnable, boolIsEnableWatermark);
					dictChangeSettings.Add(DtAttribute.HeaderFooter, headerFooter);
					dictChangeSettings.Add(DtAttribute.Watermark, watermark);
				}
				// The selected GUID is always recorded, so a blank selection sends five entries
				// and any other selection sends only this one; the whole dictionary is then
				// applied as one MultipleSet change.
				dictChangeSettings.Add(DtAttribute.HeaderFooterCustomSettings, i_selectItemGuid);

				// 変更を反映
				CDtPrintSettingsChange.CDtExecutor.Execute(
					new CDtDocumentPrintSettingsChange(m_binderStatusViewModel.GetFacadeAccessAgent(), CDtDocumentPrintSettingsChange.DtOperationType.MultipleSet, dictChangeSettings), 
					m_binderStatusViewModel.SaveManager);

				// 表示更新
				m_binderStatusViewModel.TriggerNotifyChangeCommand();
			}
			finally {
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
			}
		}

		/// <summary>
		/// ユーザ設定情報の登録
		/// </summary>
		internal void RegisterHeaderFooterCustomSettingsExecute() {
			try {
				CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

				// The dialog opens only when the agent grants the edit; otherwise the
				// exclusive-error message is shown and nothing else happens.
				bool boolInRegister = m_binderStatusViewModel.GetFacadeAccessAgent().BeginHeaderFooterCustomSettingEdit();
				if (boolInRegister) {
					try {
						// ダイアログを開く
						CDtHeaderFooterCustomSettingsRegisterDialogViewModel vmModel = new CDtHeaderFooterCustomSettingsRegisterDialogViewModel(m_binderStatusViewModel);
						CDtHeaderFooterCustomSettingsRegisterDialogView dialog = new CDtHeaderFooterCustomSettingsRegisterDialogView();

						// The view model is initialized before it becomes the DataContext and
						// before the dialog is shown.
						vmModel.Initialize();

						// The current thread's window owns the modal dialog.
						dialog.Owner = CDtUIUtility.GetCurrentThreadWindow();
						dialog.DataContext = vmModel;
						bool? dialogResult = dialog.ShowDialog();
						// The dialog result (true, false or null) is only logged; this method does
						// not act on it.
						CDtDefines.Logger.LogCommand(false, dialog.GetType().FullName, "Result[{0}]", dialogResult);
					}
					finally {
						// Ends the edit begun above on every path, including when construction,
						// Initialize or ShowDialog throws.
						m_binderStatusViewModel.GetFacadeAccessAgent().EndHeaderFooterCustomSettingEdit();
					}
				}
				else {
					// 排他エラー
					CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0250");
				}
			}
			finally {
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
			}
		}

		/// <summary>
		/// ヘッダー/フッター/透かし詳細設定ダイアログを開く
		/// </summary>
		internal void SettingDetailHeaderFooterExecute(int i_commandParameter) {
			try {
				CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName() , "Argument1 = {0}" , i_commandParameter);

				// The command parameter is passed on unchanged; how it is used is up to the
				// dialog, and the result is only logged.
				CDtHeaderFooterDetailDialog dialog = new CDtHeaderFooterDetailDialog(i_commandParameter, m_binderStatusViewModel, m_binderStatusViewModel.Utility);
				dialog.Owner = CDtUIUtility.GetCurrentThreadWindow();
				bool? dialogResult = dialog.ShowDialog();
				CDtDefines.Logger.LogCommand(false, dialog.GetType().FullName, "Result[{0}]", dialogResult);
			}
			finally {
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
			}
		}

		/// <summary>
		/// 電子スタンプ詳細設定ダイアログを開く
		/// </summary>
		internal void SettingDetailStampExecute() {
			try {
				CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

				CDtSelectStampDialog dialog = new CDtSelectStampDialog(m_binderStatusViewModel);
				dialog.Owner = CDtUIUtility.GetCurrentThreadWindow();
				bool? dialogResult = dialog.ShowDialog();
				CDtDefines.Logger.LogCommand(false, dialog.GetType().FullName, "Result[{0}]", dialogResult);

				// Only an explicit true result applies the stamps; false or null leaves the
				// settings unchanged.
				if (dialogResult.HasValue && dialogResult.Value) {
					// 承認印情報は更新だけではなく追加・削除があり、変更単位の考慮が難しいので丸ごと登録
					m_binderStatusViewModel.CommonStatusViewModel.CanUpdateView = false;	// 印刷シミュレーター更新を一時的に止める。

					// The stamp list selected in the dialog is applied as an ApplyStamp change
					// while CanUpdateView is false, so the print simulator does not redraw during
					// the change.
					CDtPrintSettingsChange.CDtExecutor.Execute(
						new CDtDocumentPrintSettingsChange(
							m_binderStatusViewModel.GetFacadeAccessAgent(),
							CDtDocumentPrintSettingsChange.DtOperationType.ApplyStamp,
							dialog.SettingsData.SelectStampList.Items),
						m_binderStatusViewModel.SaveManager);

					// 表示更新
					m_binderStatusViewModel.TriggerNotifyChangeCommand();
				}
			}
			catch (System.OutOfMemoryException exception) {
				// Out-of-memory, restore-impossible and status-inconsistent exceptions are logged
				// and rethrown to the caller.
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			catch (CDtRestoreImpossibleException exception) {
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			catch (CDtStatusInconsistentException exception) {
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			catch (System.Exception e) {
				// Any other exception is logged and reported to the user with message MG_BND_0076
				// and a formatted error code, and is not rethrown.
				CDtDefines.Logger.LogErrorException(e);
				CDtMessageBox.ShowMessageBox(
					CDtUIUtility.GetCurrentThreadWindow(),
					"MG_BND_0076",
					CDtMessageBox.FormatErrorCode("BND", 73));
			}
			finally {
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
				// Runs on every exit path, so the simulator is re-enabled after a rethrown
				// exception and is also set to true when the dialog was cancelled and the flag was
				// never cleared.
				m_binderStatusViewModel.CommonStatusViewModel.CanUpdateView = true;	// 印刷シミュレーター更新再開
			}
		}
	}
}
