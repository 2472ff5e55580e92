//--------------------------------------------------------------- 
// 機能：エラー発生時の処理
//--------------------------------------------------------------- 
using System;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.Editor.Variable.Common.Exception;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.PDF
{
	/// <summary>可変エラーの共通処理クラス</summary>
	public class CDtPDFError
	{
		#region member variable

		/// <summary>テキストを生成できなかった場合のコールバック</summary>
		private TellCreateTextExceptionHandler m_cbCreateTextException;

		/// <summary>画像出力できなかった場合のコールバック</summary>
		private TellExportImageExceptionHandler m_cbImageException;

		#endregion

		#region property

		/// <summary>
		/// テキストを生成できなかった場合のコールバックを取得／設定する
		/// </summary>
		public TellCreateTextExceptionHandler CallbackCreateTextException
		{
			get { return this.m_cbCreateTextException; }
			// The callbacks are only stored here. This class does not invoke them itself.
			set { this.m_cbCreateTextException = value; }
		}
		/// <summary>
		/// 画像出力できなかった場合のコールバックを取得／設定する
		/// </summary>
		public TellExportImageExceptionHandler CallbackImageException
		{
			get { return this.m_cbImageException; }
			set { this.m_cbImageException = value; }
		}

		#endregion

		#region public method

		/// <summary>
		/// CPWrapperからスローされる例外をハンドルする
		/// </summary>
		/// <param name="e_Wrapper">ラッパーメソッドから送出された例外オブジェクト</param>
		public static void SupportCPDFLAPIException( Exception e_Wrapper )
		{
			// A null argument raises CDtArgumentException, not a NullReferenceException.
			if ( e_Wrapper == null ) {
				throw new CDtArgumentException(
				  "e_Wrapper" ,
				  "VRL" ,
				  System.Reflection.MethodInfo.GetCurrentMethod() ) ;
			}

			// 内部エラーがあれば 内部エラーを送出する
			if ( e_Wrapper.InnerException != null ) {
				// Both branches throw, so the method never returns normally. The inner exception
				// is thrown in preference to the wrapper. Throwing an existing exception object
				// with throw e resets its stack trace to this point.
				throw e_Wrapper.InnerException ;
			} else {
				// 例外を送出する
				throw e_Wrapper ;
			}
		}

		/// <summary>iW3が返すCIwApiExceptionから、エラーコードを取り出す
		/// </summary>
		/// <param name="i_e_Wrapper">SuppoerCPDFLAPIExceptionが捕捉したエラー</param>
		/// <param name="o_ErrorCode">iw3から渡されるエラーコード</param>
		/// <returns>CIwAPIException型ならtrue、違うならfalse</returns>
		[System.CLSCompliant( false )]
		public static bool GetCPDFLErrorCode( Exception i_e_Wrapper , ref IwErrorCode o_ErrorCode )
		{
			bool l_ret = false ;

			// A null argument raises CDtArgumentException before the inner exception is examined.
			if ( i_e_Wrapper == null ) {
				throw new CDtArgumentException(
				  "i_e_Wrapper" ,
				  "VRL" ,
				  System.Reflection.MethodInfo.GetCurrentMethod() ) ;
			}
			// Only the inner exception is examined, and the type must match exactly, so a subclass
			// of CIwAPIException returns false.
			if ( ( i_e_Wrapper.InnerException != null ) &&
				 ( i_e_Wrapper.InnerException.GetType()
				   == typeof( CIwAPIException ) ) ) {
				CIwAPIException l_e_CPDFLAPIException
				  = ( CIwAPIException ) i_e_Wrapper.InnerException ;
				// The error code is written only on a match. Otherwise the ref argument keeps the
				// value the caller passed in.
				o_ErrorCode = l_e_CPDFLAPIException.ErrorCode ;
				l_ret = true ;
			}
			return ( l_ret ) ;
		}

		#endregion
	}
}
