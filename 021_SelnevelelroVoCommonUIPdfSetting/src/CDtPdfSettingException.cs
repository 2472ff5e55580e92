using System;

using Selnevel.iW.Common.Exception;


namespace Selnevel.elroVo.CommonUI.PdfSettingDialog
{
	/// <summary>
	/// CDtPdfSetting クラスで使用する、Exception クラスです。
	/// </summary>
	[Serializable]
	[CLSCompliant(false)]
	public class CDtPdfSettingException
		:
		CIwException
	{
		/// <summary>
		/// コンストラクタです。
		/// </summary>
		public CDtPdfSettingException()
		{
		}

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		/// <param name="message"></param>
		public CDtPdfSettingException(string message)
			:
		base(message)
		{
		}

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		/// <param name="message"></param>
		/// <param name="innerException"></param>
		public CDtPdfSettingException(string message, Exception innerException)
			:
		base(message, innerException)
		{
		}

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		/// <param name="message"></param>
		/// <param name="moduleId"></param>
		/// <param name="returnCode"></param>
		public CDtPdfSettingException(string message, string moduleId, int returnCode)
			:
		base(message, moduleId, returnCode)
		{
		}

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		/// <param name="message"></param>
		/// <param name="innerException"></param>
		/// <param name="i_moduleId"></param>
		/// <param name="i_returnCode"></param>
		public CDtPdfSettingException(string message, Exception innerException, string i_moduleId, int i_returnCode)
			:
		base(message, innerException, i_moduleId, i_returnCode)
		{
		}
	}
}
