/*
 * Provides PDF helpers over the CPDFL wrapper: the out-of-memory test and PDF correction delegate
 * to other classes, while IsSignaturePDF walks every page's signature fields and returns true at
 * the first field whose validation state is not blank. In IsSignaturePDF, a wrapper API error that
 * means out of memory is rethrown as OutOfMemoryException, with the original as its inner
 * exception.
 */
using System;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Wrapper.CPDFL.Managed;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.PDFModel;
using System.Reflection;
using System.Security.Permissions;

namespace Selnevel.elroVo.Binder.Common {
	/// <summary>
	/// PDFの補正や判定に使用するユーティリティクラスです
	/// </summary>
	public static class CDtPdflUtility {

        private const string LOG_CLASS_NAME = "CDtPdflUtility";

        /// <summary>
        /// 指定したCIwExceptionがメモリ不足例外であるかを判定する
        /// </summary>
        /// <param name="i_exception">判定するCIwException</param>
        /// <returns>true: メモリ不足 false:メモリ不足ではない</returns>
        [System.CLSCompliant(false)]
        public static bool IsOutOfMemoryException(CIwException i_exception) {
            return CDtPdflUtilityBase.IsOutOfMemoryException(i_exception);
        }
	    
		/// <summary>
		/// 指定されたPDFを補正します
		/// </summary>
		/// <param name="io_document">補正対象CPDFLドキュメントオブジェクト</param>
		/// <returns>true:補正実施、false:補正なし</returns>
		public static bool CorrectPdf( CIwDALVINIADocument io_document ) {
			bool ret = false;
			
			try{
				CDtDefines.LOGGER.LogFunctionStart( "CDtPdflUtility.CorrectPdf",
					"Argument1 = {0}", io_document );
				
				if( null == io_document ) {
					throw new ArgumentNullException( "io_document" );
				}
				// A null document is rejected before delegation, and the return value is whatever
				// DoCorrect reports.
				ret = CDtCorrectPdf.DoCorrect( io_document );
			}
			finally {
				CDtDefines.LOGGER.LogFunctionEnd( "CDtPdflUtility.CorrectPdf",
					"Return = {0}", ret
				);
			}
			
			return ret;
		}

		/// <summary>
		/// 署名有り(未検証含める)PDFかどうかの判定する
		/// 暗号化されたPDFには署名フィールドが存在しないため、暗号化が解除されていることは前提
		/// </summary>
		/// <param name="i_document">判断対象のPDFドキュメント</param>
		/// <returns>true:署名有り</returns>
		[SecurityPermissionAttribute(SecurityAction.Demand, Unrestricted = true)]
		public static bool IsSignaturePDF( CIwDALVINIADocument i_document ) {
			bool ret = false;
			
			try {
				CDtDefines.LOGGER.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
					"Argument1 = {0}", new object[] { i_document }
				);

				// Because this throw sits inside the try, the exception is logged here and then
				// logged again by the general catch below.
				if (i_document == null) {
					ArgumentNullException exception = new ArgumentNullException("i_document");
					CDtDefines.LOGGER.LogError(exception.Message);
					throw exception;
				}
				
				int nPageNumber = i_document.GetNumPages();
				Selnevel.iW.Wrapper.CPDFL.Managed.NSCIwDALVINIAPage.CIwDALVINIAPage dalviniaPage = null;
				// Pages are scanned in index order and the loop stops at the first signed page, so
				// an unsigned document visits every page.
				for (int index = 0; index < nPageNumber; index++) {
					dalviniaPage = i_document.AcquirePage( index );
					int[] signatureObjList = dalviniaPage.GetAcroFieldObjectNumber(Selnevel.iW.Wrapper.CPDFL.Common.IwAcroFieldType.AcroFieldSignature);
					CIwDALVINIASignatureField signatureField = null;
					
					foreach (int number in signatureObjList) {
						signatureField = dalviniaPage.GetAcroField( number ).GetSignatureField();
						Selnevel.iW.Wrapper.CPDFL.Common.IwValidState validState = Selnevel.iW.Wrapper.CPDFL.Common.IwValidState.VS_BLANK;
						//フィールドオブジェクト内の記述内容を取得
						signatureField.GetValidState( ref validState );
						// Any state other than VS_BLANK counts, so a signature that is present but
						// not yet verified also returns true.
						if ( validState != Selnevel.iW.Wrapper.CPDFL.Common.IwValidState.VS_BLANK ) {
							ret = true;
							break; //署名有り
						}
					}
					
					if( ret ) {
						break; //署名有り
					}
				}
			}
			catch( Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException e ) {
				CDtDefines.LOGGER.LogErrorException( e );
				// Only out-of-memory API errors are converted; every other CIwAPIException is
				// rethrown as is after logging.
				if( IsOutOfMemoryException( e ) ) {
					throw new OutOfMemoryException( "CPDFLラッパーでメモリ不足が発生しました", e );
				}
				else {
					throw;
				}
			}
			catch( Exception e ) {
				CDtDefines.LOGGER.LogErrorException( e );
				throw;
			}
			finally {
				CDtDefines.LOGGER.LogFunctionEnd( MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
					"Return = {0}", ret
				);
			}
			return ret;
		}
	}
}
