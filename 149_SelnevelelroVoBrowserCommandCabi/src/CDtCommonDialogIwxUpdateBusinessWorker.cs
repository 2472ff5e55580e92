/*
 * Runs as a BackgroundWorker that records a saved file's annotation state and page count in its
 * metadata, branching by file type. DoWork unpacks an eight-slot collection from
 * RunWorkerArgument. Paths recognised as iwc go to updateIwc, which rewrites the HasAnnotation and
 * TotalPages extended properties of the working-folder item. Other paths go to updateIwx, which
 * resolves the library, refreshes the DB cache, connects the cabinet if needed and calls the
 * cabinet annotation update. Both helpers report only through the shared CDtResultData, which
 * DoWork stores in e.Result, and a pending cancellation overrides whatever outcome they produced.
 */
using System;
using System.Reflection;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Windows.Threading;

using Selnevel.elroVo.Browser.Common;

using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DocumentModel.Common.Thumbnail;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
	/// <summary>
	/// ダイアログのIwx更新を行うバックグラウンドワーカー
	/// </summary>
	public class CDtCommonDialogIwxUpdateBusinessWorker : CDtCabinetBusinessWorkerBase, IDtBrowserBackgroundWorker
	{
		#region プロパティ

		/// <summary>
		/// BackgroundWorkerに渡すパラメータ
		/// </summary>
		/// <remarks>
		/// 以下を格納したList
		///  [0] : CDtBrowserDialogOwnerWindowInfo
		///  [1] : Dispatcher
		///  [2] : CDtCabinet
		///  [3] : 保存先のファイルパス
		///  [4] : StringCollection（アノテーションテキストリスト）
		///  [5] : アノテーション有無
		///  [6] : ページ数
		///  [7] : CDtPDFThumbnailSet
		/// </remarks>
		public object RunWorkerArgument {
			// Read once at the start of DoWork, so it must be set before RunWorkerAsync; slots [5]
			// and [6] are unboxed directly, so they must hold exactly a bool and a long or the
			// cast throws.
			get;
			set;
		}

		#endregion // プロパティ

		#region BackgroundWorker

		/// <summary>
		/// BackgroundWorker
		/// </summary>
		public BackgroundWorker BrowserBackgroundWorker
		{
			// Returns the instance itself, so callers drive this worker through the interface
			// rather than a wrapped BackgroundWorker.
			get { return this; }
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtCommonDialogIwxUpdateBusinessWorker()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// The handler is attached once per instance, so each RunWorkerAsync call on this
				// object performs exactly this update job.
				this.DoWork += this.doIwxUpdateBusinessWorker;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}



		/// <summary>
		/// doIwxUpdateBusinessWorker
		/// </summary>
		/// <param name="e">イベントオブジェクト</param>
		private void doIwxUpdateBusinessWorker(object sender, DoWorkEventArgs e)
		{
			// 結果内容部
			var resultData = new CDtResultData();

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// If RunWorkerArgument is not a Collection<Object>, paramList is null and the next
				// line throws; the catch below turns that into an Error result.
				var paramList = RunWorkerArgument as Collection<Object>;
				this.OwnerWindowInfo = paramList[0] as CDtBrowserDialogOwnerWindowInfo;
				var dispatcher = paramList[1] as Dispatcher;
				this.Cabinet = paramList[2] as CDtCabinet;
				var saveFilePath = paramList[3] as string;
				var annotationTextList = paramList[4] as StringCollection;
				// A boxed int in slot [6] would fail the (long) unboxing with InvalidCastException
				// even though the number fits.
				bool hasAnnotation = (bool)paramList[5];
				var totalPageNum = (long)paramList[6];
				var pdfThumbnailSet = paramList[7] as CDtPDFThumbnailSet;

				// Iwcファイル処理
				if (string.IsNullOrEmpty(saveFilePath))
				{
					// With no target path nothing is touched and the result is None; the finally
					// block still stores it in e.Result.
					CDtDefines.Logger.LogComment(CDtLogLevel.TRACE, "Iwx do not update because {0} : at {1}", "SaveFilePath is null or empty", MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
					resultData.Result = DtResultType.None;
					return;
				}

				// The extension test alone picks the branch: iwc paths update working-folder
				// metadata, everything else goes through the library and cabinet route.
				if (CDtBrowserCheckUtility.IsIwc(saveFilePath))
				{
					updateIwc(resultData, saveFilePath, hasAnnotation, totalPageNum);
				}
				// Iwxファイル処理
				else
				{
					updateIwx(resultData, saveFilePath, annotationTextList, hasAnnotation, totalPageNum, pdfThumbnailSet, dispatcher);
				}
				// Leaving from inside the try still runs the finally block, so e.Result is always
				// set, including the None, Error or Success values left by the helpers.
				return;
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				resultData.Result = DtResultType.Error;

				// Any unexpected failure in either branch ends with this generic browser message
				// and error code "001".
				resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
			}
			finally
			{
				// Cancellation is checked last, so a cancel request replaces Success, None or
				// Error alike.
				if (this.CancellationPending)
				{
					resultData.Result = DtResultType.Cancel;
				}
				// e.Result is the object the RunWorkerCompleted handler receives.
				e.Result = resultData;
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
					"Result = {0}", resultData.Result);
			}
		}

		/// <summary>
		/// Iwx更新
		/// </summary>
		/// <remarks>アノテーション有無、テキスト情報、PDFサムネイルを更新する</remarks>
		/// <param name="i_resultData">処理結果情報</param>
		/// <param name="i_saveFilePath">保存先のファイルパス</param>
		/// <param name="i_annotationTextList">確定済みのアノテーションテキストリスト</param>
		/// <param name="i_hasAnnotation">アノテーション有無</param>
		/// <param name="i_totalPageNum">ページ数</param>
		/// <param name="i_pdfThumbnailSet">アノテーションのないPDFサムネイル情報</param>
		/// <param name="i_dispatcher">ダイアログのDispatcher</param>
		private void updateIwx(CDtResultData i_resultData, string i_saveFilePath, StringCollection i_annotationTextList, bool i_hasAnnotation, long i_totalPageNum, CDtPDFThumbnailSet i_pdfThumbnailSet, Dispatcher i_dispatcher)
		{
			CDtLibraryData libraryData = null;

			try
			{
				// Only "not found" and "resolve timeout" are swallowed here and treated as no
				// library; any other exception propagates to the DoWork catch and becomes Error.
				libraryData = CDtLibraryManager.GetInstance().GetLibrary(i_saveFilePath);
			}
			catch (CDtLibraryNotFoundException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				libraryData = null;
			}
			catch (CDtLibraryResolveTimeoutException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				libraryData = null;
			}
			// Without a library there is no root path for the DB cache, so the whole update is
			// skipped with None.
			if (null == libraryData)
			{
				CDtDefines.Logger.LogComment(CDtLogLevel.TRACE, "Iwx do not update because {0} : {1} at {2}", "Library is not found", i_saveFilePath, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				i_resultData.Result = DtResultType.None;
				return;
			}

			// DBキャッシュ更新
			CDtDBAccessHelper.UpdateDbCache(libraryData.LibraryRootPath, i_saveFilePath, i_annotationTextList, i_hasAnnotation, i_totalPageNum, i_pdfThumbnailSet);

			// 自動チェックインのチェックアウトフォルダに存在するファイルは対象外
			if (CDtAutoCheckInUtility.ExistFileItemBind(i_saveFilePath))
			{
				// The DB cache has already been refreshed by this point, so for a file in the auto
				// check-in checkout folder only the cabinet-side update is skipped.
				CDtDefines.Logger.LogComment(CDtLogLevel.TRACE, "Iwx do not update because {0} : {1} at {2}", "File exists in the CheckoutFolder", i_saveFilePath, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				i_resultData.Result = DtResultType.None;
				return;
			}

			// ルートが未保存キャビネットであれば対象外
			if (this.Cabinet == null)
			{
				// Cabinet comes from slot [2] via an as-cast, so a wrongly typed slot also ends
				// here with None rather than an error.
				CDtDefines.Logger.LogComment(CDtLogLevel.TRACE, "Iwx do not update because {0} : {1} at {2}", "Root Element is Site", i_saveFilePath, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				i_resultData.Result = DtResultType.None;
				return;
			}

			// 未接続の場合は接続する
			if (!((CDtAbstractRootItemInfo)this.Cabinet).IsConnected)
			{
				// Connection goes through the dialog's dispatcher and owner window; on failure all
				// four result fields are copied so the caller sees the connection error unchanged.
				CDtResultData connectionResult = CDtCabinetUtility.ConnectRootItemInfoForCommonDialogBW(i_dispatcher, OwnerWindowInfo, this.Cabinet);
				if (!DtResultType.Success.Equals(connectionResult.Result))
				{
					i_resultData.Result = connectionResult.Result;
					i_resultData.ErrorMessageData = connectionResult.ErrorMessageData;
					i_resultData.ErrorType = connectionResult.ErrorType;
					i_resultData.DetailData = connectionResult.DetailData;
					return;
				}
			}

			// The capability check is combined with FileDirectReference below: both must hold for
			// the annotation to be written.
			bool canUpdateAnnotationLibrary = CDtCabinetCheckCommon.CanUpdateAnnotationLibrary(this.Cabinet);

			// If either condition fails the result is None, not Error, because the file simply is
			// not a target of this update.
			if (Cabinet.FileDirectReference && canUpdateAnnotationLibrary)
			{
				// バックグラウンドワーカーで実施しているためロジックビューモデルはnullを渡す
				CDtCabinetUpdateCommon.UpdateAnnotation(this.Cabinet, i_saveFilePath, i_annotationTextList, i_hasAnnotation, i_totalPageNum, i_resultData, null);
			}
			else
			{
				CDtDefines.Logger.LogComment(CDtLogLevel.TRACE, "Iwx do not update because {0} : {1} at {2}", "Library Capability is not Target", i_saveFilePath, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				i_resultData.Result = DtResultType.None;
				return;
			}
		}

		/// <summary>
		/// Iwc更新
		/// </summary>
		/// <param name="i_resultData">処理結果情報</param>
		/// <param name="i_metaDataFilePath">保存先のMetaDataファイルパス</param>
		/// <param name="i_hasAnnotation">アノテーション有無</param>
		/// <param name="i_totalPageNum">ページ数</param>
		private static void updateIwc(CDtResultData i_resultData, string i_metaDataFilePath, bool i_hasAnnotation, long i_totalPageNum)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// 拡張子がiwcでなければ処理終了
				if (!CDtBrowserCheckUtility.IsIwc(i_metaDataFilePath))
				{
					CDtDefines.Logger.LogComment(CDtLogLevel.TRACE, "Iwc do not update because {0} : {1} at {2}", "File extension is not iwc", i_metaDataFilePath, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
					i_resultData.Result = DtResultType.None;
					return;
				}

				// The item is loaded from the working folder using the local form of the path; the
				// remaining constructor arguments are left null with no transfer type.
				var item = CDtWorkingFolderIOHelper.GetItem(
					new CDtWorkingFolderItem(
						CDtAbstractItemWrapperHelper.ConvertToLocalPath(i_metaDataFilePath),
						null,
						null,
						null,
						DtTransferType.None,
						"CabinetPlugIn",
						null
					),
					null,
					false);

				// AnnotationプロパティとTotalPageプロパティを取得
				CDtItemProperty hasAnnotationProperty = null;
				CDtItemProperty totalPageProperty = null;
				foreach (var property in item.ExtendProperties)
				{
					// HasAnnotation is only matched when its declared Format is bool, so a
					// property of that name with another type is ignored.
					if ("Selnevel.elroVo.HasAnnotation".Equals(property.Item) && typeof(bool).Equals(property.Format))
					{
						hasAnnotationProperty = property.CloneExceptValue();
						hasAnnotationProperty.Value = i_hasAnnotation;
					}
					else if ("Selnevel.elroVo.TotalPages".Equals(property.Item) && 0 <= i_totalPageNum)
					{
						// A negative page count means "do not touch TotalPages"; only a count of
						// zero or more builds that property.
						totalPageProperty = property.CloneExceptValue();
						totalPageProperty.Value = i_totalPageNum;
					}

					// HasAnnotationとToatalPageの両方が処理済みか対象外のMoinkerであれば、ループを抜ける
					if (null != hasAnnotationProperty && (null != totalPageProperty || i_totalPageNum < 0))
					{
						// Stops once HasAnnotation is built and TotalPages is either built or not
						// wanted, e.g. hasAnnotation found with pageNum -1 ends the scan at that
						// property.
						break;
					}
				}

				// hasAnnotationProperty, totalPageProperty が未作成（HasAnnotationプロパティ がない場合）は何もしない
				// totalPageProperty が未作成 かつ ページ数指定で呼ばれたときは何かがおかしい(i_totalPageNumには0未満の値は入っていないはず）
				if (null == hasAnnotationProperty && (null == totalPageProperty && 0 <= i_totalPageNum))
				{
					// Only skips when neither property was built and a page count was given; with
					// pageNum -1 and no HasAnnotation the test is false, so the update below runs
					// with an empty list.
					CDtDefines.Logger.LogComment(CDtLogLevel.TRACE, "Iwc do not update because hasAnnotation:{0} totalPages:{1} : {2} at {3}", "HasAnnotation property does not exist in MetaData.", i_metaDataFilePath, i_totalPageNum, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
					i_resultData.Result = DtResultType.None;
					return;
				}

				// プロパティを更新
				var propertiesList = new System.Collections.Generic.List<CDtItemProperty>();
				// The list holds zero, one or two cloned properties carrying the new values.
				if (null != hasAnnotationProperty) { propertiesList.Add(hasAnnotationProperty); }
				if (null != totalPageProperty) { propertiesList.Add(totalPageProperty); }

				// バックグラウンドワーカーで実施しているためロジックビューモデルはnullを渡す
				CDtWorkingFolderIOHelper.WorkingFolderUpdateItemProperties(item, propertiesList, null);
				// Result is not assigned on this success path, so it keeps whatever value the
				// caller's CDtResultData already had.
				CDtDefines.Logger.LogComment(CDtLogLevel.Inside, "Iwc updated:{0} at {1}", i_metaDataFilePath, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				return;
			}
			catch (Exception ex)
			{
                CDtDefines.Logger.LogErrorException(ex);
				// Unlike the DoWork catch, this path also sets ErrorType and uses message
				// "MG_KTD_0007" with error code "002".
				i_resultData.Result = DtResultType.Error;
				i_resultData.ErrorType = DtResultErrorType.Error;
				i_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_KTD_0007", CDtBrowserErrorCodeManager.Instance.GetProperty("002"));
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}
		#endregion // BackgroundWorker
	}
}
