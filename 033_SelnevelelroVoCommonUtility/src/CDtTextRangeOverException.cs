using System;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Common.Utility
{
	/// <summary>
	/// 入力値の文字数が制限を超えている場合にスローする例外。
	/// </summary>
	[Serializable]
	[CLSCompliant(false)]
	public class CDtTextRangeOverException : CIwException
	{
		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="message">エラーメッセージ</param>
		public CDtTextRangeOverException(string message)
			: base(message)
		{
		}

		#endregion
	}
}
