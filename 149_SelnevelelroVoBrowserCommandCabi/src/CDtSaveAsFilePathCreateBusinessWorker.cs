/*
 * Builds the local file path that a save-as upload writes to, and runs the checks that decide
 * whether the save may go ahead. The class is itself a BackgroundWorker: the constructor hooks
 * doSaveAsFilePathCreateBusinessWorker to DoWork, and that handler reads its inputs from
 * RunWorkerArgument rather than from the event argument. The handler reconnects the root item,
 * resolves the Cabinet, validates the name and folder, and then takes one of three branches: a
 * direct-reference path, a library with category properties, or a unique checkout folder. It then
 * runs the overwrite check, with checkFileOpenable, checkOverwriteFileName and
 * isExistFileNameWithoutExtension writing their failures into the shared m_resultData. In every
 * case, the finally block appends an outcome code and hands m_resultData back as e.Result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Net;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Common.Utility;
using CDtAddressMaxLengthOverException = Selnevel.elroVo.Browser.Common.CDtAddressMaxLengthOverException;
using CDtTextMaxLengthOverException = Selnevel.elroVo.Browser.Common.CDtTextMaxLengthOverException;
namespace Selnevel.elroVo.Browser.Command.Cabinet
{
#region クラス
	/// <summary>
	/// 別名保存先ファイルパス生成処理クラス
	/// </summary>
	public class CDtSaveAsFilePathCreateBusinessWorker
		: CDtCabinetBusinessWorkerBase
		, IDtBrowserBackgroundWorker
	{
		#region フィールド
		/// <summary>
		/// 返却値データ
		/// </summary>
		private CDtResultData m_resultData;
		#endregion

		#region プロパティ
		/// <summary>
		/// バックグラウンドプロセスに渡す引数(オブジェクトを指定してください)
		/// </summary>
		public object RunWorkerArgument
		{
			get;
			set;
		}

		/// <summary>
		/// Background作業プロセスです
		/// </summary>
		public BackgroundWorker BrowserBackgroundWorker
		{
			get
			{
				// Returning this compiles only because the base class chain derives from
				// BackgroundWorker, so callers can start and observe this object directly.
				return this;
			}
		}
		#endregion

		#region コンストラクタ
		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		public CDtSaveAsFilePathCreateBusinessWorker()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(GetType().Name + "." +
					CIwLogger.GetMethodName(".ctor"));

				m_resultData = new CDtResultData();

				// Wiring DoWork here makes RunWorkerAsync run the path-creation handler on the
				// worker thread.
				DoWork += doSaveAsFilePathCreateBusinessWorker;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." +
					CIwLogger.GetMethodName(".ctor"));
			}
		}
		#endregion

		#region メソッド

		/// <summary>
		///  saveAsFilePathCreateBusinessWorkerを実行します。
		/// </summary>
		/// <param name="sender">送信元</param>
		/// <param name="e">イベントデータ</param>
		private void doSaveAsFilePathCreateBusinessWorker(object sender, DoWorkEventArgs e)
		{
			// Every return inside this try still runs the finally block, so early exits also get
			// an outcome code and a populated e.Result.
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." +
					CIwLogger.GetMethodName("doSaveAsFilePathCreateBusinessWorker"));

				#region 戻り値用のデータの作成
				Collection<object> resultDetail = new Collection<object>();
				// On success this collection receives, in order, the full save path, the overwrite
				// flag, the category properties, and finally the outcome code from the finally
				// block; on early exits it usually holds only the outcome code.
				m_resultData.DetailData = resultDetail;
				#endregion

				// パラメータ分解
				Collection<object> runWorkerArgument = RunWorkerArgument as Collection<object>;
				LogicViewModel = runWorkerArgument[0] as CDtLogicViewModel;
				IDtRootItemInfo rootItemInfo = runWorkerArgument[1] as IDtRootItemInfo;
				CDtBrowserDialogOwnerWindowInfo originalOwnerWindowInfo = runWorkerArgument[2] as CDtBrowserDialogOwnerWindowInfo;
				// Works on a copy of the caller's owner window info, and falls back to the agent's
				// owner window when none was supplied; this copy is the one used later to parent
				// the overwrite message box.
				OwnerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(originalOwnerWindowInfo);
				if (OwnerWindowInfo.OwnerWindow == null)
				{
					OwnerWindowInfo.OwnerWindow = LogicViewModel.Agent.OwnerWindow;
				}
				string selectedPath = runWorkerArgument[3] as string;
				string saveAsFileName = runWorkerArgument[4] as string;
				string openingFileName = runWorkerArgument[5] as string;
				string locationPath = runWorkerArgument[6] as string;
				bool? originalDialogResult = null;
				if (runWorkerArgument.Count == 8)
				{
					// The optional eighth entry is a preset overwrite answer: when it is present,
					// checkOverwriteFileName runs silently instead of asking the user.
					originalDialogResult = runWorkerArgument[7] as bool?;
				}

				// This separate owner info, always built from the agent window, is the one passed
				// to connect, cabinet lookup and the category dialog.
				CDtBrowserDialogOwnerWindowInfo ownerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(LogicViewModel.Agent.OwnerWindow);

				// 保存先ファイルパス
				string saveFilePath;

				// カテゴリプロパティの取得
				IList<CDtItemProperty> inputProperty = null;
				// 別名保存ダイアログの処理結果
				bool? dialogResult;

				// ルートアイテムが接続されていない場合は再接続し、
				// 接続されていない場合(ルート情報の再取得時にエラー等が発生した場合)は処理を終了。
				if (!rootItemInfo.IsConnected)
				{
					CDtResultData connectResultData = rootItemInfo.Connect(ownerWindowInfo, LogicViewModel);
					if (!connectResultData.Result.Equals(DtResultType.Success))
					{
						m_resultData.Result = connectResultData.Result;
						m_resultData.ErrorMessageData = connectResultData.ErrorMessageData;
						m_resultData.ErrorType = connectResultData.ErrorType;
						// Copies the whole connect result, including its DetailData, so the caller
						// sees the reconnect failure exactly as Connect reported it.
						m_resultData.DetailData = connectResultData.DetailData;

						return;
					}
				}

				// A throwaway result object is passed here, so a failure during lookup only
				// surfaces as a null Cabinet, which is handled just below.
				Cabinet = CDtCabinetGetListCommon.GetCabinetFromPath(
					selectedPath,
					rootItemInfo,
					ownerWindowInfo,
					LogicViewModel,
					new CDtResultData());

				if (Cabinet == null)
				{
					CDtDefines.Logger.LogComment(15u,
						"It failed in the acquisition of CDtCabinet. {0} at {1}",
						selectedPath,
						GetType().Name + "." +
						CIwLogger.GetMethodName("doSaveAsFilePathCreateBusinessWorker"));

					string errorCode = CDtBrowserUtility.CreateBrowserLibErrorCode(
						"12",
						"042");
					CDtMessageData errMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
						null,
						"MG_FLV_0019",
						errorCode);
					m_resultData.Result = DtResultType.Failure;
					m_resultData.ErrorType = DtResultErrorType.Error;
					m_resultData.ErrorMessageData = errMessageData;
					return;
				}

				// アップロード不可キャビネットからの取り込みは許可しない
				if (!Cabinet.CanUpload)
				{
					CDtDefines.Logger.LogComment(15u,
						"This cabinet has not upload capabirity. {0}",
						GetType().Name + "." +
						CIwLogger.GetMethodName("doSaveAsFilePathCreateBusinessWorker"));

					string errorCode = CDtBrowserUtility.CreateBrowserLibErrorCode(
						"12",
						"041");
					CDtMessageData errMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
						null,
						"MG_FLV_0273",
						errorCode);
					m_resultData.Result = DtResultType.Failure;
					m_resultData.ErrorType = DtResultErrorType.Error;
					m_resultData.ErrorMessageData = errMessageData;
					return;
				}

				// 保存ファイル名チェック
				checkSaveAsFileName(selectedPath, saveAsFileName);

				// 選択ファイルパスフォルダチェック
				CDtCabinetCommandUtility.CheckFolderExist(LogicViewModel.Agent.Browser.Type, Cabinet, selectedPath, saveAsFileName, m_resultData);
				// CheckFolderExist reports through m_resultData rather than by throwing, so its
				// result has to be tested here before going on.
				if (!DtResultType.Success.Equals(m_resultData.Result))
				{
					return;
				}

				saveFilePath = null;
				inputProperty = null;
				if (Cabinet.FileDirectReference)
				{
					// 直接参照パスを取得
					saveFilePath = Cabinet.GetDirectReferencePath(CDtCommonDataUtility.CreateFileItem(selectedPath));
					// Rebuilds the path of the file the user currently has open, so it can be
					// compared with selectedPath to detect a save onto that same file.
					string openingFilePath = CDtBrowserPathUtility.ConcatSeparator(locationPath) + openingFileName.Trim();

					// 常駐監視対象ファイルロック中チェック
					CDtResultData lockFileResultData = CDtLockFileCommon.CheckLockFile(Cabinet, saveFilePath);

					// 開いているファイル自身への保存の場合はロック中でも続行する
					if (!DtResultType.Success.Equals(lockFileResultData.Result) && !selectedPath.Equals(openingFilePath, StringComparison.OrdinalIgnoreCase))
					{

						m_resultData.Result = lockFileResultData.Result;
						m_resultData.ErrorType = lockFileResultData.ErrorType;
						m_resultData.ErrorMessageData = lockFileResultData.ErrorMessageData;
						// The result is filled in before throwing; the matching catch only
						// returns, so this exception just unwinds to the finally block with the
						// lock error in place.
						throw new CDtCabinetBusinessWorkerException();
					}
					// ファイルの開閉チェック
					checkFileOpenable(saveFilePath, selectedPath, openingFileName, locationPath);
				}

				else
				{
					string tempFolderPath;
					string tempFolderExteable;
					string browserErrorcode1;
					CDtMessageData cabinetMessageData;
					// ライブラリの場合はカテゴリプロパティを入力する
					if (Cabinet.IsThereforeLibrary)
					{
						// For libraries, the user enters the category properties here; they end up
						// in the third detail slot, and a cancelled or failed dialog leaves a
						// non-success Result that stops the run.
						inputProperty = CDtCabinetCommandUtility.CreateCategoryImporter(
							Cabinet as CDtCategory,
							LogicViewModel.Agent.OwnerWindow.Dispatcher,
							ownerWindowInfo)
							.ShowCategoryPropertyInputDialog(
							DtCategoryImporterMode.Import,
							null,
							m_resultData, false, false);

						if (!DtResultType.Success.Equals(m_resultData.Result))
						{
							return;
						}
					}
					else
					{
						// ファイル名拡張子の除くファイル名の存在チェック
						if (isExistFileNameWithoutExtension(saveAsFileName, selectedPath))
						{
							string browserErrorcode = CDtBrowserUtility.CreateBrowserLibErrorCode(
								"12",
								"031");
							m_resultData.Result = DtResultType.Failure;
							m_resultData.ErrorType = DtResultErrorType.Warning;
							m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
								null,
								"MG_KTD_0008",
								browserErrorcode);

							return;
						}

						// ファイル名と自動登録キャビネットURLとの紐づけチェック
						if (CDtAutoCheckInUtility.ExistFileItemBind(selectedPath))
						{
							browserErrorcode1 = CDtBrowserUtility.CreateBrowserLibErrorCode(
								"12",
								"001");
							cabinetMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
								null,
								"MG_KTD_0003",
								System.IO.Path.GetFileName(selectedPath),
								browserErrorcode1);
							m_resultData.Result = DtResultType.Failure;
							m_resultData.ErrorType = DtResultErrorType.Warning;
							m_resultData.ErrorMessageData = cabinetMessageData;

							return;
						}
					}

					tempFolderPath = CDtCheckoutFolderConstants.GetCheckoutFolderPath();
					if (String.IsNullOrEmpty(tempFolderPath))
					{
						setFailureResult();
						return;
					}

					// A new unique subfolder of the checkout folder gives each save its own
					// directory, so files with the same name from different saves cannot collide.
					tempFolderExteable = CDtBrowserUtility.CreateUniqueFolder(tempFolderPath);
					if (tempFolderExteable == null)
					{
						setFailureResult();
						return;
					}

					// For example, a unique folder C:\co\x1 with selectedPath /Docs/a.txt gives
					// C:\co\x1\a.txt.
					saveFilePath = tempFolderExteable + Path.DirectorySeparatorChar + Path.GetFileName(selectedPath);
				}

				dialogResult = null;
				if (originalDialogResult != null)
				{
					dialogResult = originalDialogResult.Value;

					// 保存ファイル上書きチェック
					if (!Cabinet.IsThereforeLibrary && !CDtBrowserCheckUtility.IsJpeg(selectedPath))
					{
						// With a preset answer no prompt is shown: an existing file is overwritten
						// only if the preset is true, otherwise checkOverwriteFileName throws with
						// MG_FLV_0051.
						dialogResult = checkOverwriteFileName(selectedPath, false, originalDialogResult.Value);
						if (dialogResult.HasValue && (dialogResult.Value == false))
						{
							// False comes back only when the user declines the prompt; Warning is
							// later classified as Cancel.
							m_resultData.Result = DtResultType.Warning;
							return;
						}
					}
				}
				else // 上書き可否の指定がない場合
				{
					// Without a preset, a skipped check records false, and a performed check asks
					// the user when the target is an existing file. A null return, meaning no
					// existing item, is stored as null.
					dialogResult = false;

					// 保存ファイル上書きチェック
					if (!Cabinet.IsThereforeLibrary && !CDtBrowserCheckUtility.IsJpeg(selectedPath))
					{
						dialogResult = checkOverwriteFileName(selectedPath, true, false);
						if (dialogResult.HasValue && (dialogResult.Value == false))
						{
							m_resultData.Result = DtResultType.Warning;
							return;
						}
					}
				}
				// 保存先ファイルパス
				resultDetail.Add(new FileInfo(saveFilePath).FullName);
				// 上書き可否
				resultDetail.Add(dialogResult);
				// library用カテゴリプロパティ
				resultDetail.Add(inputProperty);

				CDtDefines.Logger.LogComment(15u,
					"NewFolderCreateInCheckoutFolder:{0} at {1}",
					saveFilePath,
					GetType().Name + "." +
					CIwLogger.GetMethodName("doSaveAsFilePathCreateBusinessWorker"));
			}
			catch (CDtCabinetBusinessWorkerException)

			{
				// Used only as an unwind signal: whoever threw it has already written the result,
				// so nothing is changed here.
				return;

			}
			catch (CDtAddressMaxLengthOverException ex)
			{
				// The message IDs set in this and the next catch blocks are matched again in the
				// finally block to pick a specific outcome code, so they have to stay in step with
				// it.
				CDtDefines.Logger.LogErrorException(ex);

				string errorCode = CDtBrowserUtility.CreateBrowserLibErrorCode(
					"12",
					"032");
				CDtMessageData errMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
					ex,
					"MG_FLV_0046",
					ex.AddressMaxLength,
					errorCode);

				m_resultData.Result = DtResultType.Failure;
				m_resultData.ErrorType = DtResultErrorType.Warning;
				m_resultData.ErrorMessageData = errMessageData;
			}
			catch (CDtInvalidItemNameException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);

				string errorCode = CDtBrowserUtility.CreateBrowserLibErrorCode(
					"12",
					"022");
				CDtMessageData errMessageData = null;
				// A nested name/extension length error gets its own message with the three limits;
				// any other invalid name uses the message ID and offending text carried by the
				// exception.
				if (ex.InnerException is CDtNameOrExtensionMaxLengthOverException)
				{
					CDtNameOrExtensionMaxLengthOverException innerException = ex.InnerException as CDtNameOrExtensionMaxLengthOverException;
					errMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex,
						"MG_FLV_0237",
						innerException.FolderNameMaxLength,
						innerException.FileNameMaxLength,
						innerException.ExtensionMaxLength,
						errorCode);
				}
				else
				{
					errMessageData =
						CDtMessageDataCommon.CreateBrowserMessageData(
							ex,
							ex.MessageId,
							ex.InvalidString,
							errorCode);
				}

				m_resultData.Result = DtResultType.Failure;
				m_resultData.ErrorType = DtResultErrorType.Warning;
				m_resultData.ErrorMessageData = errMessageData;
			}
			catch (CDtTextMaxLengthOverException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);

				string errorCode = CDtBrowserUtility.CreateBrowserLibErrorCode(
					"12",
					"012");
				CDtMessageData errMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
					ex,
					"MG_FLV_0049",
					ex.FolderNameMaxLength,
					ex.FileNameMaxLength,
					errorCode);

				m_resultData.Result = DtResultType.Failure;
				m_resultData.ErrorType = DtResultErrorType.Warning;
				m_resultData.ErrorMessageData = errMessageData;
			}
			catch (PathTooLongException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				m_resultData.Result = DtResultType.Failure;
				m_resultData.ErrorType = DtResultErrorType.Error;
				m_resultData.ErrorMessageData =
					CDtMessageDataCommon.CreateBrowserMessageData(
							ex,
							"MG_FLV_0093",
							CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
			}
			catch (IOException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				m_resultData.Result = DtResultType.Failure;
				m_resultData.ErrorMessageData =
					CDtMessageDataCommon.CreateBrowserMessageData(
							ex,
							"MG_FLV_0045",
							CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
			}
			catch (CIwException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				m_resultData.Result = DtResultType.Failure;
				// お知らせ、注意、警告、エラー別のException共通メッセージを作成して設定する
				CDtMessageDataCommon.SetScenarioCommonErrorMessage(
							ex,
							m_resultData,
							Cabinet);
			}
			catch (WebException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, m_resultData);
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);

				// Any unexpected error is reported as the cabinet-type failure built by
				// setFailureResult.
				setFailureResult();
			}
			finally
			{
				// The inner try keeps a failure while classifying the outcome from hiding the
				// assignment of e.Result below.
				try
				{
					// 別名保存アップロード先ファイルパス生成処理結果(アプリログ出力用)
					DtSaveAsFilePathCreateResult browserResult = DtSaveAsFilePathCreateResult.None;

					if (m_resultData.Result.Equals(DtResultType.Success))
					{
						browserResult = DtSaveAsFilePathCreateResult.Success;
					}
					else if (m_resultData.Result.Equals(DtResultType.Warning))
					{
						// A Warning result is recorded as a user cancel in the outcome code.
						browserResult = DtSaveAsFilePathCreateResult.Cancel;
					}
					else if (m_resultData.Result.Equals(DtResultType.Failure))
					{
						browserResult = DtSaveAsFilePathCreateResult.Failure;

						// A Failure is refined by message ID: MG_FLV_0049, 0046 and 0093 map to
						// the text-length, address-length and path-too-long codes, and anything
						// else stays a plain Failure.
						string messageId = m_resultData?.ErrorMessageData?.MessageId;
						if (!String.IsNullOrEmpty(messageId))
						{
							if (messageId.Equals("MG_FLV_0049"))
							{
								browserResult = DtSaveAsFilePathCreateResult.FailureTextMaxLengthOver;
							}
							else if (messageId.Equals("MG_FLV_0046"))
							{
								browserResult = DtSaveAsFilePathCreateResult.FailureAddressMaxLengthOver;
							}
							else if (messageId.Equals("MG_FLV_0093"))
							{
								browserResult = DtSaveAsFilePathCreateResult.FailurePathTooLong;
							}
							else
							{
								browserResult = DtSaveAsFilePathCreateResult.Failure;
							}
						}
					}
					else
					{
						browserResult = DtSaveAsFilePathCreateResult.Failure;
					}
					// 処理結果を格納する。
                    (m_resultData.DetailData as Collection<object>).Add(browserResult);
				}
				catch (Exception ex)
				{
					CDtDefines.Logger.LogErrorException(ex);
				}

				// BackgroundWorker passes e.Result to RunWorkerCompleted, so the caller receives
				// m_resultData on every path, including early returns.
				e.Result = m_resultData;

				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." +
					CIwLogger.GetMethodName("doSaveAsFilePathCreateBusinessWorker"),
					"Result = {0}",
					m_resultData.Result);
			}
		}
		/// <summary>
		/// サーバの障害等で取得できなかった場合は保存に失敗する
		/// </summary>
		private void setFailureResult()
		{
			// Derives a class ID from the browser type so the shared failure helper can build a
			// message that fits this cabinet kind.
			string classId = CDtCabinetUtility.ConvertDtBrowserTypeToClassId(LogicViewModel.Agent.Browser.Type);
			CDtCabinetUtility.SetFailureResult(m_resultData, classId);
		}
		/// <summary>
		/// メインのファイル名チェックを行います
		/// </summary>
		/// <param name="i_saveAsFileName">保存ファイル名</param>
		/// <param name="i_fileName">保存ファイル名(ファイル名には_kakucyouji(拡張子)が含まれる)</param>
		private void checkSaveAsFileName(string i_saveAsFileName, string i_fileName)
		{
			// Uses the current Cabinet's RestrictData, so Cabinet has to be resolved before this
			// is called.
			CDtBrowserCheckUtility.CheckSaveAsFileName(Cabinet.RestrictData, i_saveAsFileName, i_fileName);
		}

		/// <summary>
		/// 上書き可否を行います
		/// </summary>
		/// <param name="i_selectedPath">ファイル名(ファイル名には_kakucyouji(拡張子)が含まれる)</param>
		/// <param name="i_showMessageBox">上書き認否をMessageBoxで行うかのフラグ</param>
		/// <param name="i_isDefaultOverwrite">上書き認否結果のデフォルト値</param>
		/// <returns>上書き可否(既存アイテムが存在しない場合はnull)</returns>
		private bool? checkOverwriteFileName(string i_selectedPath, bool i_showMessageBox, bool i_isDefaultOverwrite)
		{
			// Stays null when the target item does not exist: GetItem then throws
			// CDtItemNotFoundException, which is logged as a warning and swallowed.
			bool? retVal = null;
			try
			{
				CDtItem beforeData = Cabinet.GetItem(null, null, CDtCommonDataUtility.CreateItem(i_selectedPath));

				// 上書きされるアイテムはファイルか？
				if (DtItemType.FILE.Equals(beforeData.FileType))
				{
					if (i_showMessageBox)
					{
						// ファイルを上書きしてよいですか？
						CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(null,
							"MG_KTD_0002",
							Cabinet.GetDisplayItemName(beforeData.Location));
						ShowMessageBoxDelegate showMessageBox = CDtBrowserMessageBoxHelper.ShowMessageBox;
						// Answering Yes returns true; any other answer returns false, which the
						// caller treats as a cancel.
						CDtMessageBoxResultData dialogResult = (CDtMessageBoxResultData)LogicViewModel.Agent.Invoke(
							showMessageBox,
							OwnerWindowInfo.OwnerWindow,
							messageData);
						if (DtMessageResult.Yes == dialogResult.MessageResult)
						{
							retVal = true;
						}
						else
						{
							retVal = false;
						}
					}
					else
					{
						// In silent mode an existing file is either accepted because of the
						// preset, or rejected with MG_FLV_0051 and an unwind exception.
						if (i_isDefaultOverwrite)
						{
							retVal = true;
						}
						else
						{
							m_resultData.Result = DtResultType.Failure;
							m_resultData.ErrorType = DtResultErrorType.Warning;
							m_resultData.ErrorMessageData =
								CDtMessageDataCommon.CreateBrowserMessageData(
									null,
									"MG_FLV_0051",
									Cabinet.GetDisplayItemName(beforeData.Location), CDtBrowserErrorCodeManager.Instance.GetProperty("051"));
							throw new CDtCabinetBusinessWorkerException();
						}
					}
				}
				else
				{
					// 直接参照でもチェックイン管理でもないキャビネットは上書きを許可する
					if (Cabinet.FileDirectReference == false && Cabinet.CheckinManagement == false)
					{
						retVal = true;
					}
					else
					{
						m_resultData.Result = DtResultType.Failure;
						m_resultData.ErrorType = DtResultErrorType.Warning;
						m_resultData.ErrorMessageData =
							CDtMessageDataCommon.CreateBrowserMessageData(
								null,
								"MG_FLV_0051",
								Cabinet.GetDisplayItemName(beforeData.Location), CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
						throw new CDtCabinetBusinessWorkerException();
					}
				}
			}
			catch (CDtItemNotFoundException)
			{
				CDtDefines.Logger.LogWarning("CDtItemNotFoundException at {0}.",
						GetType().Name + "." +
							CIwLogger.GetMethodName("checkOverwriteFileName"));
			}
			return retVal;
		}

		/// <summary>
		/// ファイルの開閉チェックを行います
		/// 保存先のファイルが読み取り専用か、他で開かれていないかをチェックします。
		/// </summary>
		/// <param name="i_saveFilePath">保存先ファイルのフルパス</param>
		/// <param name="i_selectedPath">選択しているファイルのパス</param>
		/// <param name="i_openingFileName">開いているファイルの名称</param>
		/// <param name="i_locationPath">開いているファイルの場所情報</param>
		private void checkFileOpenable(string i_saveFilePath, string i_selectedPath, string i_openingFileName, string i_locationPath)
		{
			try
			{
				// ファイルが存在しない
				if (!File.Exists(i_saveFilePath))
				{
					// A missing file is fine, because the save will create it.
					CDtDefines.Logger.LogComment(15u,
										"file not Exists at {0}",
										GetType().Name + "." +
											CIwLogger.GetMethodName("checkFileOpenable"));
					return;
				}
				if ((File.GetAttributes(i_saveFilePath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
				{
					// The read-only attribute is turned into an UnauthorizedAccessException so
					// that it shares the MG_FLV_0010 handling below.
					throw new UnauthorizedAccessException("SaveFilePath [" + i_saveFilePath + "] is ReadOnly");
				}
				// 既存のファイルに対し、上書きしようとしている場合
				using (File.Open(i_saveFilePath, FileMode.Open, FileAccess.ReadWrite))
				{
				}
			}
			catch (UnauthorizedAccessException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);

				string errorCode = CDtBrowserUtility.CreateBrowserLibErrorCode(
					"12",
					"021");
				CDtMessageData errMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
					ex,
					"MG_FLV_0010",
					errorCode);
				m_resultData.Result = DtResultType.Failure;
				m_resultData.ErrorType = DtResultErrorType.Error;
				m_resultData.ErrorMessageData = errMessageData;
				// Throws after recording the error, so the DoWork handler unwinds straight to its
				// finally block.
				throw new CDtCabinetBusinessWorkerException();
			}
			catch (IOException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);

				// A lock is tolerated when the locked file is the one the user has open;
				// IOExceptions that are not recognised as locks are only logged.
				if (CDtMetaDataUtility.CheckFileLockedException(ex))
				{
					bool isSaveFileFullPath = false;
					if (String.IsNullOrEmpty(i_locationPath))
					{
						// カレントフォルダ。ファイル名で比較
						string fileName = Path.GetFileName(i_saveFilePath);
						string trimOpeningFileName = i_openingFileName.Trim();
						if (fileName.Equals(trimOpeningFileName, StringComparison.OrdinalIgnoreCase))
						{
							isSaveFileFullPath = true;
						}
					}
					else
					{
						// 公開先に指定したパス。フォルダーパスで比較
                        string restoreFileName = CDtBrowserPathUtility.ConcatSeparator(i_locationPath) + i_openingFileName.Trim();
                        // With a location, the selected cabinet path is compared with location
                        // plus opening name, mirroring the earlier lock-file exemption.
                        if (i_selectedPath.Equals(restoreFileName, StringComparison.OrdinalIgnoreCase))
						{
							isSaveFileFullPath = true;
						}
					}

					if (isSaveFileFullPath == false)
					{
						string errorCode = CDtBrowserUtility.CreateBrowserLibErrorCode(
										"12",
										"022");
						CDtMessageData messageData =
							CDtMessageDataCommon.CreateBrowserMessageData(
								ex,
								"MG_FLV_0099",
								errorCode);

						m_resultData.Result = DtResultType.Failure;
						m_resultData.ErrorType = DtResultErrorType.Warning;
						m_resultData.ErrorMessageData = messageData;
						throw new CDtCabinetBusinessWorkerException();
					}
				}
			}
		}
        
        /// <summary>
        /// 拡張子を除くファイル名が同じファイルが保存先フォルダに存在するかチェックを行います。
        /// </summary>
        /// <remarks>ファイル拡張子を除くファイル名で比較を行います。</remarks>
        /// <param name="i_fileName">保存ファイル名(ファイル名には_kakucyouji(拡張子)が含まれる</param>
        /// <param name="i_selectedPath">選択されたファイルのパス</param>
        /// <returns>存在する場合はtrue</returns>
        private bool isExistFileNameWithoutExtension(string i_fileName, string i_selectedPath)
        {
            bool retVal = false;
            try
            {
                // Runs only for cabinets that are neither check-in managed nor direct-reference;
                // for all others it returns false.
                if (!(Cabinet.CheckinManagement || Cabinet.FileDirectReference))
                {
                    if (String.IsNullOrEmpty(i_fileName) || String.IsNullOrEmpty(i_selectedPath))
                    {
                        return retVal;
                    }
                    string selectFileName = Path.GetFileNameWithoutExtension(i_fileName);
                    // Cuts selectedPath at the last slash to get the parent folder, for example
                    // /Docs/a.txt becomes /Docs. A path without a slash makes Remove throw
                    // ArgumentOutOfRangeException, which the ArgumentException catch turns into
                    // false.
                    string itemPath = i_selectedPath.Remove(i_selectedPath.LastIndexOf("/", StringComparison.OrdinalIgnoreCase));

                    string continueKey = null;
                    IList<CDtItem> itemManagements = new Collection<CDtItem>();
                    // Lists the parent folder in a single call, limited to the cabinet's
                    // ItemListMaxCount.
                    foreach (var fileManagement in Cabinet.GetItemList(CDtCommonDataUtility.CreateItem(itemPath, DtItemType.FOLDER), Cabinet.ExtensionProperties, null, Cabinet.ItemListMaxCount, ref continueKey, ref itemManagements))
                    {
                        // An exact name match is skipped, because that case belongs to the
                        // overwrite check and not to this stem check.
                        if (i_fileName.Equals(fileManagement.FileLeafName, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }

                        if (!fileManagement.FileType.Equals(DtItemType.FOLDER))
                        {
                            if (Path.GetFileNameWithoutExtension(fileManagement.FileLeafName).Equals(selectFileName, StringComparison.OrdinalIgnoreCase))
                            {
                                retVal = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch (CIwException ex)
            {
                // Lookup errors count as no conflict, so a failed listing does not block the save.
                CDtDefines.Logger.LogErrorException(ex);

                retVal = false;
            }
            catch (ArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                retVal = false;
            }
            return retVal;
        }
		#endregion
	}

	#endregion  ［クラス］
}
