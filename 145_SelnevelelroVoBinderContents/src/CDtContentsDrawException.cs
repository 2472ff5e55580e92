/*
 * Defines the exception thrown when drawing the table of contents fails. Each constructor passes
 * the message, and the inner exception when one is given, to CIwException, together with the fixed
 * code string "BCT" and the number 2. CDtContentsLayoutException uses the same string with 1, so
 * the number is what tells the two apart at the base class.
 */
using System;

namespace Selnevel.elroVo.Binder.Contents
{
	/// <summary>
	/// 目次描画処理で発生する例外クラスです
	/// </summary>
	[Serializable]
	[CLSCompliant(false)]
	public class CDtContentsDrawException : iW.Common.Exception.CIwException
	{
		#region constructors and destructor

		/// <summary>
		/// 情報を持たないCDtContentsDrawExceptionのインスタンスを初期化する。
		/// </summary>
		/// <remarks>例外原因等を特に含まず、目次描画エラーの意味を持つ</remarks>
		public CDtContentsDrawException()
			: base("", "BCT", 2)
		{
		}

		/// <summary>
		/// 指定したエラーメッセージで、 CDtContentsDrawExceptionクラスの初期化を行う。
		/// </summary>
		/// <param name="i_message">例外の内容を記録する文字列</param>
		public CDtContentsDrawException(string i_message)
			: base(i_message, "BCT", 2)
		{
		}

		/// <summary>
		/// 指定したエラーメッセージと、この例外の原因となった内部例外への参照で、
		/// CDtContentsDrawExceptionクラスのインスタンスを初期化する。
		/// </summary>
		/// <param name="i_message">例外の内容を記録する文字列</param>
		/// <param name="i_ex">現在の例外の原因となる例外オブジェクト</param>
		public CDtContentsDrawException(string i_message, Exception i_ex)
			: base(i_message, i_ex, "BCT", 2)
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
			// text, so the message and inner exception shown are the ones kept by CIwException.
			return
				string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}",
										 base.ToString());
		}
		#endregion standard methods
	}
}
