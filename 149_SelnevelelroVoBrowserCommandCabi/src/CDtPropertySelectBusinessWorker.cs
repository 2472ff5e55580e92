/*
 * Runs a property-selection dialog from a background worker and reports the user's choice as a
 * CDtResultData. The DoWork handler checks a five-element argument array and replaces
 * LogicViewModel with a dummy built from the owner window. It then runs showPropertySelectDialog
 * through LogicViewModel.Agent.Invoke. That method hands the dialog positional init parameters: a
 * cancellable inner BackgroundWorker bound to setCabinetDoWorkHandler, and two delegates that
 * return basic and extended property lists. The inner handler expects the dialog as its argument.
 * It uses searchDefaultCabinet to find the cabinet matching the dialog's current selection,
 * connecting roots on the way, then connects that cabinet and returns it in DetailData.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
	/// <summary>
	/// プロパティ選択ダイアログBusinessWorker
	/// </summary>
	public class CDtPropertySelectBusinessWorker : CDtOuterCabinetBusinessWorkerBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtPropertySelectBusinessWorker()
			: base()
		{
			// The try/finally keeps the end log paired with the start log even if subscribing
			// throws.
			try
			{
				CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// Subscribing here makes every run of this worker go through
				// doWorkPropertySelectHandler.
				this.DoWork += this.doWorkPropertySelectHandler;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// DoWorkイベントハンドラ
		/// </summary>
		/// <param name="sender">送信元オブジェクト</param>
		/// <param name="e">DoWorkイベント引数</param>
		private void doWorkPropertySelectHandler(object sender, DoWorkEventArgs e)
		{
			// The result is created before the try so that the finally block can always store a
			// CDtResultData in e.Result, whichever path fails.
			CDtResultData result = new CDtResultData();
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				if (e.Argument != null && e.Argument is object[])
				{
					object[] param = e.Argument as object[];
					// The count and every type must match exactly. A four-element array, or a null
					// in slot 4 (null is never a Window), gives Error without throwing.
					if (param.Length == 5
						&& param[0] is Collection<object>
						&& param[1] is string
						&& param[2] is string
						&& param[3] is string
						&& param[4] is Window)
					{
						Collection<object> sourceRootItems = param[0] as Collection<object>;
						IList<IDtViewItemInfo> rootItems = new Collection<IDtViewItemInfo>();
						// The typed loop variable casts each element. An element that is not
						// IDtViewItemInfo throws InvalidCastException, which the catch below turns
						// into an Error result with a message.
						foreach (IDtViewItemInfo rootItem in sourceRootItems)
						{
							rootItems.Add(rootItem);
						}
						string rootPath = param[1] as string;
						string cabinetPath = param[2] as string;
						string propertyId = param[3] as string;
						Window owner = param[4] as Window;
						showPropertySelectDialogDelegate act = new showPropertySelectDialogDelegate(showPropertySelectDialog);
						// This must come before the dialog opens, because setCabinetDoWorkHandler
						// and searchDefaultCabinet pass this.LogicViewModel to every Connect and
						// path lookup.
						this.LogicViewModel = CDtBrowserFileUtility.GetDummyLogicViewModel(owner);
						result = this.LogicViewModel.Agent.Invoke(act, rootItems, rootPath, cabinetPath, propertyId, owner) as CDtResultData;
					}
					else
					{
						result.Result = DtResultType.Error;
					}
				}
				else
				{
					result.Result = DtResultType.Error;
				}
			}
			catch (Exception exception)
			{
				CDtDefines.Logger.LogErrorException(exception);
				result.Result = DtResultType.Error;
				// The exception is logged and wrapped into browser message data so the completed
				// handler can show it.
				result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
			}
			finally
			{
				e.Result = result;
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", result.Result);
			}
		}

		/// <summary>
		/// プロパティを選択するダイアログを表示する
		/// </summary>
		/// <param name="i_rootItems">RootItemリスト</param>
		/// <param name="i_rootPath">RootPath</param>
		/// <param name="i_cabinetPath">Cabinetのパス</param>
		/// <param name="i_propertyId">プロパティID</param>
		/// <param name="i_owner">ダイアログのオーナ</param>
		/// <returns>ダイアログ結果</returns>
		private CDtResultData showPropertySelectDialog(IList<IDtViewItemInfo> i_rootItems, string i_rootPath, string i_cabinetPath, string i_propertyId, Window i_owner)
		{
			// ShowDialog blocks until the dialog closes, so the worker stays alive for the
			// dialog's whole lifetime and is disposed only afterwards.
			using (BackgroundWorker worker = new BackgroundWorker())
			{
				// Slots are read by position: 0 root items, 1 root path, 2 cabinet path, 3
				// property id, 4 worker, 5 basic-list getter, 6 extended-list getter.
				object[] initParams = new object[7];
				initParams[0] = i_rootItems;
				initParams[1] = i_rootPath;
				initParams[2] = i_cabinetPath;
				initParams[3] = i_propertyId;

				// Allowing cancellation lets CancelAsync set CancellationPending, which
				// setCabinetDoWorkHandler and searchDefaultCabinet poll.
				worker.WorkerSupportsCancellation = true;
				worker.DoWork += this.setCabinetDoWorkHandler;
				initParams[4] = worker;

				initParams[5] = new PropertyListGetDelegate(getBasicPropertyList);
				initParams[6] = new PropertyListGetDelegate(getExtendPropertyList);

				CDtDialogData dialogData = new CDtDialogData(i_owner, null, null, initParams);
				CDtCabinetPropertySelectDialog dialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCabinetPropertySelectDialog), dialogData) as CDtCabinetPropertySelectDialog;
				dialog.ShowDialog();

				CDtResultData result = new CDtResultData();
				// DialogResult is nullable, so both null (closed without a result) and false map
				// to Cancel.
				if (dialog.DialogResult.HasValue && dialog.DialogResult.Value)
				{
					result.Result = DtResultType.Success;

					// An accepted dialog with no property chosen still returns Success, but with
					// no DetailData.
					if (dialog.IsPropertySelected)
					{
						// Callers read these by index: selected root path, cabinet path, property
						// id.
						Collection<string> detailData = new Collection<string>();
						detailData.Add(dialog.SelectedRootPath);
						detailData.Add(dialog.SelectedCabinetPath);
						detailData.Add(dialog.SelectedPropertyId);
						result.DetailData = detailData;

						CDtDefines.Logger.LogComment(15u, "SelectProperty:{0} {1} {2} at {3}", new object[] { dialog.SelectedRootPath, dialog.SelectedCabinetPath, dialog.SelectedPropertyId, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name });
					}
				}
				else
				{
					result.Result = DtResultType.Cancel;
				}

				return result;
			}
		}

		/// <summary>
		/// 基本プロパティIDリストを取得
		/// </summary>
		/// <param name="i_cabinet">キャビネット情報</param>
		/// <returns>基本プロパティIDリスト</returns>
		private IList<CDtItemProperty> getBasicPropertyList(IDtViewItemInfo i_cabinet)
		{
			// Any item that is not a CDtCabinet gives null from this getter and from
			// getExtendPropertyList.
			CDtCabinet cab = i_cabinet as CDtCabinet;
			if (cab != null)
			{
				// With no plug-in data manager or no selector, BasicProperties is returned
				// unsorted. Otherwise the selector's sorted list is returned.
				if (this.CabinetPlugInDataManager == null || this.CabinetPlugInDataManager.PropertyItemsSelector == null)
				{
					return cab.BasicProperties;
				}
				else
				{
					return this.CabinetPlugInDataManager.PropertyItemsSelector.SortFilePropertyList(cab.BasicProperties);
				}
			}
			return null;
		}

		/// <summary>
		/// 追加プロパティIDリストを取得
		/// </summary>
		/// <param name="i_cabinet">キャビネット情報</param>
		/// <returns>追加プロパティIDリスト</returns>
		private IList<CDtItemProperty> getExtendPropertyList(IDtViewItemInfo i_cabinet)
		{
			CDtCabinet cab = i_cabinet as CDtCabinet;
			if (cab != null)
			{
				// The extended list is DisableAnnotationProperties, returned without passing
				// through the plug-in selector.
				return cab.DisableAnnotationProperties;
			}
			return null;
		}

		/// <summary>
		/// setCabinet処理をバックグラウンドスレッドで実施する。
		/// </summary>
		/// <param name="sender">バックグラウンドスレッド</param>
		/// <param name="e">DoWorkイベント引数</param>
		private void setCabinetDoWorkHandler(object sender, DoWorkEventArgs e)
		{
			// There is no catch, so an exception from the search or from Connect leaves after the
			// finally block has stored result.
			CDtResultData result = new CDtResultData();
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				BackgroundWorker worker = sender as BackgroundWorker;
				// The dialog must be passed as the worker argument, because searchDefaultCabinet
				// dereferences it.
				CDtCabinetPropertySelectDialog dialog = e.Argument as CDtCabinetPropertySelectDialog;

				// result is passed by ref and may be replaced by a root's Connect result. Any
				// outcome other than Success, such as Cancel or a failed connection, ends the
				// handler right away.
				CDtCabinet cabinet = searchDefaultCabinet(worker, dialog, ref result);

				//結果が正常終了以外の場合は処理完了
				if (result.Result != DtResultType.Success)
				{
					return;
				}

				if (cabinet != null)
				{
					if (!cabinet.IsConnected)
					{
						// Connect's result replaces result wholesale. DetailData is set to the
						// cabinet even when the connection did not succeed.
						result = cabinet.Connect(new CDtBrowserDialogOwnerWindowInfo(dialog), this.LogicViewModel);
						result.DetailData = cabinet;
					}
					else
					{
						result.Result = DtResultType.Success;
						result.DetailData = cabinet;
					}
				}
				else
				{
					// Finding no cabinet is not an error. The dialog receives Success with no
					// DetailData.
					result.Result = DtResultType.Success;
				}

				// This check runs last, so a pending cancellation overrides any outcome from the
				// Connect above.
				if (worker != null && worker.CancellationPending)
				{
					result.Result = DtResultType.Cancel;
				}
			}
			finally
			{
				e.Result = result;
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", result.Result);
			}
		}

		/// <summary>
		/// デフォルトのキャビネットを検索する
		/// </summary>
		/// <param name="i_worker">BackgroundWorkerオブジェクト</param>
		/// <param name="i_dialog">CDtCabinetPropertySelectDialogオブジェクト</param>
		/// <param name="o_result">処理結果オブジェクト(IN/OUT)</param>
		private CDtCabinet searchDefaultCabinet(BackgroundWorker i_worker, CDtCabinetPropertySelectDialog i_dialog, ref CDtResultData o_result)
		{
			// The comparison is case-sensitive. For example, root "C:\Lib" with cabinet
			// "C:\Lib\Cab1" gives true. If both paths are equal, the root itself is the selection
			// and this is false.
			bool isSelectedSpecificCabinet = i_dialog.SelectedRootPath != null
											 && !i_dialog.SelectedRootPath.Equals(i_dialog.SelectedCabinetPath);

			// First pass. With a specific cabinet, only the root whose location equals
			// SelectedRootPath (ignoring case) is used: it is connected if needed and the cabinet
			// path is resolved under it. Otherwise, roots that are themselves cabinets match on
			// the cabinet path.
			foreach (IDtRootItemInfo root in i_dialog.RootItems)
			{
				// ユーザーによるキャンセルを反映
				if (i_worker != null && i_worker.CancellationPending)
				{
					o_result.Result = DtResultType.Cancel;
					return null;
				}

				if (isSelectedSpecificCabinet)
				{
					// 1.rootのパスが最初に選択したものと同じ場合はそのアイテムから操作する
					if (!root.EqualsLocation(i_dialog.SelectedRootPath, StringComparison.OrdinalIgnoreCase))
					{
						continue;
					}

					// rootのアイテムコントロールが未接続状態なら接続する
					if (!root.IsConnected)
					{
						// A failed Connect is kept in o_result and aborts the whole search, so the
						// caller sees that failure.
						o_result = root.Connect(new CDtBrowserDialogOwnerWindowInfo(i_dialog), this.LogicViewModel);

						// 接続に失敗した場合は検索処理を中断して終了する
						if (o_result.Result != DtResultType.Success)
						{
							return null;
						}
					}

					// 親のアイテムコントロールからファイルパスに一致するアイテムを取得する
					CDtCabinet target = CDtCabinetGetListCommon.GetCabinetFromPath(i_dialog.SelectedCabinetPath, root,
																					new CDtBrowserDialogOwnerWindowInfo(i_dialog), this.LogicViewModel,
																					new CDtResultData());
					// A fresh CDtResultData is passed to the lookup, so its errors never reach
					// o_result. A null target just moves on to the next root.
					if (target != null)
					{
						// ファイルと一致するアイテムが見つかった場合
						return target;
					}
				}
				else
				{
					// 1.rootがCDtCabinetの場合はアドレスで比較
					CDtCabinet tagetRoot = root as CDtCabinet;
					if (tagetRoot != null)
					{
						if (tagetRoot.EqualsLocation(i_dialog.SelectedCabinetPath, StringComparison.OrdinalIgnoreCase))
						{
							// ファイルと一致するアイテムが見つかった場合
							o_result.Result = DtResultType.Success;
							return tagetRoot;
						}
					}
				}
			}

			// Second pass as a fallback. With a specific cabinet, only root cabinets located
			// exactly at the cabinet path match. Otherwise, a root matches when its Address is a
			// case-insensitive prefix of the cabinet path: "C:\Lib" matches "C:\Lib\Cab1" and the
			// cabinet is looked up inside it.
			foreach (IDtRootItemInfo root in i_dialog.RootItems)
			{
				// ユーザーによるキャンセルを反映
				if (i_worker != null && i_worker.CancellationPending)
				{
					o_result.Result = DtResultType.Cancel;
					return null;
				}

				if (isSelectedSpecificCabinet)
				{
					// 1.rootアイテムがCDtCabinetの場合はアドレスで比較
					CDtCabinet tagetRoot = root as CDtCabinet;
					if (tagetRoot != null)
					{
						if (tagetRoot.EqualsLocation(i_dialog.SelectedCabinetPath, StringComparison.OrdinalIgnoreCase))
						{
							o_result.Result = DtResultType.Success;
							return tagetRoot;
						}
					}
					// For a specific cabinet this skips the address-prefix branch below.
					continue;
				}

				// 2.Cabinetの予測パスに一致する場合
				if (i_dialog.SelectedCabinetPath.StartsWith(root.Address, StringComparison.OrdinalIgnoreCase))
				{
					// ルートアイテムが未接続状態なら読み込みを実施
					if (!root.IsConnected)
					{
						// As in the first pass, a failed connection ends the search and keeps that
						// failure in o_result.
						o_result = root.Connect(new CDtBrowserDialogOwnerWindowInfo(i_dialog), this.LogicViewModel);

						// 接続に失敗した場合は検索処理を中断して終了する
						if (o_result.Result != DtResultType.Success)
						{
							return null;
						}
					}

					// 親のアイテムコントロールからファイルパスに一致するアイテムを取得する
					CDtCabinet target = CDtCabinetGetListCommon.GetCabinetFromPath(i_dialog.SelectedCabinetPath, root,
																								new CDtBrowserDialogOwnerWindowInfo(i_dialog), this.LogicViewModel,
																								new CDtResultData());
					if (target != null)
					{
						// ファイルと一致するアイテムが見つかった場合
						return target;
					}
				}
			}

			// An exhausted search is Success with a null cabinet, which the handler passes on as
			// Success without DetailData.
			o_result.Result = DtResultType.Success;
			return null;
		}

		/// <summary>
		/// プロパティを選択するダイアログを表示するためのデリゲート
		/// </summary>
		/// <param name="i_rootItems">RootItemリスト</param>
		/// <param name="i_rootPath">RootPath</param>
		/// <param name="i_cabinetPath">Cabinetのパス</param>
		/// <param name="i_propertyId">プロパティID</param>
		/// <param name="i_owner">ダイアログのオーナ</param>
		/// <returns>ダイアログ結果</returns>
		private delegate CDtResultData showPropertySelectDialogDelegate(IList<IDtViewItemInfo> i_rootItems, string i_rootPath, string i_cabinetPath, string i_propertyId, Window i_owner);
	}
}
