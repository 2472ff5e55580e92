/*
 * Waits for the writer library to finish a print job and turns the outcome into a conversion
 * result and error code for the Office converters derived from this class. WaitWriterFinished
 * polls the shared CDtWriterLibraryController singleton after a derived class has started
 * printing. ExceptionOperationOpenFile maps an open or save failure to the window message that is
 * sent next. ConvertPDF is left for each Office-specific subclass. The result and ErrorCode set
 * here are what those subclasses return to their callers.
 */
using Selnevel.iW.Common.Library.Log;
using System.Runtime.Remoting;

namespace Selnevel.elroVo.Writer.FileConvert
{
	/// <summary>
	/// Base class for converters that print a document through its Office application and wait for
	/// the writer output. Derived classes implement ConvertPDF and call WaitWriterFinished after
	/// each print request.
	/// </summary>
	internal abstract class CDtApplicationConverter : CDtFileConverter
	{
		#region フィールド

		/// <summary>
		/// Set to null in the constructor; no code in this class sets it to anything else.
		/// </summary>
		CDtMessageReceiverWindow m_windowMessageReceiver;

		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		internal CDtApplicationConverter( )
		{
			CDtDefines.LOGGER.LogLocalFunctionStart( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name );
			//--------------------------
			//	Initialize
			//--------------------------
			m_windowMessageReceiver = null;

			//--------------------------
			//	Logging
			//--------------------------
			CDtDefines.LOGGER.LogLocalFunctionEnd( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name );
		}

		#endregion
		#region 内部メソッド

		/// <summary>
		/// Wrap the Writer's application to process PrintThread message
		/// </summary>
		/// <returns>処理結果</returns>
		protected DtFileConvertResult WaitWriterFinished()
		{
			// Starts as Failure, so if an exception leaves the loop early, the finally block logs
			// Failure.
			DtFileConvertResult result = DtFileConvertResult.Failure;
			//--------------------------
			//	Logging
			//--------------------------
			CDtDefines.LOGGER.LogLocalFunctionStart( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name );

			try
			{
				result = DtFileConvertResult.Failure;

				// Each pass takes one of two branches depending on bishaca; the only exit is the
				// break in the WrapFunction branch.
				while( true )
				{
					// In this branch DoFunction runs and wrapped exceptions are raised, but result
					// is not changed.
					if( bishaca == 0 )
					{
						CDtWriterLibraryController.Instance.DoFunction();
						//--------------------------
						//	Wrap Exceptions
						//--------------------------
						CDtWriterLibraryController.Instance.WrapFunctionWrapException();
					}
					else
					{
						//--------------------------
						//	Wrap Function
						//--------------------------
						result = CDtWriterLibraryController.Instance.WrapFunction( CDtCommon.DEFAULT_THREAD_SLEEP_INTERVAL_1 );

						//--------------------------
						//	Wrap Exceptions
						//--------------------------
						CDtWriterLibraryController.Instance.WrapFunctionWrapException();

						// Success from WrapFunction means "still running". Cancel, Timeout or any
						// other value ends the wait and is handled below.
						if (DtFileConvertResult.Success != result)
						{
							break;
						}
					}
				}

				// Cancel asks the writer library to abort; the Cancel result is then returned as
				// it is.
				if( result == DtFileConvertResult.Cancel )
				{
					//--------------------------
					//	Cancel Writer Function
					//--------------------------
					CDtWriterLibraryController.Instance.WrapFunctionCancel( );
				}
				else if( result == DtFileConvertResult.Timeout )
				{
					// On Timeout the returned result stays Timeout and only ErrorCode is set.
					ErrorCode = DtFileConvertErrorResult.Timeout;
				}
				else
				{
					// Any other exit value is replaced by the controller's own final result and
					// error code, so the caller sees what the library recorded.
					result = CDtWriterLibraryController.Instance.iDtResult;
					ErrorCode = CDtWriterLibraryController.Instance.iDtConvertErrorResult;
				}
			}
			finally
			{
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogLocalFunctionEnd( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name , "Return = {0} : Result2 = {1}" , result , ErrorCode );
			}

			return result;
		}

		#endregion

		#region 抽象メソッド

		/// <summary>
		/// PDFの作成
		/// </summary>
		/// <returns></returns>
		internal abstract DtFileConvertResult ConvertPDF();

		#endregion

		#region Protectradメソッド

		/// <summary>
		/// オフィス入力ファイルアクセス例外操作
		/// </summary>
		/// <param name="i_function">処理内容</param>
		/// <param name="i_result">処理結果</param>
		/// <param name="i_command">コマンドライン</param>
		/// <param name="i_output">エラー情報</param>
		/// <returns>送信メッセージ</returns>
		protected int ExceptionOperationOpenFile(FunctionCode i_function, DtFileConvertResult i_result, string i_command, string i_output)
		{
			// The int value of a WriterLibraryMessageType for the caller to send.
			int returnMessage;

			CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

			try
			{
				//送信メッセージ
				returnMessage = (int)WriterLibraryMessageType.WM_CONVERT_ERROR;

				//解釈不可ファイルかどうか
				if(DtFileConvertResult.Other == i_result)
				{
					// Other means the file cannot be interpreted. It is logged with its command
					// line and output, and the end message is returned.
					CDtDefines.LOGGER.LogInformation("Open or Save Error function={0}, Command={1}, Output={2}", i_function, i_command, i_output);
					//解釈不可ファイルの場合：アプリケーションを終了する。
					//（WRITER_LIBRARY_MESSAGE_TYPE.WM_CONVERT_END）
					returnMessage = (int)WriterLibraryMessageType.WM_CONVERT_END;
				}
				else
				{
					// Every other result keeps WM_CONVERT_ERROR and is logged with the current
					// ErrorCode.
					CDtDefines.LOGGER.LogInformation("{0} {1} {2} function={3}, Command={4}, Output={5}" , "OperationOpenFile" , i_result , ErrorCode , i_function , i_command , i_output );
				}
			}
			finally
			{
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			return returnMessage;
		}

		#endregion
	}
}
