using System;
using System.Globalization;

using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Binder.Common
{
	/// <summary>
	/// プリンターデバイスメタデータ作成処理例外
	/// </summary>
#pragma warning disable 3009
	[Serializable]
	[CLSCompliant(false)]
	public class CDtDeviceCapabilityCacheException : CIwException
	{
		/// <summary>
		/// デフォルトコンストラクタ。初期値を設定します。
		/// </summary>
		public CDtDeviceCapabilityCacheException()
			: base("", "BCM", 4)
		{

		}

		/// <summary>
		/// エラーメッセージを指定して、自身を初期化します。
		/// </summary>
		/// <param name="i_message">エラーメッセージ</param>
		public CDtDeviceCapabilityCacheException(string i_message)
			: base(i_message, "BCM", 4)
		{
		}

		/// <summary>
		/// エラーメッセージ、発生した例外を指定して、自身を初期化します。
		/// </summary>
		/// <param name="i_message">エラーメッセージ</param>
		/// <param name="i_ex">発生した例外情報</param>
		public CDtDeviceCapabilityCacheException(string i_message, Exception i_ex)
			: base(i_message, i_ex, "BCM", 4)
		{
		}

		/// <summary>
		/// 発生した例外を指定して、自身を初期化します。
		/// </summary>
		/// <param name="i_ex">発生した例外情報</param>
		public CDtDeviceCapabilityCacheException(Exception i_ex)
			: base(string.Empty, i_ex, "BCM", 4)
		{
		}

		/// <summary>
		///  オブジェクトが保持している値を返します。
		/// </summary>
		/// <returns>オブジェクトの特徴を表す文字列</returns>
		public override string ToString()
		{
            // Only the base text is shown, behind a "Base:" prefix. The interpolated value is
            // already a string, so the culture changes nothing here.
            FormattableString t = $"Base:{base.ToString()}";
            return t.ToString(CultureInfo.CurrentCulture);
		}
	}
#pragma warning restore 3009
}
