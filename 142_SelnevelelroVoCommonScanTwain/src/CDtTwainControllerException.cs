/*
 * Carries a CDtMessageData through the scan code; ScanControllerExecute catches it and sends the
 * message text, button type, image name and default value to the parent as separate lines.
 */
using System;
using Selnevel.iW.Common.Exception;
using System.Security;

namespace Selnevel.elroVo.Common.Scan.Twain
{
	/// <summary>
	/// ScanTwainコントローラーのExecuteのエラー情報クラス
	/// </summary>
#pragma warning disable 1591
	[Serializable()]
	[System.CLSCompliant(false)]
	public class CDtTwainControllerException : CIwException
	{
		/// <summary>
		/// Stays null when the parameterless constructor is used.
		/// </summary>
		public CDtMessageData MessageData { get; set; }

		public CDtTwainControllerException()
			: base()
		{

		}

		/// <include file="CDtCommonExceptions.include" path="Comments/Constructor[@name='CSmSaveException(CSmMessageData i_messageData)']/*" />
		internal CDtTwainControllerException(CDtMessageData i_messageData)
			: base(i_messageData.Message)
		{
			// The base message is read from the data, so i_messageData must not be null.
			this.MessageData = i_messageData;
		}

		/// <include file="CDtCommonExceptions.include" path="Comments/Constructor[@name='CSmSaveException(CSmMessageData i_messageData, Exception i_inner)']/*" />
		internal CDtTwainControllerException(CDtMessageData i_messageData, System.Exception i_inner)
			: base(i_messageData.Message, i_inner)
		{
			this.MessageData = i_messageData;
		}
	}
#pragma warning restore 1591
}
