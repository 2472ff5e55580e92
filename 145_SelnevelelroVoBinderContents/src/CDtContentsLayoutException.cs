/*
 * Defines the exception thrown when getting the table-of-contents layout fails. Each constructor
 * passes the message, and the inner exception when one is given, to CIwException, together with
 * the fixed code string "BCT" and the number 1. CDtContentsDrawException uses the same string with
 * 2, so the number is what separates layout failures from drawing failures.
 */
using System;

namespace Selnevel.elroVo.Binder.Contents
{
	/// <summary>
	/// レイアウト取得処理で発生する例外クラスです
	/// </summary>
	[Serializable]
	[CLSCompliant(false)]
	public class CDtContentsLayoutException : iW.Common.Exception.CIwException
	{
		#region constructors and destructor

		/// <summary>
		/// 情報を持たないCDtContentsLayoutExceptionのインスタンスを初期化する。
		/// </summary>
		/// <remarks>例外原因等を特に含まず、CDtContentsLayoutErrorの意味を持つ</remarks>
		public CDtContentsLayoutException()
			: base("", "BCT", 1)
		{
		}

		/// <summary>
		/// 指定したエラーメッセージで、 CDtContentsLayoutExceptionクラスの初期化を行う。
		/// </summary>
		/// <param name="i_message">例外の内容を記録する文字列</param>
		public CDtContentsLayoutException(string i_message)
			: base(i_message, "BCT", 1)
		{
		}

		/// <summary>
		/// 指定したエラーメッセージと、この例外の原因となった内部例外への参照で、
		/// CDtContentsLayoutExceptionクラスのインスタンスを初期化する。
		/// </summary>
		/// <param name="i_message">例外の内容を記録する文字列</param>
		/// <param name="i_ex">現在の例外の原因となる例外オブジェクト</param>
		public CDtContentsLayoutException(string i_message, Exception i_ex)
			: base(i_message, i_ex, "BCT", 1)
		{
		}
		#endregion constructors and destructor

		#region standard methods
		/// <summary>
		/// この型のインスタンスを表す、表示可能な文字列を取得する
		/// </summary>
		/// <returns>文字列</returns>
		public override string ToString()
		{
			// Formats with the current culture and puts "Base: " in front of the base class's
			// text. No field is added here, so the base class output is all there is to show.
			return
				string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}",
										 base.ToString());
		}
		#endregion standard methods
	}
}
