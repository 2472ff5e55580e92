namespace Selnevel.iW.Common.Library.Data
{
	/// <summary>
	/// 長さの単位変換クラス
	/// </summary>
	/// <remarks>
	/// ポイント(pt)はFixed形式(1/65536 pt単位、CIwTypeConverter参照)で扱います。
	/// 1 pt = 1/72 インチ、1 インチ = 25.4 mm、デバイスピクセルは1/96 インチ(WPFの装置非依存単位)です。
	/// </remarks>
	public static class CIwUnitConverter
	{
		#region 定数
		/// <summary>1インチあたりのポイント数</summary>
		private const double POINT_PER_INCH = 72.0;
		/// <summary>1インチあたりのミリメートル数</summary>
		private const double MILLIMETER_PER_INCH = 25.4;
		/// <summary>1インチあたりのデバイスピクセル数</summary>
		private const double DEVPIXEL_PER_INCH = 96.0;
		#endregion

		#region メソッド
		/// <summary>
		/// ミリメートルをポイント(Fixed)に変換する
		/// </summary>
		/// <param name="i_millimeter">ミリメートル</param>
		/// <returns>ポイント(Fixed)</returns>
		public static int MmToPt(double i_millimeter)
		{
			return CIwTypeConverter.DoubleToFixed(i_millimeter * POINT_PER_INCH / MILLIMETER_PER_INCH);
		}

		/// <summary>
		/// ポイント(Fixed)をミリメートルに変換する
		/// </summary>
		/// <param name="i_point">ポイント(Fixed)</param>
		/// <returns>ミリメートル</returns>
		public static double PtToMm(int i_point)
		{
			return CIwTypeConverter.FixedToDouble(i_point) * MILLIMETER_PER_INCH / POINT_PER_INCH;
		}

		/// <summary>
		/// インチをポイント(Fixed)に変換する
		/// </summary>
		/// <param name="i_inch">インチ</param>
		/// <returns>ポイント(Fixed)</returns>
		public static int InchToPt(double i_inch)
		{
			return CIwTypeConverter.DoubleToFixed(i_inch * POINT_PER_INCH);
		}

		/// <summary>
		/// ポイント(Fixed)をインチに変換する
		/// </summary>
		/// <param name="i_point">ポイント(Fixed)</param>
		/// <returns>インチ</returns>
		public static double PtToInch(int i_point)
		{
			return CIwTypeConverter.FixedToDouble(i_point) / POINT_PER_INCH;
		}

		/// <summary>
		/// デバイスピクセルをポイント(Fixed)に変換する
		/// </summary>
		/// <param name="i_devPixel">デバイスピクセル(1/96インチ)</param>
		/// <returns>ポイント(Fixed)</returns>
		public static int DevPixelToPt(double i_devPixel)
		{
			return CIwTypeConverter.DoubleToFixed(i_devPixel * POINT_PER_INCH / DEVPIXEL_PER_INCH);
		}

		/// <summary>
		/// ポイント(Fixed)をデバイスピクセルに変換する
		/// </summary>
		/// <param name="i_point">ポイント(Fixed)</param>
		/// <returns>デバイスピクセル(1/96インチ)</returns>
		public static double PtToDevPixel(int i_point)
		{
			return CIwTypeConverter.FixedToDouble(i_point) * DEVPIXEL_PER_INCH / POINT_PER_INCH;
		}
		#endregion
	}
}
