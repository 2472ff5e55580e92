/*
 * Runs the creation of one send button on a background worker. The DoWork handler calls the
 * settings wizard through LogicViewModel.Agent.Invoke at Normal dispatcher priority and waits for
 * its result. If the wizard succeeds, the handler prepares the new button's hot folder, appends
 * the button to the input bar list XML and finalizes the hot folder, in that order. Whatever
 * happens, it stores a CDtResultData in DoWorkEventArgs.Result. The field m_errorMessageMW is
 * shared between the steps: each step sets the error code that is used if a later exception is
 * caught. The file also holds a lazily created logger used by these commands.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security;
using System.Windows.Threading;
using System.Xml;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Backend.CustomMenu;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using System.ComponentModel;
namespace Selnevel.elroVo.Browser.Command.Input
{
	/// <summary>
	/// 送信ボタンを新規作成するスレッド用クラス
	/// </summary>
	public class CDtCreateSendButtonBusinessWorker : CDtSBSettingBusinessWorkerBase
	{
		#region フィールド

		/// <summary>
		///  MWで保持しているエラー情報表示日時用エラーコード
		/// </summary>
		private string m_errorMessageMW;

		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtCreateSendButtonBusinessWorker()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null );
				// The handler is attached before any work starts, so RunWorkerAsync on this
				// instance always runs the create flow.
				this.DoWork += this.doWorkCreateSendButtonEventHandler;
				CDtCustomMenuButton cmb = new CDtCustomMenuButton();
				AddButtonInfo abi = new AddButtonInfo();
				CDtSBSettingSendButtonData ssbd = new CDtSBSettingSendButtonData();
				CDtSBSettingButtonSpecInformation sbsi = new CDtSBSettingButtonSpecInformation();
				// Fresh, empty registration objects for every worker; the wizard fills
				// SendButtonData and marks it as a creation.
				this.SendRegisterInformation = new CDtSBSettingRegisterInformation( cmb, abi, ssbd, sbsi );

				this.m_errorMessageMW = null;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null );
			}
		}
		#endregion

		#region Private メソッド

		/// <summary>
		/// 子スレッド処理
		/// </summary>
		/// <param name="i_sender">呼び出し元クラスの参照型パラメータ</param>
		/// <param name="i_e">子スレッドに渡す引数</param>
		/// <remarks>
		/// 送信ボタン作成ダイアログを表示し、ホットフォルダの作成と送信ボタン情報ファイルの更新を行う
		/// </remarks>
		private void doWorkCreateSendButtonEventHandler( object i_sender, DoWorkEventArgs i_e )
		{
			CDtResultData rslt = null;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null );

				rslt = new CDtResultData( );

				// 送信ボタン作成ダイアログを表示させて登録用データを取得する（ユーザ操作）
				CDtCreateSendButtonBusinessWorker.CreateSendButtonEventHandlerDelegate worker = new CreateSendButtonEventHandlerDelegate( createSendButtonEventHandler );
				// The wizard result comes back as object and is cast; only its Result and
				// ErrorMessageData are used unless it is Success.
				CDtResultData rsltButtonCreate = LogicViewModel.Agent.Invoke( DispatcherPriority.Normal, worker, i_sender, new Object[]{ i_e } ) as CDtResultData;

				if( DtResultType.Success.Equals( rsltButtonCreate.Result ) )
				{
					// 送信ボタン作成処理（バックエンド）
					try
					{
						// HOTFOLDER_FILE_INFO.xml, SEND_BUTTON_FILE_INFO.xmlの更新 #129411: async後、待たないで次の処理を行ってしまうのでその解消
						m_errorMessageMW = "004";
						// The wizard returns the new button's settings as DetailData; their UUID
						// names the device folder.
						CDtSBSettingSendButtonData newButtonData = rsltButtonCreate.DetailData as CDtSBSettingSendButtonData;
						// Built as the source folder without a trailing separator, then one
						// separator, the device folder header and the UUID. This keeps a source
						// path that ends in a separator from producing a doubled separator.
						string targetDirectory = CDtBrowserPathUtility.RemoveLastSeparatorChars( CDtSBSettingSendDataConstants.GetSourceFolderPath( newButtonData ) ) + Path.DirectorySeparatorChar + CDtBrowserDataFileConstants.DEVICE_FOLDER_NAME_HEADER + newButtonData.InputButtonUuid;

						// Create "hotfolderControlFile" describing property of folders control
						rslt = CDtHotFolderConstants.PresetHotFolder( targetDirectory, string.Empty, DtHotFolderType.Send );
						// On failure the result returned by PresetHotFolder is kept and only its
						// error type and message are replaced. The early return skips the copy at
						// the end, so this error reaches the caller.
						if( !DtResultType.Success.Equals( rslt.Result ) )
						{
							m_errorMessageMW = "002";
							rslt.ErrorType = DtResultErrorType.Error;
							rslt.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData( "MG_BRW_0001", CDtBrowserErrorCodeManager.Instance.GetProperty( m_errorMessageMW ) );
							return;
						}

						// 送信ボタン情報をファイルに追加
						XmlElement addSendButtonInfo = appendSendButtonInformationToFile( newButtonData );

						// Rename "hotfolderControlFile" describing property of folders control
						rslt = CDtHotFolderConstants.PostsetHotFolder( targetDirectory );
						// Reached only after the list file was written, so a failure here reports
						// code 003 with the list already updated.
						if( !DtResultType.Success.Equals( rslt.Result ) )
						{
							m_errorMessageMW = "003";
							rslt.Result = DtResultType.Error;
							rslt.ErrorType = DtResultErrorType.Error;
							rslt.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData( "MG_BRW_0001", CDtBrowserErrorCodeManager.Instance.GetProperty( m_errorMessageMW ) );
							return;
						}

						// 送信ボタンコントロール設定
						rslt.DetailData = addSendButtonInfo;
					}
					catch( IOException e )
					{
						// The message code is whatever m_errorMessageMW holds at the throw.
						// Example: an UnauthorizedAccessException inside
						// appendSendButtonInformationToFile sets 022 there and is reported with
						// 022. The same exception from PresetHotFolder keeps the earlier 004.
						CDtDefines.Logger.LogErrorException( e );
						rslt.Result = DtResultType.Error;
						rslt.ErrorType = DtResultErrorType.Error;
						rslt.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData( "MG_SND_0009", CDtBrowserErrorCodeManager.Instance.GetProperty( m_errorMessageMW ) );
						return;
					}
					catch( UnauthorizedAccessException e )
					{
						CDtDefines.Logger.LogErrorException( e );
						rslt.Result = DtResultType.Error;
						rslt.ErrorType = DtResultErrorType.Error;
						rslt.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData( "MG_SND_0009", CDtBrowserErrorCodeManager.Instance.GetProperty( m_errorMessageMW ) );
						return;
					}
					catch( NotSupportedException e )
					{
						CDtDefines.Logger.LogErrorException( e );
						rslt.Result = DtResultType.Error;
						rslt.ErrorType = DtResultErrorType.Error;
						rslt.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData( "MG_SND_0009", CDtBrowserErrorCodeManager.Instance.GetProperty( m_errorMessageMW ) );
						return;
					}
					catch( SecurityException e )
					{
						CDtDefines.Logger.LogErrorException( e );
						rslt.Result = DtResultType.Error;
						rslt.ErrorType = DtResultErrorType.Error;
						rslt.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData( "MG_SND_0009", CDtBrowserErrorCodeManager.Instance.GetProperty( m_errorMessageMW ) );
						return;
					}catch( InvalidOperationException e )
					{
						CDtDefines.Logger.LogErrorException( e );
						rslt.Result = DtResultType.Error;
						rslt.ErrorType = DtResultErrorType.Error;
						rslt.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData( "MG_SND_0009", CDtBrowserErrorCodeManager.Instance.GetProperty( m_errorMessageMW ) );
						return;
					}
				}

				// On the success path this copies Success again and replaces the message data with
				// the wizard's. When the wizard did not succeed, the fresh result takes the
				// wizard's outcome and has no DetailData.
				rslt.Result = rsltButtonCreate.Result;
				rslt.ErrorMessageData = rsltButtonCreate.ErrorMessageData;
			}
			finally
			{
				// Set in finally so every return path, including the error returns above, hands a
				// result to the completion handler.
				i_e.Result = rslt;
				CDtDefines.Logger.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", rslt.Result );
			}
		}

		/// <summary>
		/// 送信ボタン情報ファイルの更新処理
		/// </summary>
		private XmlElement appendSendButtonInformationToFile( CDtSBSettingSendButtonData i_sendButtonData )
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null );

				#region ファイルの存在チェックと最新化
				String fileName = CDtHotFolderConstants.INPUT_BAR_LIST_XML_FILE;
				// The list file's parent directory is created when missing, so the file can be
				// created below.
				DirectoryInfo parent = Directory.GetParent( fileName );
				if( !Directory.Exists( parent.FullName ) )
				{
					CDtDefines.Logger.LogComment( 15u, "CreateDirectory:{0} at {1}", parent.FullName, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
					Directory.CreateDirectory( parent.FullName );
				}

				// A missing file is created as an indented UTF-8 document whose only content is an
				// empty InputButtons root with an empty xmlns attribute.
				if( !File.Exists( fileName ) )
				{
					using( XmlTextWriter writer = new XmlTextWriter( fileName, System.Text.Encoding.UTF8 ) )
					{
						writer.Formatting = Formatting.Indented;
						writer.WriteStartDocument();
						writer.WriteStartElement( "InputButtons" );
						writer.WriteAttributeString( "xmlns", "" );
						writer.WriteString( "" );
						writer.WriteEndElement();
						writer.WriteEndDocument();
					}
				}

				#endregion

				// 読み込みような変数
				XmlDocument inputBarListDocument = LogicViewModel.InputBarManager.SendButtonDocument as XmlDocument;
				// Appending uses the input bar manager's in-memory send button document, not the
				// file just checked. If that document is not an XmlDocument, nothing is appended
				// and null becomes the result's DetailData.
				if( inputBarListDocument != null )
				{
					return CDtHotFolderConstants.WriteInputBarListXml( i_sendButtonData, inputBarListDocument ) as XmlElement;
				}

				return null;
			}
			catch( IOException e )
			{
				CDtDefines.Logger.LogErrorException( e );
				m_errorMessageMW = "021";
				// Each catch records a step-specific error code before rethrowing with throw; the
				// stack trace is kept, and the caller turns the code into the message it shows.
				throw;
			}
			catch( UnauthorizedAccessException e )
			{
				CDtDefines.Logger.LogErrorException( e );
				m_errorMessageMW = "022";
				throw;
			}
			catch( NotSupportedException e )
			{
				CDtDefines.Logger.LogErrorException( e );
				m_errorMessageMW = "024";
				throw;
			}
			catch( SecurityException e )
			{
				CDtDefines.Logger.LogErrorException( e );
				m_errorMessageMW = "025";
				throw;
			}
			catch( InvalidOperationException e )
			{
				CDtDefines.Logger.LogErrorException( e );
				m_errorMessageMW = "026";
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null );
			}
		}

		/// <summary>
		///  送信ボタン作成ハンドラ
		/// </summary>
		///  <param name="i_sender">呼び出し元クラスの参照型パラメータ</param>
		///  <param name="i_e">送信ボタン作成に渡す引数</param>
		/// <returns>>送信ボタン作成処理の結果</returns>
		private CDtResultData createSendButtonEventHandler( object i_sender, DoWorkEventArgs i_e )
		{
			CDtResultData rslt = new CDtResultData();

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null );

				// The shared registration data is flagged as a creation before the wizard reads
				// it.
				SendRegisterInformation.SendButtonData.IsCreate = true;

				// showWizard receives the empty result and returns the one that is used.
				rslt = this.showWizard( rslt );
			}
			catch( ApplicationException e )
			{
				CDtDefines.Logger.LogErrorException( e );
				rslt.Result = DtResultType.Error;
				rslt.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData( "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty( "031" ) );
			}
			catch( SystemException e )
			{
				CDtDefines.Logger.LogErrorException( e );
				rslt.Result = DtResultType.Error;
				rslt.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData( "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty( "032" ) );
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null );
			}

			return rslt;
		}

		#endregion

		#region デリゲート
		/// <summary>
		/// Matches createSendButtonEventHandler's signature so the method can be passed to
		/// Agent.Invoke as a delegate.
		/// </summary>
		private delegate CDtResultData CreateSendButtonEventHandlerDelegate( object i_sender, DoWorkEventArgs i_e );
		#endregion
	}

	/// <summary>
	/// iW-DT設定用ログ基盤クラス。
	/// </summary>
	internal static class CDtDefines
	{

		#region 公開フィールド
		/// <summary>
		/// ログ出力クラス
		/// </summary>
		public static CIwLogger Logger
		{
			get
			{
				// The logger named "MCI" is fetched on first access and the same instance is
				// returned afterwards.
				if( null == s_logger )
				{
					s_logger = CIwLogManager.GetLogger( "MCI" );
				}
				return s_logger;
			}
		}
		#endregion

		#region 非公開フィールド
		private static CIwLogger s_logger = null;
		#endregion
	}

}
