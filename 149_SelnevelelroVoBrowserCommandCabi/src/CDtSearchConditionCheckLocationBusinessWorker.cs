/*
 * Checks that a search condition's location can be reached and reports the outcome as a
 * CDtResultData. The DoWork handler (background run) and RunWorkerSync (caller's thread) both call
 * searchConditionCheckLocation, which rebuilds m_resultData on every run and is the only writer of
 * that shared result. That method connects the root node if it is not connected yet, with m_isSync
 * choosing the connect path. It then, unless Cabinet is set and its IsThereforeLibrary flag is
 * true, calls getItemList to look the location up. Lookup and connection exceptions are turned
 * into error messages. SearchConditionLocation and SearchConditionCabinetAddress must be set
 * before either entry point runs.
 */
using System;
using System.Reflection;
using System.Net;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
	/// <summary>
	/// ロケーションを確認するBusinessWorkerクラスです
	/// </summary>
	public class CDtSearchConditionCheckLocationBusinessWorker : CDtCabinetBusinessWorkerBase, IDtSynchronizableBusinessWorker
	{
		/// <summary> 処理結果 </summary>
		private CDtResultData m_resultData;
		/// <summary> 非同期か、同期かのフラグ </summary>
		private bool m_isSync;

		#region アクセサ

		/// <summary>
		/// 検索条件のロケーションの設定、取得を行う
		/// </summary>
		public string SearchConditionLocation { get; set; }

		/// <summary>
		/// 検索条件のキャビネットアドレスの設定、取得を行う
		/// </summary>
		public string SearchConditionCabinetAddress { get; set; }

		/// <summary>
		/// パラメータを設定・取得を行う。
		/// </summary>
		/// <value>パラメータ。</value>
		public object Parameter { get; set; }

		#endregion // アクセサ

		#region 基本メソッド

		/// <summary>
		/// コンストラクタです
		/// </summary>
		public CDtSearchConditionCheckLocationBusinessWorker()
			: base()
		{
			try {
				CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				// Hooking DoWork here makes a background run execute the same check that
				// RunWorkerSync calls directly.
				this.DoWork += this.doSearchConditionCheckLocationWorkEventHandler;
			}
			finally {
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// ロケーションを確認する
		/// </summary>
		/// <param name="i_argument">起動時に使用する引数<br />
		/// DoWork イベント ハンドラーは、作業を実行する際に、ユーザーが任意に指定した値を保持する
		/// <see cref="RunWorkerSync"/> パラメータに、入力引数を割り当てることができます</param>
		/// <returns></returns>
		public object RunWorkerSync(object i_argument)
		{
			// An already assigned manager is kept. The argument is cast with as, so an argument of
			// another type leaves the property null.
			if (this.CabinetPlugInDataManager == null)
			{
				this.CabinetPlugInDataManager = i_argument as CDtCabinetPlugInDataManager;
			}
			// This flag sends the connect step below through the listener path instead of
			// RootNode.Connect.
			m_isSync = true;
			searchConditionCheckLocation();
			// The returned object is the one built during this call, because
			// searchConditionCheckLocation replaces m_resultData at its start.
			return m_resultData;
		}

		#endregion // 基本メソッド

		#region プライベートメソッド

		/// <summary>
		/// 検索条件のロケーションを確認する
		/// </summary>
		/// <param name="sender">イベントの発生源。</param>
		/// <param name="e">イベントのデータを格納している <see cref="System.ComponentModel.DoWorkEventArgs"/>。</param>
		private void doSearchConditionCheckLocationWorkEventHandler(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				searchConditionCheckLocation();
			}
			finally
			{
				// Assigning e.Result in finally hands the completed handler the result object even
				// when the check returned early.
				e.Result = m_resultData;
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", m_resultData.Result);
			}
		}

		/// <summary>
		/// 検索条件のロケーションを確認する
		/// </summary>
		private void searchConditionCheckLocation()
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// A fresh result is made per run. An early cancel return leaves it as constructed,
				// and the finally block below then marks it Cancel.
				m_resultData = new CDtResultData();

				if (base.CancellationPending)
				{
					return;
				}
				// The connect branch runs only when the root node reports it is not connected.
				if (!((IDtRootItemConnectInfo)RootNode).IsConnected) // 未接続の場合
				{
					// This default object decides the check at 135 when the sync path skips
					// connecting because there is no owner window or no main browser agent.
					CDtResultData result = new CDtResultData();
					if (m_isSync) // 同期の場合
					{
						// 接続待ち
						if (this.OwnerWindowInfo != null && this.LogicViewModel.GetTargetAgent(DtBrowserType.MainBrowser) != null) // UIプロセスとSynchronizationContextが生成されている場合
						{
							// The synchronous path goes through the shared listener with the view
							// model, root node and owner window, instead of connecting the root
							// node directly.
							result = CDtLogicViewModel.Listener.ConnectedLibraryASync(this.LogicViewModel, this.RootNode, this.OwnerWindowInfo);
						}
					}
					else
					{
						// 接続処理を行う。完了までここで待ってくれる。
						result = this.RootNode.Connect(this.OwnerWindowInfo, this.LogicViewModel);
					}
					// A failed connect copies Result, message, error type and detail into
					// m_resultData and stops before any lookup. Success falls through to the
					// lookup.
					if (!result.Result.Equals(DtResultType.Success))
					{
						m_resultData.Result = result.Result;
						m_resultData.ErrorMessageData = result.ErrorMessageData;
						m_resultData.ErrorType = result.ErrorType;
						m_resultData.DetailData = result.DetailData;
						return;
					}
				}

				// The lookup is skipped only when Cabinet is non-null and its IsThereforeLibrary
				// flag is true. A null Cabinet still gets the lookup.
				if (this.Cabinet == null || !this.Cabinet.IsThereforeLibrary)
				{
					// 配下一覧取得
					getItemList();
				}

				// Reached after a successful connect and lookup, and also when getItemList
				// returned early on cancellation.
				CDtDefines.Logger.LogComment(15u, "SearchConditionCheckLocation:{0} at {1}", this.SearchConditionLocation, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				return;
			}
			catch (CDtItemNotFoundException e)
			{
				// Each catch logs the exception, sets Error and builds a message. For this and
				// several other cases the message id is picked by CDtCabinetHelper from the
				// cabinet and the exception, and the error code comes from the exception's
				// _ReturnCode.
				CDtDefines.Logger.LogErrorException(e);
				m_resultData.Result = DtResultType.Error;
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(this.Cabinet, e), CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
			}
			catch (CDtDMSNotFoundException e)
			{
				CDtDefines.Logger.LogErrorException(e);
				m_resultData.Result = DtResultType.Error;
				// Unlike the other DMS cases, this one also sets ErrorType and uses the fixed
				// message MG_ADR_0004.
				m_resultData.ErrorType = DtResultErrorType.Error;
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, "MG_ADR_0004", CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
			}
			catch (CDtDMSArgumentException e)
			{
				CDtDefines.Logger.LogErrorException(e);
				m_resultData.Result = DtResultType.Error;
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(this.Cabinet, e), CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
			}
			catch (CDtUnauthorizedAccessException e)
			{
				CDtDefines.Logger.LogErrorException(e);
				m_resultData.Result = DtResultType.Error;
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(this.Cabinet, e), CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
			}
			catch (CDtCredentialException e)
			{
				CDtDefines.Logger.LogErrorException(e);
				m_resultData.Result = DtResultType.Error;
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(this.Cabinet, e), CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
			}
			catch (CDtInvalidLicenseException e)
			{
				CDtDefines.Logger.LogErrorException(e);
				m_resultData.Result = DtResultType.Error;
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(this.Cabinet, e), CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
			}
			catch (CDtArgumentException e)
			{
				CDtDefines.Logger.LogErrorException(e);
				m_resultData.Result = DtResultType.Error;
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
			}
			catch (CDtResourceThresholdException e)
			{
				CDtDefines.Logger.LogErrorException(e);
				m_resultData.Result = DtResultType.Error;
				// This case looks up the fixed property key "001" instead of the exception's
				// return code.
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, "MG_FLV_0230", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
			}
			catch (WebException webException)
			{
				CDtDefines.Logger.LogErrorException(webException);
				// Building the message for network failures, Result included, is left to
				// CDtExceptionUtility.
				CDtExceptionUtility.SetErrorMessageCaseWebExcetion(webException, m_resultData);
				return;
			}
			catch (Exception e)
			{
				// Anything not matched above ends here with MG_FLV_0019 and property key "004".
				CDtDefines.Logger.LogErrorException(e);
				m_resultData.Result = DtResultType.Error;
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("004"));
			}
			finally
			{
				// Cancellation overrides whatever result was set, including an error set by a
				// catch block.
				if (base.CancellationPending)
				{
					m_resultData.Result = DtResultType.Cancel;
				}
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", m_resultData.Result);
			}
		}

		/// <summary>
		/// 配下一覧を取得する
		/// </summary>
		private void getItemList()
		{
			try
			{
				// The check relies on GetItemList or GetItem throwing. There is no catch here, so
				// exceptions leave this method after the end log and reach the catch blocks in
				// searchConditionCheckLocation.
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				if (base.CancellationPending)
				{
					return;
				}

				CDtItem item = null;

				// RootNodeのロケーションとSearchConditionLocationのロケーションが等しい場合
				if (RootNode.EqualsLocation(SearchConditionLocation, StringComparison.OrdinalIgnoreCase))
				{
					// sortuser:指定しなし orderカラム:指定無し、
					// defaultpage:デフォルト切替 pagenumber:もともとの実装もここはマジックナンバー指定だった
					string nextPageKey = null;
					// Page 1 with a null next-page key asks for the first page. The nulls passed
					// below leave sort and order unspecified.
					int pageNumber = 1;
					// リモートコールの例外回避のため、サムネイルを取得しない条件で配下一覧取得を行う
					CDtItem location
						= CDtCommonDataUtility.CreateItem(SearchConditionLocation, DtItemType.LIBRARY);

					// The list is passed by ref, so GetItemList may replace this instance.
					IList<CDtItem> childItemList = new Collection<CDtItem>();
					RootNode.GetItemList(
						location
						, null
						, null
						, pageNumber
						, ref nextPageKey
						, ref childItemList
					);
				}
				else
				{
					// The root comparison above ignores case, but this Equals is ordinal and
					// case-sensitive. For example, location "abc" with cabinet address "ABC" stays
					// CATEGORYSEARCH. A null SearchConditionLocation throws NullReferenceException
					// here, which the caller maps to MG_FLV_0019.
					DtItemType itemType = DtItemType.CATEGORYSEARCH;

					// Locationとキャビネットのロケーションが等しい場合、Itemの種類をキャビネットにする。
					if (SearchConditionLocation.Equals(SearchConditionCabinetAddress))
					{
						itemType = DtItemType.LIBRARY;
					}
					CDtItem location
						= CDtCommonDataUtility.CreateItem(SearchConditionLocation, itemType);
					item = RootNode.GetItem(null, null, location);
				}
			}
			finally
			{
				// The end log is written on every exit, including when an exception propagates.
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}
		#endregion
	}
}
