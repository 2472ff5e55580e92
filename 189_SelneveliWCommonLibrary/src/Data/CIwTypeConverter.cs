using System;

namespace Selnevel.iW.Common.Library.Data
{
	/// <summary>
	/// 固定小数点値(Fixed)と数値の型変換クラス
	/// </summary>
	/// <remarks>
	/// Fixedは上位16ビットを整数部、下位16ビットを小数部とする32ビット値です(1.0 = 0x10000)。
	/// PDFエンジンは座標や長さをこの形式(1/65536 pt単位)で扱います。
	/// </remarks>
	public static class CIwTypeConverter
	{
		#region 定数
		/// <summary>
		/// Fixedの1.0に相当する値
		/// </summary>
		private const double FIXED_ONE = 65536.0;
		#endregion

		#region メソッド
		/// <summary>
		/// 実数をFixedに変換する
		/// </summary>
		/// <param name="i_value">実数値</param>
		/// <returns>Fixed値(1/65536単位で最も近い値)</returns>
		/// <exception cref="OverflowException">Fixedで表せない値の場合</exception>
		public static int DoubleToFixed(double i_value)
		{
			return checked((int)Math.Round(i_value * FIXED_ONE, MidpointRounding.AwayFromZero));
		}

		/// <summary>
		/// Fixedを実数に変換する
		/// </summary>
		/// <param name="i_value">Fixed値</param>
		/// <returns>実数値</returns>
		public static double FixedToDouble(int i_value)
		{
			return i_value / FIXED_ONE;
		}

		/// <summary>
		/// 整数をFixedに変換する
		/// </summary>
		/// <param name="i_value">整数値</param>
		/// <returns>Fixed値</returns>
		/// <exception cref="OverflowException">Fixedで表せない値の場合</exception>
		public static int Int32ToFixed(int i_value)
		{
			return checked(i_value * (int)FIXED_ONE);
		}

		/// <summary>
		/// Fixedを整数に変換する(小数部は四捨五入)
		/// </summary>
		/// <param name="i_value">Fixed値</param>
		/// <returns>整数値</returns>
		public static int FixedToInt32(int i_value)
		{
			return (int)Math.Round(FixedToDouble(i_value), MidpointRounding.AwayFromZero);
		}
		#endregion
	}
}
