/*
 * Classifies a file by opening it with a PDF worker document and combining encryption and
 * certification flags into one result. The result starts as NotPdf and each detected property is
 * OR-ed in. A password-needed API error counts as encryption, while any other error propagates to
 * the caller.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.PDFModel;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel
{
	/// <summary>
	/// PDFのためのUtility
	/// </summary>
	public static class CDtPDFUtility
	{
		/// <summary>
		/// PdfのはPdfかPdf認証かチェックする
		/// </summary>
		/// <param name="i_targetFilePath">チェックするファイルパス</param>
		/// <returns>チェック結果</returns>
		public static DtPdfFileTypeCheckResult CheckPdfFileType(string i_targetFilePath)
		{
			DtPdfFileTypeCheckResult result = DtPdfFileTypeCheckResult.NotPdf;

			// The worker document is disposed once the check ends, whether it succeeds or throws.
			using (CDtPdfWorkerDocument targetWorkerDocument = CDtPdfWorkerDocument.CreateInstance())
			{
				try
				{
					targetWorkerDocument.Open(i_targetFilePath);

					if (targetWorkerDocument.IsEncryption())
					{
						result |= DtPdfFileTypeCheckResult.Encryption;
					}

					if (targetWorkerDocument.IsCertificated())
					{
						result |= DtPdfFileTypeCheckResult.Certification;
					}
				}
				catch (Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException pe)
				{
					// パスワードなしだが、暗号化されている
					if (pe._ReturnCode == (int)Selnevel.iW.Wrapper.CPDFL.Common.IwErrorCode.DalviniaErrorPasswordNeeded)
					{
						// A file that cannot be opened without a password is still reported as
						// encrypted; certification is not checked in that case.
						result |= DtPdfFileTypeCheckResult.Encryption;
					}
					else
					{
						throw;
					}
				}
			}
			return result;
		}
	}
}
