/*
 * Uploads files from a watched folder into a document library through a protocol handler taken
 * from the cabinet, then checks them in, moves them aside or deletes them locally. AutoUpload
 * first connects on its own STA thread via connectLibrary. It then tries the upload in a loop,
 * renaming on duplicates, and maps every other failure to a result code, a move into the error
 * folder, an invalid watch status or a thrown CDtConnectFailedException. The upload leaves the
 * protocol handler data, cabinet capability, final destination name and connect result in fields.
 * AutoCheckin and Disconnect read those fields, so they only make sense after AutoUpload has run.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Language;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.HotFolder.AutoImport
{
	/// <summary>
	/// 自動取り込みクラス
	/// </summary>
	public class CDtHotFolderAutoImport
	{
		#region フィールド変数
		/// <summary>
		/// ログをとるクラス
		/// </summary>
		private CIwLogger m_logger = CIwLogManager.GetLogger("MHA");
		/// <summary>
		/// キャビネットクラス
		/// </summary>
		private CDtHotFolderCabinet m_cabinet = null;
		/// <summary>
		/// リトライ回数
		/// </summary>
		private UInt32 m_retryCount = 0;
		/// <summary>
		/// キャビネット能力クラス
		/// </summary>
		private CDtCabinetCapability m_cabinetCapability = null;
		/// <summary>
		/// ProtocolHandlerデータクラス
		/// </summary>
		private CDtProtocolHandlerData m_protocolHandlerData = null;

		/// <summary>
		/// Set on the connect thread by connectLibrary and read by AutoUpload's catch blocks to
		/// choose between rethrowing and skipping the file. If the library was already connected,
		/// connectLibrary returns before touching it, so it keeps its value from an earlier call.
		/// </summary>
		private bool m_connectResult = false;

		/// <summary>
		/// Item location of the last successful upload, either the requested name or the name the
		/// server chose on rename; AutoCheckin builds its item from it and it is null until an
		/// upload succeeds.
		/// </summary>
		private string m_destinationFileName = null;

		#endregion

		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_cabinet">キャビネットクラス</param>
		/// <param name="i_retryCount">リトライ回数</param>
		[CLSCompliant(false)]
		public CDtHotFolderAutoImport(CDtHotFolderCabinet i_cabinet, UInt32 i_retryCount)
		{
			m_cabinet = i_cabinet;
			// Bounds the protocol handler retry loop in AutoUpload: with 2, SetProtocolHandler is
			// called at most 3 times before the method gives up.
			m_retryCount = i_retryCount;
		}
		#endregion

		#region PublicMethod
		/// <summary>
		/// ファイル移動
		/// </summary>
		/// <param name="i_sourceFile">元ファイル</param>
		/// <param name="i_destinationFolder">移動先フォルダ</param>
		/// <returns>移動先ファイル</returns>
		public string FileMove(string i_sourceFile, string i_destinationFolder)
		{
			// Picks a free name under the destination folder, then moves the file there in two
			// steps via moveExecute. For the four file system exceptions caught below, it logs and
			// returns an empty string; other exceptions propagate. If the source file no longer
			// exists, moveExecute does nothing and the computed path is still returned.
			try
			{
				m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, i_destinationFolder);
				string destinationFile = null;
				destinationFile = string.Empty;
				destinationFile = this.getDestinationFileName(i_sourceFile, i_destinationFolder);
				this.moveExecute(i_sourceFile, destinationFile);
				this.m_logger.LogComment(15, "AutoMove src:{0} dst:{1}", i_sourceFile, destinationFile);
				return destinationFile;
			}
			catch (ArgumentException ae)
			{
				this.m_logger.LogComment(15, "fileName={0}", i_sourceFile);
				this.m_logger.LogErrorException(ae);
				return string.Empty;
			}
			catch (IOException ioe)
			{
				this.m_logger.LogComment(15, "fileName={0}", i_sourceFile);
				this.m_logger.LogErrorException(ioe);
				return string.Empty;
			}
			catch (UnauthorizedAccessException uae)
			{
				this.m_logger.LogComment(15, "fileName={0}", i_sourceFile);
				this.m_logger.LogErrorException(uae);
				return string.Empty;
			}
			catch (NotSupportedException nse)
			{
				this.m_logger.LogComment(15, "fileName={0}", i_sourceFile);
				this.m_logger.LogErrorException(nse);
				return string.Empty;
			}
			finally
			{
				this.m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, i_destinationFolder);
			}
		}

		/// <summary>
		/// ファイルアップロード
		/// </summary>
		/// <param name="i_sourceFileName">元ファイル</param>
		/// <param name="i_destinationFolder">移動先フォルダパス</param>
		/// <param name="i_errorFolderName">エラーフォルダパス</param>
		/// <returns>メソッド実行結果</returns>
		public DtHFUploadResult AutoUpload(string i_sourceFileName, string i_destinationFolder, string i_errorFolderName)
		{
			// Only the exceptions caught inside the loop are turned into results; the rest, and
			// the CDtConnectFailedException instances built here, leave the method after the
			// finally logs its end.
			try
			{
				m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, i_destinationFolder);

				// Numbering of renamed copies starts at 2, so the first rename of "a.txt" is "a
				// (2).txt".
				Int32 copyCount = 2;
				int retryCount = 0;
				string destinationFileName = null;
				String movedir = null;	// 最後に退避するディレクトリ
				String filename = null;
				String fileTitle = null;
				String fileExt = null;
				String destinationFolder = i_destinationFolder;
				CDtItem destinationItem = null;

				// 取り込み元のProtocolHandlerデータを取得
				m_protocolHandlerData = m_cabinet.GetProtocolHandler(destinationFolder);

				// NullならキャビッネットにProtocolHandlerを取得を命令
				while (m_protocolHandlerData == null)
				{
					// The count is checked after each fetch, before the loop condition tests the
					// fetched value; on giving up, the watch status is marked invalid and
					// FailureEndUpload is returned.
					m_cabinet.SetProtocolHandler();
					m_protocolHandlerData = m_cabinet.GetProtocolHandler(destinationFolder);
					retryCount++;

					// 指定回数を超えた場合、エラー終了
					if (retryCount > this.m_retryCount)
					{
						this.setWatchStatusInUpload(i_sourceFileName);
						return DtHFUploadResult.FailureEndUpload;
					}
				}

				// PH接続
				Thread thConnect = new Thread(connectLibrary);
				// The connect runs on a separate background STA thread, and Join blocks until
				// connectLibrary returns. This guarantees that m_connectResult and
				// IsConnectionProcessCanceled are written before the upload loop reads them.
				// Connect errors are swallowed on that thread and only surface through the
				// Connected check in the loop.
				thConnect.SetApartmentState(ApartmentState.STA);
				thConnect.IsBackground = true;
				thConnect.Start(m_protocolHandlerData);
				thConnect.Join();

				// アップロードするファイルがThumbs.dbだったらその場でファイルを移動して、メソッドを抜ける
				if (CDtBrowserUtility.IsTrushName(i_sourceFileName))
				{
					// The connect has already run by this point, so files filtered here still
					// cause a connection attempt; they go to the error folder under a free name
					// and the caller moves on to the next file.
					movedir = getDestinationFileName(i_sourceFileName, i_errorFolderName);

					moveExecute(i_sourceFileName, movedir);
					return DtHFUploadResult.FailureNextFile;
				}

				// Files matched by IsSeitonFaxConfigFileName are treated the same way as those
				// rejected by IsTrushName.
				if (CDtBrowserCheckUtility.IsSeitonFaxConfigFileName(i_sourceFileName, DtItemType.FILE))
				{
					movedir = getDestinationFileName(i_sourceFileName, i_errorFolderName);
					moveExecute(i_sourceFileName, movedir);
					return DtHFUploadResult.FailureNextFile;
				}

				// ファイル重複カウントの初期化
				retryCount = 0;

				copyCount = 2;

				//　Hotfolderに入っている取り込み元ファイル名を取り出す
				filename = Path.GetFileName(i_sourceFileName);
				// For "report.v2.pdf" the title is "report.v2" and the extension ".pdf"; both are
				// reused to build renamed copies.
				fileTitle = Path.GetFileNameWithoutExtension(filename);
				fileExt = Path.GetExtension(filename);

				// 取り込み先ファイル名を作成
				//　必要に応じて、末尾に"\"を追加する
				destinationFolder = CDtBrowserPathUtility.ConcatSeparator(destinationFolder);
				// Because ConcatSeparator leaves the folder ending in a separator, the plain
				// concatenation here and the rename format below need no separator of their own.
				destinationFileName = destinationFolder + filename;

				DtHFUploadResult result = DtHFUploadResult.Success;

				// Only CDtDuplicatedException continues the loop, with a new name each pass and no
				// upper bound; every other handled case sets result and breaks or throws. C# takes
				// the first matching catch, so the specific DMS handlers below take precedence
				// over the general CDtDMSException one.
				while (true)
				{
					try
					{
						// Upload前に接続状態をチェック
						if (!m_protocolHandlerData.ConnectionManager.Connected)
						{
							// A connection that failed on the connect thread is detected here and
							// routed to the credential handler below, which turns it into a
							// CDtConnectFailedException.
							throw CDtCredentialException.NewInstance("connect error");
						}

						// キャビネット容量チェック
						this.m_cabinetCapability = CDtProtocolHandlerHelper.GetCabinetCapability(m_protocolHandlerData.ProtocolHandler, destinationFolder);

						// Capability is refetched on every pass and kept both here, where
						// AutoCheckin reads RequireCheckout, and on the cabinet.
						m_cabinet.CabinetCapability = this.m_cabinetCapability;

						//　取り込み先ファイルのパス名を作成
						destinationItem = CDtCommonDataUtility.CreateItem(destinationFileName, DtItemType.FILE);

						// ファイルアップロードを実行する
						CDtProtocolHandlerHelper.Upload(this.m_cabinet, m_protocolHandlerData.ProtocolHandler, i_sourceFileName, destinationItem, false, true, null);
						this.m_logger.LogComment(15, "Upload src:{0} dst:{1}", i_sourceFileName, destinationFileName);

						retryCount = 0;

						// AutoCheckin checks in this exact location, so it must be set on every
						// success path.
						this.m_destinationFileName = destinationFileName;

						result = DtHFUploadResult.Success;
						break;
					}
					catch (CDtDuplicatedAndRenamedException ddre)
					{
						// The server stored the item under another name; its location replaces the
						// requested one so the check-in targets the renamed item.
						this.m_logger.LogComment(15,
							"File Duplicated and Renamed. NewFileName={0} at {1}",
							ddre.RenamedItemLocation,
							MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

						retryCount = 0;

						this.m_destinationFileName = ddre.RenamedItemLocation;

						result = DtHFUploadResult.Success;
						break;
					}
					catch (CDtDuplicatedException)
					{
						//iW_Desktopでは、取り込み先フォルダに重複ファイルが存在した際、ファイル名の末尾に(2)などを足すが当Hotfolderでは取り込み先フォルダのファイルとの重複ファイルエラーは発生させない
						//代わりにiW_Desktopではあり得ない、取り込み先フォルダからアップロードされた際の重複ファイルエラーを処理する。

						//重複があった場合、ファイル名を変える。
						destinationFileName = String.Format(
							CultureInfo.CurrentCulture,
							"{0}{1} ({2}){3}",
							destinationFolder,
							fileTitle,
							copyCount,
							fileExt);
						// Example: for "a.txt" into folder "F\", the first duplicate retries as
						// "F\a (2).txt", the next as "F\a (3).txt".
						copyCount++;

						this.m_logger.LogComment(15,
							"File Duplicated. NewFileName={0} at {1}",
							destinationFileName,
							MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
					}
					catch (CDtCredentialException e)
					{
						//通信エラー
						m_logger.LogComment(15, "Upload Error src:{0} dst:{1}", i_sourceFileName, destinationFileName);
						m_logger.LogErrorException(e);

						// The namespace of this class is the key passed to
						// CDtBrowserModuleIDManager to get the module ID for the thrown exception.
						string ns = new StackFrame(0).GetMethod().DeclaringType.Namespace;
						CDtConnectFailedException exception = null;
						// When m_connectResult is false, IsConnectionProcessCanceled tells which
						// failure happened: connectLibrary sets it when Connect returned false,
						// and leaves it untouched when Connect threw, which yields
						// ConnectionProcessFailed. When m_connectResult is true, the library did
						// connect, so the failure is reported as NoAuthority.
						if (m_connectResult == false)
						{
							if (m_protocolHandlerData.IsConnectionProcessCanceled == true)
							{
								exception = new CDtConnectFailedException(
								"Connection Processing Canceled.",
								CDtBrowserModuleIDManager.Instance.GetProperty(ns),
								(int)UploadFailedReason.ConnectionProcessCanceled);
							}
							else
							{
								exception = new CDtConnectFailedException(
								"Connection Processing Failed.",
								CDtBrowserModuleIDManager.Instance.GetProperty(ns),
								(int)UploadFailedReason.ConnectionProcessFailed);
							}
						}
						else//mirrowerエラーならMHAを終了したい。
						{
							exception = new CDtConnectFailedException(
								"No Uploaded Authority.",
								CDtBrowserModuleIDManager.Instance.GetProperty(ns),
								(int)UploadFailedReason.NoAuthority);
						}
						// Throwing from a catch ends the loop and the method; the caller receives
						// the reason code rather than a DtHFUploadResult.
						throw exception;
					}
					catch (CDtNetworkFolderUnReadyException cndfure)
					{
						this.m_logger.LogComment(15, "fileName={0}", i_sourceFileName);
						this.m_logger.LogErrorException(cndfure);
						// With a connection made in this call, the error is rethrown to the
						// caller. Otherwise the watch status is marked invalid and the file is
						// skipped without a message.
						if (m_connectResult == true)
						{
							throw;
						}
						else
						{
							this.setWatchStatusInUpload(i_sourceFileName);
							result = DtHFUploadResult.FailureNoMsgNextFile;
							break;
						}
					}
					catch (CDtUnauthorizedAccessException cduae)
					{
						// setWatchStatusInUpload invalidates the watched folder two levels above
						// the source file; the upload is abandoned and the caller goes on to the
						// next file.
						this.m_logger.LogComment(15, "fileName={0}", i_sourceFileName);
						this.m_logger.LogErrorException(cduae);
						this.setWatchStatusInUpload(i_sourceFileName);
						result = DtHFUploadResult.FailureNextFile;
						break;
					}
					catch (CDtAccessDeniedException cade)
					{
						this.m_logger.LogComment(15, "fileName={0}", i_sourceFileName);
						this.m_logger.LogErrorException(cade);
						if (m_connectResult == true)
						{
							throw;
						}
						else
						{
							this.setWatchStatusInUpload(i_sourceFileName);
							result = DtHFUploadResult.FailureNoMsgNextFile;
							break;
						}
					}
					catch (CDtItemNotFoundException cinfe)
					{
						this.m_logger.LogComment(15, "fileName={0}", i_sourceFileName);
						this.m_logger.LogErrorException(cinfe);

						// A source file that still exists means the missing item is on the library
						// side, which is handled like the network and access cases above. A
						// vanished source just yields FailureNextFile. Both non-throwing branches
						// mark the watch status invalid.
						if (File.Exists(i_sourceFileName))
						{
							if (m_connectResult == true)
							{
								throw;
							}
							else
							{
								result = DtHFUploadResult.FailureNoMsgNextFile;
							}
						}
						else
						{
							result = DtHFUploadResult.FailureNextFile;
						}
						this.setWatchStatusInUpload(i_sourceFileName);
						break;
					}
					catch (CDtDataModifiedException cddme)
					{
						this.m_logger.LogComment(15, "fileName={0}", i_sourceFileName);
						this.m_logger.LogErrorException(cddme);
						this.setWatchStatusInUpload(i_sourceFileName);
						result = DtHFUploadResult.FailureNextFile;
						break;
					}
					catch (CDtArgumentException cae)
					{
						this.m_logger.LogComment(15, "fileName={0}", i_sourceFileName);
						this.m_logger.LogErrorException(cae);
						this.setWatchStatusInUpload(i_sourceFileName);
						result = DtHFUploadResult.FailureNextFile;
						break;
					}
					catch (CDtDMSArgumentException cdmseae)
					{
						this.m_logger.LogComment(15, "fileName={0}", i_sourceFileName);
						this.m_logger.LogErrorException(cdmseae);
						this.setWatchStatusInUpload(i_sourceFileName);
						result = DtHFUploadResult.FailureNextFile;
						break;
					}
					catch (CDtInvalidLicenseException cile)
					{
						this.m_logger.LogComment(15, "fileName={0}", i_sourceFileName);
						this.m_logger.LogErrorException(cile);
						this.setWatchStatusInUpload(i_sourceFileName);
						result = DtHFUploadResult.FailureNextFile;
						break;
					}
					catch (CDtAddressMaxLengthOverException cdtamloe)
					{
						this.m_logger.LogComment(15, "fileName={0}", i_sourceFileName);
						this.m_logger.LogErrorException(cdtamloe);
						// Name, length and size rejections move the file into the error folder
						// under a free name and skip it quietly; unlike the branches above, they
						// leave the watch status unchanged.
						movedir = getDestinationFileName(i_sourceFileName, i_errorFolderName);
						moveExecute(i_sourceFileName, movedir);
						result = DtHFUploadResult.FailureNoMsgNextFile;
						break;
					}
					catch (CDtInvalidItemNameException e)
					{
						this.m_logger.LogComment(15, "fileName={0}", i_sourceFileName);
						this.m_logger.LogErrorException(e);
						// Same handling as the address length case: move to the error folder, no
						// watch status change.
						movedir = getDestinationFileName(i_sourceFileName, i_errorFolderName);
						moveExecute(i_sourceFileName, movedir);
						result = DtHFUploadResult.FailureNoMsgNextFile;
						break;
					}
					catch (CDtInvalidTitleException e)
					{
						this.m_logger.LogComment(15, "fileName={0}", i_sourceFileName);
						this.m_logger.LogErrorException(e);
						movedir = getDestinationFileName(i_sourceFileName, i_errorFolderName);
						moveExecute(i_sourceFileName, movedir);
						result = DtHFUploadResult.FailureNoMsgNextFile;
						break;
					}
					catch (CDtTextMaxLengthOverException itc)
					{
						this.m_logger.LogComment(15, "fileName={0}", i_sourceFileName);
						this.m_logger.LogErrorException(itc);
						movedir = getDestinationFileName(i_sourceFileName, i_errorFolderName);
						moveExecute(i_sourceFileName, movedir);
						result = DtHFUploadResult.FailureNoMsgNextFile;
						break;
					}
					catch (CDtDMSRequestEntityTooLargeException e)
					{
						this.m_logger.LogComment(15, "fileName={0}", i_sourceFileName);
						this.m_logger.LogErrorException(e);
						movedir = getDestinationFileName(i_sourceFileName, i_errorFolderName);
						moveExecute(i_sourceFileName, movedir);
						result = DtHFUploadResult.FailureNoMsgNextFile;
						break;
					}
					catch (CDtNotSupportedLocationException cnsle)
					{
						this.m_logger.LogComment(15, "fileName={0}", i_sourceFileName);
						this.m_logger.LogErrorException(cnsle);
						this.setWatchStatusInUpload(i_sourceFileName);
						result = DtHFUploadResult.FailureNextFile;
						break;
					}
					catch (CDtNotSupportedItemException e)
					{
						this.m_logger.LogComment(15, "fileName={0}", i_sourceFileName);
						this.m_logger.LogErrorException(e);
						this.setWatchStatusInUpload(i_sourceFileName);
						result = DtHFUploadResult.FailureNextFile;
						break;
					}
					catch (CDtItemMaxCountOverException e)
					{
						this.m_logger.LogComment(15, "fileName={0}", i_sourceFileName);
						this.m_logger.LogErrorException(e);
						this.setWatchStatusInUpload(i_sourceFileName);
						result = DtHFUploadResult.FailureNextFile;
						break;
					}
					catch (CDtDMSException e)
					{
						// Catches remaining DMS errors not matched by a more specific handler
						// above.
						this.m_logger.LogComment(15, "fileName={0}", i_sourceFileName);
						this.m_logger.LogErrorException(e);
						this.setWatchStatusInUpload(i_sourceFileName);
						result = DtHFUploadResult.FailureNextFile;
						break;
					}
					catch (FileNotFoundException)
					{
						// The source disappeared during upload; it is only noted in the log, with
						// no error entry and no watch status change.
						this.m_logger.LogComment(15, "Upload FileNotFound src:{0} dst:{1}", i_sourceFileName, destinationFileName);
						result = DtHFUploadResult.FailureNoMsgNextFile;
						break;
					}
					catch (CDtLibraryNotFoundException e)
					{
						this.m_logger.LogComment(15, "fileName={0}", i_sourceFileName);
						this.m_logger.LogErrorException(e);
						// Library lookup failures are reported like a failed connection so the
						// caller handles them the same way as the credential path.
						string ns = new StackFrame(0).GetMethod().DeclaringType.Namespace;
						throw new CDtConnectFailedException(
							"Library Not Found.",
							CDtBrowserModuleIDManager.Instance.GetProperty(ns),
							(int)UploadFailedReason.ConnectionProcessFailed);
					}
					catch (CDtLibraryResolveTimeoutException e)
					{
						this.m_logger.LogComment(15, "fileName={0}", i_sourceFileName);
						this.m_logger.LogErrorException(e);
						string ns = new StackFrame(0).GetMethod().DeclaringType.Namespace;
						throw new CDtConnectFailedException(
							"Library Resolve Timeout.",
							CDtBrowserModuleIDManager.Instance.GetProperty(ns),
							(int)UploadFailedReason.ConnectionProcessFailed);
					}
				}
				return result;
			}
			finally
			{
				m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, i_destinationFolder);
			}
		}

		/// <summary>
		/// 自動チェックイン
		/// </summary>
		/// <param name="i_destinationFolder">取込先フォルダパス</param>
		public bool AutoCheckin(string i_destinationFolder)
		{
			// Depends on the fields that a successful AutoUpload leaves behind:
			// m_destinationFileName, m_cabinetCapability and m_protocolHandlerData. Every
			// exception is caught, so the method never throws. It returns true when the check-in
			// completes or is not needed, or when a CDtDMSPropertyException occurs.
			bool retBool = false;
			try
			{
				m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, i_destinationFolder);
				CDtItem checkinItem = CDtCommonDataUtility.CreateItem(m_destinationFileName, DtItemType.FILE);
				// When the cabinet requires checkout, the item is always checked in as a minor
				// version with an empty comment. Otherwise it is checked in only if it currently
				// has a checkout user.
				if (m_cabinetCapability.RequireCheckout)
				{
					CDtProtocolHandlerHelper.CheckIn(m_cabinet, m_protocolHandlerData.ProtocolHandler, checkinItem, DtVersionType.MINOR_UP, String.Empty);
					m_logger.LogComment(15, "CheckInItem:{0}", checkinItem.Location);
				}
				else
				{
					CDtFileItem folder = null;
					// A null result, including an item that is not a CDtFileItem, skips the
					// check-in but still counts as success.
					folder = CDtProtocolHandlerHelper.GetItem(m_protocolHandlerData.ProtocolHandler, null, null, checkinItem) as CDtFileItem;
					if (!(folder == null) && !String.IsNullOrEmpty(folder.CheckoutUser))
					{
						CDtProtocolHandlerHelper.CheckIn(m_cabinet, m_protocolHandlerData.ProtocolHandler, checkinItem, DtVersionType.MINOR_UP, String.Empty);
						m_logger.LogComment(15, "CheckInItem:{0}", checkinItem.Location);
					}
				}
				retBool = true;
			}
			catch (CDtDMSNotFoundException cdmsnfe)
			{
				m_logger.LogErrorException(cdmsnfe);
			}
			catch (CDtUnauthorizedAccessException cduae)
			{
				m_logger.LogErrorException(cduae);
			}
			catch (CDtAccessDeniedException cdade)
			{
				m_logger.LogErrorException(cdade);
			}
			catch (CDtItemNotFoundException cdinfe)
			{
				m_logger.LogErrorException(cdinfe);
			}
			catch (CDtArgumentException cdae)
			{
				m_logger.LogErrorException(cdae);
			}
			catch (CDtDMSArgumentException cdmsae)
			{
				m_logger.LogErrorException(cdmsae);
			}
			catch (CDtInvalidLicenseException cdile)
			{
				m_logger.LogErrorException(cdile);
			}
			catch (CDtDMSPropertyException cdmspe)
			{
				// A property error after the check-in call is treated as success, unlike every
				// other caught exception.
				retBool = true;
				m_logger.LogErrorException(cdmspe);
			}
			catch (CDtInvalidItemNameException cidine)
			{
				m_logger.LogErrorException(cidine);
			}
			catch (CDtInvalidVersionCommentException cdivce)
			{
				m_logger.LogErrorException(cdivce);
			}
			catch (CDtTextMaxLengthOverException ctmloe)
			{
				m_logger.LogErrorException(ctmloe);
			}
			catch (CDtAddressMaxLengthOverException damloe)
			{
				m_logger.LogErrorException(damloe);
			}
			catch (ThreadStartException e)
			{
				m_logger.LogErrorException(e);
			}
			catch (OutOfMemoryException e)
			{
				m_logger.LogErrorException(e);
			}
			catch (Exception e)
			{
				// Any other exception, including null fields left by a failed or skipped upload,
				// is logged and yields false.
				m_logger.LogErrorException(e);
			}
			finally
			{
				m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, i_destinationFolder);
			}
			return retBool;
		}

		/// <summary>
		/// ファイル削除
		/// </summary>
		/// <param name="i_removeFileName">削除するファイル</param>
		public void RemoveFile(string i_removeFileName)
		{
			// deleteFile retries and swallows its own file system errors, so only the exceptions
			// it does not catch reach the caller.
			try
			{
				m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
				this.deleteFile(i_removeFileName);
			}
			finally
			{
				m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>
		/// 自動チェックインした時にdisposeする
		/// </summary>
		public void Disconnect()
		{
			// Resetting the cancel flag keeps a cancel from this connection from being read by the
			// next AutoUpload's credential error path.
			if (m_protocolHandlerData != null)
			{
				//DMSの接続をキャンセルするがmirrower以外の場合はcloseしてはいけない。AP自体が閉じてしまうため...
				this.m_protocolHandlerData.IsConnectionProcessCanceled = false;
				if (m_protocolHandlerData.ConnectionManager != null && m_protocolHandlerData.ConnectionManager.Connected)
				{
					try
					{
						//切断理由を（AccessExpire）とすることにより画面を閉じるだけで閉じない。
						m_protocolHandlerData.ConnectionManager.Disconnect(DtDisconnectReason.AccessExpire);

						// For libraries that IsSMBLibrary reports, the handler and connection
						// manager references are dropped and CanInitialize is set to true. Other
						// libraries keep them.
						if (CDtCommonFunctions.IsSMBLibrary(this.m_protocolHandlerData.LibraryData.ProtoclolHandlerAssemblyFile) == true)
						{
							m_protocolHandlerData.ConnectionManager = null;
							m_protocolHandlerData.ProtocolHandler = null;
							m_protocolHandlerData.CanInitialize = true;
						}
					}
					catch (Exception e)
					{
						// Disconnect errors are only logged, so the method never throws from the
						// disconnect step.
						this.m_logger.LogErrorException(e);
					}
				}
			}
		}

		#endregion

		#region PrivateMethod
		/// <summary>
		/// ファイル削除
		/// </summary>
		/// <param name="fileName">ファイル名</param>
		private void deleteFile(string fileName)
		{
			// Makes up to 3 attempts with a 500 ms pause after each of the first two failures.
			// After the third failure it logs, marks the watched folder invalid and returns
			// without throwing. A missing file returns at once without error.
			try
			{
				m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "File:{0}", fileName);
				int retry = 0;
				String movedir = String.Empty;

				while (true)
				{
					try
					{
						// Example: "C:\Hot\In\a.txt" gives "C:\Hot". Because this runs inside the
						// try, an ArgumentException from a malformed path is also retried.
						movedir = Path.GetDirectoryName(Path.GetDirectoryName(fileName));

						if (File.Exists(fileName))
						{
							m_logger.LogComment(15, "DeleteFile:{0} at {1}",
					   fileName,
					   MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

							//硬化時の対応（0byte保存時の対応)
							File.Delete(fileName);
						}
						return;
					}
					catch (ArgumentException ae)
					{
						retry = retry + 1;
						if (retry < 3)
						{
							Thread.Sleep(500);
							continue;
						}
						else
						{
							m_logger.LogComment(15, "fileName={0}", fileName);
							m_logger.LogErrorException(ae);
							CDtHotFolderConstants.SetWatchStatus(movedir, CDtHotFolderConstants.INVALID_WATCH_STATUS);
							return;
						}
					}
					catch (IOException ioe)
					{
						retry = retry + 1;
						if (retry < 3)
						{
							Thread.Sleep(500);
							continue;
						}
						else
						{
							m_logger.LogComment(15, "fileName={0}", fileName);
							m_logger.LogErrorException(ioe);
							CDtHotFolderConstants.SetWatchStatus(movedir, CDtHotFolderConstants.INVALID_WATCH_STATUS);
							return;
						}
					}
					catch (UnauthorizedAccessException uae)
					{
						retry = retry + 1;
						if (retry < 3)
						{
							Thread.Sleep(500);
							continue;
						}
						else
						{
							m_logger.LogComment(15, "fileName={0}", fileName);
							m_logger.LogErrorException(uae);
							CDtHotFolderConstants.SetWatchStatus(movedir, CDtHotFolderConstants.INVALID_WATCH_STATUS);
							return;
						}
					}
					catch (NotSupportedException nse)
					{
						retry = retry + 1;
						if (retry < 3)
						{
							Thread.Sleep(500);
							continue;
						}
						else
						{
							m_logger.LogComment(15, "fileName={0}", fileName);
							m_logger.LogErrorException(nse);
							CDtHotFolderConstants.SetWatchStatus(movedir, CDtHotFolderConstants.INVALID_WATCH_STATUS);
							return;
						}
					}
				}
			}
			finally
			{
				m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// ファイル移動
		/// </summary>
		/// <param name="sourceFile">移動元ファイル</param>
		/// <param name="destinationFile">移動先ファイル</param>
		private void moveExecute(string sourceFile, string destinationFile)
		{
			// Does nothing when the source is missing. Exceptions from File.Move propagate to the
			// caller: FileMove catches them, while AutoUpload's error folder moves do not.
			try
			{
				m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
					"Src:{0} Dst:{1}", sourceFile, destinationFile);

				if (File.Exists(sourceFile))
				{
					String filename = Path.GetFileName(sourceFile);
					String dstfilename = Path.GetFileName(destinationFile);

					// string.Equals is an ordinal, case-sensitive comparison, so "A.txt" and
					// "a.txt" count as different and take the rename step.
					if (!(filename.Equals(dstfilename)))
					{
						// ファイル置いてある場所取得
						String filedir = Path.GetDirectoryName(sourceFile);

						// 正規化
						Char sep = Path.DirectorySeparatorChar;

						// 最終退避先決定(元ファイルの存在するフォルダに置く)
						// 抽出したファイル名＋正規化した文字
						String destfile = filedir + sep.ToString() + dstfilename;

						// まずファイルとファイルの名前を変える。
						m_logger.LogComment(15, "MoveFile:{0} -> {1} at {2}",
							sourceFile,
							destfile,
							MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

						// Example: "C:\Hot\In\a.txt" to "C:\Err\a (2).txt" is first renamed to
						// "C:\Hot\In\a (2).txt" and then moved below. getDestinationFileName
						// checks that sibling name so this rename does not collide.
						File.Move(sourceFile, destfile);
						sourceFile = destfile;
					}
					m_logger.LogComment(15, "MoveFile:{0} -> {1} at {2}",
						sourceFile,
						destinationFile,
						MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

					File.Move(sourceFile, destinationFile);
				}
			}
			finally
			{
				m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 加工ファイル名作成
		/// </summary>
		/// <returns></returns>
		private string getDestinationFileName(string sourceFileName, string destinationFolder)
		{
			// The plain name is used when free. Otherwise " (n)" is appended from n = 2 until
			// neither the destination nor the same-named sibling in the source folder exists. That
			// sibling is the intermediate file moveExecute creates. On an ArgumentException,
			// whatever returnValue holds at that point is returned.
			string returnValue = string.Empty;
			try
			{
				Int32 copyCount = 2;
				string fileName = Path.GetFileName(sourceFileName);
				string fileTitle = Path.GetFileNameWithoutExtension(fileName);
				string fileExt = Path.GetExtension(fileName);

				// (ローカルから Browserへ)
				returnValue = destinationFolder + Path.DirectorySeparatorChar + fileName;

				//もし、重複していたら、末尾に(n)を付け足す感じで名前を変えていく。
				string srcpath = Path.GetDirectoryName(sourceFileName);
				string srcnewfile = null;

				// Example: "C:\Hot\In\a.txt" with "C:\Err\a.txt" present gives "C:\Err\a (2).txt",
				// or "(3)" if "C:\Err\a (2).txt" or "C:\Hot\In\a (2).txt" already exists.
				if (File.Exists(returnValue))
				{
					do
					{
						returnValue = String.Format(
							System.Threading.Thread.CurrentThread.CurrentCulture,
							"{0}{1}{2} ({3}){4}",
							destinationFolder,
							Path.DirectorySeparatorChar,
							fileTitle,
							copyCount,
							fileExt);

						srcnewfile = String.Format(
							System.Threading.Thread.CurrentThread.CurrentCulture,
							"{0}{1}{2} ({3}){4}",
							srcpath,
							Path.DirectorySeparatorChar,
							fileTitle,
							copyCount,
							fileExt);

						copyCount = copyCount + 1;
					} while (File.Exists(returnValue) || File.Exists(srcnewfile));
				}
			}
			catch (ArgumentException ae)
			{
				m_logger.LogErrorException(ae);
			}

			return returnValue;
		}

		/// <summary>
		/// 接続をvoidの別スレッドで
		/// </summary>
		/// <param name="data"></param>
		private void connectLibrary(Object data)
		{
			// Runs on the thread started by AutoUpload and swallows every exception after logging,
			// so failures never leave the thread. It returns early for a
			// non-CDtProtocolHandlerData argument, when both handler and manager are null, or when
			// already connected.
			try
			{
				m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				// 多言語リソース取得に必要な情報を(この機能で保持しているスレッド固有データに)セット
				setLocalizeData();

				CDtProtocolHandlerData protocolHandlerData = data as CDtProtocolHandlerData;
				if (protocolHandlerData == null)
				{
					return;
				}

				// ProtocolHandler が生成されていること
				if ((protocolHandlerData.ProtocolHandler == null) &&
					(protocolHandlerData.ConnectionManager == null))
				{
					return;
				}

				// Library に未接続であること
				if (protocolHandlerData.ConnectionManager.Connected)
				{
					return;
				}
				// Cleared before Connect so that a throwing Connect leaves it false rather than
				// carrying over an earlier success.
				m_connectResult = false;
				// Library に接続
				m_connectResult = protocolHandlerData.ConnectionManager.Connect(null);
				if (m_connectResult == false)
				{
					// This flag lets AutoUpload's credential handler report a cancel instead of a
					// plain connection failure.
					protocolHandlerData.IsConnectionProcessCanceled = true;
				}
				return;
			}
			catch (CDtLibraryConnectionException cdlce)
			{
				m_logger.LogErrorException(cdlce);
				return;
			}
			catch (WebException webe)
			{
				m_logger.LogErrorException(webe);
				return;
			}
			catch (Exception e)
			{
				m_logger.LogErrorException(e);
				return;
			}
			finally
			{
				m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// localizeする必要があるのでスレッドの管理言語を見る。
		/// </summary>
		private void setLocalizeData()
		{
			// Called inside connectLibrary's try, so a locale code CultureInfo rejects skips the
			// connect and is only logged there.
			try
			{
				this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				string cultureCode = CIwLanguage.GetCurrentLocale().LocaleCode;
				if (String.IsNullOrEmpty(cultureCode))
				{
					// An empty code from the current language setting falls back to the product's
					// original locale string.
					cultureCode = CIwAppEnvironment.GetProductInfo().OriginalLocaleString;
				}
				this.m_logger.LogComment(15, "EnglishName = {0}", Thread.CurrentThread.CurrentUICulture.EnglishName);
				this.m_logger.LogComment(15, "Culture = {0}", cultureCode);

				// Only the UI culture of the current thread, the connect thread, is changed; the
				// calling thread keeps its own.
				Thread.CurrentThread.CurrentUICulture = new CultureInfo(cultureCode);
			}
			finally
			{
				this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// エラーフォルダにファイルが置かれたときにwatchstatusをinvalidに変更
		/// </summary>
		/// <param name="i_fileName">エラーフォルダに置かれたファイル名</param>
		private void setWatchStatusInUpload(string i_fileName)
		{
			try
			{
				this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
					"File={0}", i_fileName);

				// Example: for "C:\Hot\In\a.txt" the status of "C:\Hot" is set invalid, the same
				// folder deleteFile marks when it gives up.
				CDtHotFolderConstants.SetWatchStatus(Path.GetDirectoryName(Path.GetDirectoryName(i_fileName)), CDtHotFolderConstants.INVALID_WATCH_STATUS);
			}
			finally
			{
				this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}
		#endregion
	}
}
