/*
 * Runs the extract-data-setting dialog from a background worker and returns the user's choice as a
 * result object. The constructor hooks the DoWork handler, which validates a three-part argument
 * and has the dialog shown through the logic view model's agent. The dialog receives a second,
 * cancellable worker whose handler finds and connects the cabinet for the saved path. It also
 * receives two delegates that list the text properties the user may pick. The dialog's closing
 * state becomes Success with the edited settings, or Cancel.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
namespace Selnevel.elroVo.Browser.Command.Cabinet
{
	#region クラス
	/// <summary>
	/// 抽出データ設定関連のバックグラウンド処理クラス
	/// </summary>
	public class CDtExtractDataSettingBusinessWorker : CDtOuterCabinetBusinessWorkerBase
	{
		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtExtractDataSettingBusinessWorker()
		{
			// The try/finally pairs the start and end log entries even if hooking the handler
			// throws.
			try
			{
				CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

				// Attaching the handler here means every RunWorkerAsync call on this worker opens
				// the dialog.
				DoWork += new DoWorkEventHandler(doWorkExtractDataSettingHandler);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
			}
		}
		#endregion

		#region イベントハンドラ
		#region BackgroundWorker.DoWork
		/// <summary>
		/// バックグラウンド処理
		/// </summary>
		private void doWorkExtractDataSettingHandler(object sender, DoWorkEventArgs e)
		{
			// Starts as Failure, so an argument that fails any of the shape checks below still
			// returns Failure through the finally block.
			CDtResultData worker_result_data = new CDtResultData(DtResultType.Failure);

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

				// The expected argument is object[3]: the root item list, the saved extract
				// settings (null is allowed, for example when creating new settings), and the
				// owner window.
				if (e.Argument is object[])
				{
					object[] argument = e.Argument as object[];
					if (argument.Length == 3)
					{
						if (argument[0] is IList<IDtViewItemInfo>)
						{
							if (argument[1] is CDtExtractSettingsData || argument[1] == null)
							{
								if (argument[2] is Window)
								{
									IList<IDtViewItemInfo> root_items = argument[0] as List<IDtViewItemInfo>;
									CDtExtractSettingsData extract_settings_data = argument[1] as CDtExtractSettingsData;
									Window owner = argument[2] as Window;

									showExtractDataSettingDialogDelegate del = new showExtractDataSettingDialogDelegate(showExtractDataSettingDialog);
									// The view model is stored in the inherited LogicViewModel
									// property. The cabinet connect calls in the setup handlers
									// below pass it on, so it has to be set before the dialog
									// opens.
									LogicViewModel = CDtBrowserFileUtility.GetDummyLogicViewModel(owner);
									// The dialog is not shown directly from this worker thread.
									// The agent invokes the delegate with the same three
									// arguments, and the delegate's return value becomes this
									// worker's result.
									worker_result_data = LogicViewModel.Agent.Invoke(del, new object[] { root_items, extract_settings_data, owner }) as CDtResultData;

								}
							}

						}
					}
				}
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				worker_result_data.Result = DtResultType.Failure;
				// Any exception turns the result into Failure and attaches the MG_FLV_0019
				// message, filled with browser error code 001.
				worker_result_data.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("001") });
			}
			finally
			{
				// Set in finally, so callers always receive a CDtResultData on the result,
				// including after an exception.
				e.Result = worker_result_data;
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", worker_result_data.Result);
			}

		}

		/// <summary>
		/// The signature matches showExtractDataSettingDialog, so the agent can call it with the
		/// object[] built above.
		/// </summary>
		private delegate CDtResultData showExtractDataSettingDialogDelegate(IList<IDtViewItemInfo> i_rootItems, CDtExtractSettingsData i_extractSettingsData, Window i_owner);
		/// <summary>
		/// 抽出データ設定ダイアログを表示します。
		/// </summary>
		/// <param name="i_rootItems">ルート階層情報一覧</param>
		/// <param name="i_extractSettingsData">抽出設定データ</param>
		/// <param name="i_owner">ダイアログオーナーウィンドウ</param>
		/// <returns>結果データ</returns>
		private CDtResultData showExtractDataSettingDialog(IList<IDtViewItemInfo> i_rootItems, CDtExtractSettingsData i_extractSettingsData, Window i_owner)
		{

			// The worker is created here and disposed only when the modal dialog has closed. This
			// keeps it alive for as long as the dialog may run or cancel it.
			using (BackgroundWorker setup_worker = new BackgroundWorker()
			{
				WorkerSupportsCancellation = true,
			})
			{
				setup_worker.DoWork += new DoWorkEventHandler(setCabinetDoWorkHandler);
				// Element order matters to the dialog: root items, saved settings, the setup
				// worker, then the basic-property and extended-property list delegates.
				object setupParameter = new object[] { i_rootItems, i_extractSettingsData, setup_worker,
							new TextPropertyListGetDelegate(getBasicTextPropertyList),
							new TextPropertyListGetDelegate(getExtendTextPropertyList) };
				CDtDialogData dialog_data = new CDtDialogData(i_owner, null, null, setupParameter);
				CDtExtractDataSettingDialog dialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtExtractDataSettingDialog), dialog_data) as CDtExtractDataSettingDialog;
				// Blocks until the user closes the dialog, so all the dialog's selections can be
				// read below.
				dialog.ShowDialog();

				CDtResultData result_data = new CDtResultData(DtResultType.Failure);
				// DialogResult is a nullable bool. Both null (closed without a result) and false
				// are treated as Cancel.
				if (dialog.DialogResult != null && dialog.DialogResult == true)
				{
					result_data.Result = DtResultType.Success;
					CDtExtractSettingsData extract_settings_data = new CDtExtractSettingsData(dialog.SelectedRootPath,
																								dialog.SelectedCabinetPath,
																								dialog.SelectedCabinet.DisplayFileLeafName,
																								dialog.SelectedProperty.DisplayName,
																								dialog.SelectedPropertyId,
																								dialog.RegexDescription,
																								dialog.RegexPattern,
																								dialog.RegexClassifyCase);

					CDtExtractSettingDisplayData edit_display_data = new CDtExtractSettingDisplayData(dialog.SelectedCabinet, extract_settings_data);
					// DetailData has the shape [display data, IsCreate]. Callers read the edited
					// cabinet and settings from index 0 and the create-or-edit flag from index 1.
					result_data.DetailData = new object[] { edit_display_data, dialog.IsCreate };

					CDtDefines.Logger.LogComment((uint)CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "SelectProperty:{0} {1} {2} {3} at {4}", dialog.SelectedRootPath, dialog.SelectedCabinetPath, dialog.SelectedPropertyId,
						dialog.RegexPattern, GetType().Name + "." + CIwLogger.GetMethodName());
					return result_data;
				}
				else
				{
					// Cancel carries no DetailData.
					result_data.Result = DtResultType.Cancel;
					return result_data;
				}
			}
		}

			/// <summary>
		/// 登録済みプロパティから入力可能な文字列リストを
		/// 取得する処理イベント
		/// </summary>
		/// <param name="i_viewItemInfo">対象のビューアイテム情報</param>
		private IList<CDtItemProperty> getBasicTextPropertyList(IDtViewItemInfo i_viewItemInfo)
		{
			//キャビネットアイテム情報を取得
			CDtCabinet cabinet = i_viewItemInfo as CDtCabinet;
			// A non-cabinet item gets null rather than an empty list, so the dialog can tell the
			// two cases apart.
			if (cabinet != null)
			{
				//表示用の登録済みプロパティ情報一覧
				IList<CDtItemProperty> basicProperties = CabinetPlugInDataManager != null && CabinetPlugInDataManager.PropertyItemsSelector != null
                                                        ? CabinetPlugInDataManager.PropertyItemsSelector.SortFilePropertyList(cabinet.BasicProperties) :
														cabinet.BasicProperties;
				//返却用のテキスト入力プロパティリスト
				IList<CDtItemProperty> returnProperties = new List<CDtItemProperty>();
				// The loop keeps the sorted order, or the cabinet's own order when no property
				// selector exists. A property is kept only when it is non-null, String-formatted,
				// of text type None, visible, user-editable, and not the file leaf name property.
				foreach (CDtItemProperty property in basicProperties)
				{
					if (property != null)
					{
						//テキスト形式である場合
						if (typeof(String).Equals(property.Format))
						{
							//プロパティの種類を判別
							if (DtTextType.None.Equals(property.TextType))
							{
								//可視なものかつ、ユーザー編集可能かつファイル名以外
								if (property.IsVisible && property.IsUserEditable && (!property.Item.Equals("Selnevel.elroVo.FileLeafName")))
								{
									returnProperties.Add(property);
								}
							}
						}
					}
				}

				return returnProperties;

			}

			// Null means the item is not a cabinet.
			return null;
		}

		/// <summary>
		/// 登録済みプロパティから入力可能な文字列リストを
		/// 取得する処理イベント
		/// </summary>
		/// <param name="i_viewItemInfo">対象のビューアイテム情報</param>
		private IList<CDtItemProperty> getExtendTextPropertyList(IDtViewItemInfo i_viewItemInfo)
		{
			//キャビネットアイテム情報を取得
			CDtCabinet cabinet = i_viewItemInfo as CDtCabinet;
			if (cabinet != null)
			{
				//返却用のテキスト入力プロパティリスト
				IList<CDtItemProperty> returnProperties = new List<CDtItemProperty>();

				// Uses the same filter as the basic list, but over DisableAnnotationProperties. It
				// applies no sorting and does not exclude the file leaf name.
				foreach (CDtItemProperty property in cabinet.DisableAnnotationProperties)
				{
					if (property != null)
					{
						//テキスト形式である場合
						if (typeof(String).Equals(property.Format))
						{
							//プロパティの種類を判別
							if (DtTextType.None.Equals(property.TextType))
							{
								//可視なものかつユーザー編集可能
								if (property.IsVisible && property.IsUserEditable)
								{
									returnProperties.Add(property);
								}
							}
						}
					}
				}

				return returnProperties;

			}

			return null;
		}

		
		/// <summary>
		/// ダイアログの設定時処理
		/// </summary>
		private void setCabinetDoWorkHandler(object sender, DoWorkEventArgs e)
		{
			// The handler expects e.Argument to be the dialog itself and sender to be the setup
			// worker.
			CDtResultData worker_result_data = new CDtResultData();

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(
					GetType().Name + "." + CIwLogger.GetMethodName());

				BackgroundWorker setup_worker = sender as BackgroundWorker;

				CDtExtractDataSettingDialog dialog = e.Argument as CDtExtractDataSettingDialog;

				// Any result other than Success, such as Cancel or a failed root connect, ends the
				// handler here. The finally block then reports that result.
				CDtCabinet found_cabinet = searchDefaultCabinet(setup_worker, dialog, ref worker_result_data);
				if (worker_result_data.Result != DtResultType.Success)
				{
					return;
				}

				//見つかったのかどうか
				//見つかっていなければ、Nullが返却される
				if (found_cabinet != null)
				{
					// A found cabinet that is not connected is connected here. DetailData holds
					// the cabinet even when the connect result is not Success.
					if (!found_cabinet.IsConnected)
					{
						//対象が見つかっているかつ未接続であれば、接続する
						worker_result_data = found_cabinet.Connect(new CDtBrowserDialogOwnerWindowInfo(dialog), LogicViewModel);
						worker_result_data.DetailData = found_cabinet;
					}
					else
					{
						//それ以外であれば見つかった状態で返却
						worker_result_data.Result = DtResultType.Success;
						worker_result_data.DetailData = found_cabinet;
					}
				}
				else
				{
					// Finding no cabinet still counts as Success with no DetailData, so the dialog
					// can open without a preselected cabinet.
					worker_result_data.Result = DtResultType.Success;
				}

				// A cancel requested during the connect step overrides the result, but DetailData
				// may already hold the cabinet.
				if (setup_worker != null && setup_worker.CancellationPending)
				{
					worker_result_data.Result = DtResultType.Cancel;
					return;
				}
			}
			finally
			{
				// There is no catch block, so an exception leaves this handler. The finally block
				// still records the current result first.
				e.Result = worker_result_data;
				CDtDefines.Logger.LogLocalFunctionEnd(
					GetType().Name + "." + CIwLogger.GetMethodName(),
					"Result = {0}", worker_result_data.Result);
			}
		}

		/// <summary>
		/// 既定のキャビネットを探索する
		/// </summary>
		private CDtCabinet searchDefaultCabinet(BackgroundWorker i_worker, CDtExtractDataSettingDialog i_dialog, ref CDtResultData o_result)
		{
			//ルート要素が指定されていれば、キャビネットパスからルート階層情報を探査
			bool is_specifiedRoot = i_dialog.SelectedRootPath != null && !i_dialog.SelectedRootPath.Equals(i_dialog.SelectedCabinetPath);

			
			
			// Two passes over the root items. The first pass tries an exact root match, or a root
			// that is itself the cabinet. The second pass tries a root that is itself the cabinet
			// when a root is specified, otherwise a root whose address prefixes the cabinet path.
			// The first cabinet found wins.
			foreach (IDtRootItemInfo root in i_dialog.RootItems)
			{
				if (i_worker != null && i_worker.CancellationPending)
				{
					o_result.Result = DtResultType.Cancel;
					return null;
				}

				//部分一致する場合
				if (is_specifiedRoot)
				{

					// Root paths are compared case-insensitively. For example, a root at
					// "\\SRV\Share" matches a saved root of "\\srv\share".
					if (!((IDtLocationData)root).EqualsLocation(i_dialog.SelectedRootPath, StringComparison.OrdinalIgnoreCase))
					{
						continue;
					}

					// Connecting can prompt the user, for example for a password, and the dialog
					// is passed as the owner window. A failed connect stops the whole search, and
					// that connect result is returned.
					if (!((IDtRootItemConnectInfo)root).IsConnected)
					{
						//未接続である場合は接続処理を行う（パスワードなどのハンドリングはこの処理の延長上で処理
						o_result = root.Connect(new CDtBrowserDialogOwnerWindowInfo(i_dialog), LogicViewModel);
						if (o_result.Result != DtResultType.Success)
						{
							return null;
						}
					}

					// The lookup gets its own result object, so a failed lookup does not touch
					// o_result. The loop then moves on to the next root.
					CDtCabinet cabinet = CDtCabinetGetListCommon.GetCabinetFromPath(i_dialog.SelectedCabinetPath,
																					root,
																					new CDtBrowserDialogOwnerWindowInfo(i_dialog), 
																					LogicViewModel,
																					new CDtResultData());
					if (cabinet != null)
					{
						return cabinet;

					}

				}
				else
				{
					// When no separate root is specified, this pass accepts only a root item that
					// is itself the cabinet at the saved path.
					CDtCabinet find_cabinet = root as CDtCabinet;
					//キャビネットのみ抽出リストに表示されているはずなので、自分自身であれば返却し、OKにして返却する
					if (find_cabinet != null && find_cabinet.EqualsLocation(i_dialog.SelectedCabinetPath, StringComparison.OrdinalIgnoreCase))
					{
						o_result.Result = DtResultType.Success;
						return find_cabinet;
					}
				}
			}

			// Entered only when the first pass found nothing. A cancel request is checked again
			// before each root.
			foreach (IDtRootItemInfo root in i_dialog.RootItems)
			{
				if (i_worker != null && i_worker.CancellationPending)
				{
					o_result.Result = DtResultType.Cancel;
					return null;
				}

				if (is_specifiedRoot)
				{


					// When a root is specified but no root matched it, a root item that is itself
					// the cabinet is still accepted.
					CDtCabinet find_cabinet = root as CDtCabinet;
					//キャビネットのみ抽出リストに表示されているはずなので、自分自身であれば返却し、OKにして返却する
					if (find_cabinet != null && find_cabinet.EqualsLocation(i_dialog.SelectedCabinetPath, StringComparison.OrdinalIgnoreCase))
					{
						o_result.Result = DtResultType.Success;
						return find_cabinet;
					}

				}
				else
				{

					//ルート階層情報のアドレスで始まる場合
					if (i_dialog.SelectedCabinetPath.StartsWith(root.Address, StringComparison.OrdinalIgnoreCase))
					{
						// A cabinet path such as "\\srv\a\b" reaches here for a root whose address
						// is "\\srv\a". That root is connected if needed, and then the cabinet is
						// resolved inside it.
						if (!((IDtRootItemConnectInfo)root).IsConnected)
						{
							//未接続である場合は接続処理を行う（パスワードなどのハンドリングはこの処理の延長上で処理
							o_result = root.Connect(new CDtBrowserDialogOwnerWindowInfo(i_dialog), LogicViewModel);
							if (o_result.Result != DtResultType.Success)
							{
								return null;
							}

						}
						//一致している場合にキャビネットを探す
						CDtCabinet cabinet = CDtCabinetGetListCommon.GetCabinetFromPath(i_dialog.SelectedCabinetPath,
																						root,
																						new CDtBrowserDialogOwnerWindowInfo(i_dialog), 
																						LogicViewModel,
																						new CDtResultData());
						if (cabinet != null)
						{
							return cabinet;

						}
					}
				}
			}

			//何も見つからなければ成功とする
			o_result.Result = DtResultType.Success;
			// Null together with Success tells the caller that no default cabinet exists, as
			// distinct from a cancel or a connect failure.
			return null;

		}
		#endregion
		#endregion
	}
	#endregion
}
