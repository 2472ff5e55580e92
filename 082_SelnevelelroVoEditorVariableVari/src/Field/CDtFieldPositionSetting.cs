/*
 * Holds a field frame's placement: left, top, width and height as IW_DALVINIA_FIXED values, a
 * CIwDALVINIAFixedRect of padding, and an angle in radians. The parameterless constructor zeroes
 * the frame and angle and sets only the padding's top and bottom, each from
 * CIwUnitConverter.DevPixelToPt(5d). The six-argument constructor rejects null padding and copies
 * its four sides into a new rect. The copy constructor and Clone both go through that constructor,
 * so a copy never shares its padding rect with the source. IsSameSetting compares all nine values
 * one by one, and the constructors, finalizer, Clone and IsSameSetting each wrap their work in
 * LogFunctionStart and LogFunctionEnd calls inside try/finally.
 */
using System;
using System.Windows;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.Field
{
	/// <summary>
	/// 枠の位置情報を管理するクラスです。
	/// </summary>
	public class CDtFieldPositionSetting
	{
		/// <summary>
		/// 枠の左辺(30/72インチ)
		/// </summary>
		private iW.Wrapper.CPDFL.Common.IW_DALVINIA_FIXED			m_Left;

		/// <summary>
		/// 枠の上辺(30/72インチ)
		/// </summary>
		private iW.Wrapper.CPDFL.Common.IW_DALVINIA_FIXED			m_Top;

		/// <summary>
		/// 枠の幅(30/72インチ)
		/// </summary>
		private iW.Wrapper.CPDFL.Common.IW_DALVINIA_FIXED			m_Width;

		/// <summary>
		/// 枠の高さ(30/72インチ)
		/// </summary>
		private iW.Wrapper.CPDFL.Common.IW_DALVINIA_FIXED			m_Height;

		/// <summary>
		/// 余白区分矩形
		/// </summary>
		private iW.Wrapper.CPDFL.Common.CIwDALVINIAFixedRect		m_Padding;

		/// <summary>
		/// 配置角度(ラジアン)
		/// </summary>
		private double										m_Angle;

		/// <summary>
		/// 枠の左辺(30/72インチ)プロパティ
		/// </summary>
		public iW.Wrapper.CPDFL.Common.IW_DALVINIA_FIXED Left
		{
			get { return m_Left; }
			set { m_Left = value; }
		}

		/// <summary>
		/// 枠の上辺(30/72インチ)プロパティ
		/// </summary>
		public iW.Wrapper.CPDFL.Common.IW_DALVINIA_FIXED Top
		{
			get { return m_Top; }
			set { m_Top = value; }
		}

		/// <summary>
		/// 枠の幅(30/72インチ)プロパティ
		/// </summary>
		public iW.Wrapper.CPDFL.Common.IW_DALVINIA_FIXED Width
		{
			get { return m_Width; }
			set { m_Width = value; }
		}

		/// <summary>
		/// 枠の高さ(30/72インチ)プロパティ
		/// </summary>
		public iW.Wrapper.CPDFL.Common.IW_DALVINIA_FIXED Height
		{
			get { return m_Height; }
			set { m_Height = value; }
		}

		/// <summary>
		/// 余白区分矩形プロパティ
		/// </summary>
		public iW.Wrapper.CPDFL.Common.CIwDALVINIAFixedRect Padding
		{
			get { return m_Padding; }
			set { m_Padding = value; }
		}
		/// <summary>
		/// 配置角度(ラジアン)プロパティ
		/// </summary>
		public double Angle
		{
			get { return m_Angle; }
			set { m_Angle = value; }
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtFieldPositionSetting()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." +
					 System.Reflection.MethodInfo.GetCurrentMethod().Name, null, null);
				// Zero is assigned through the public setters, which relies on a conversion from
				// the int literal to IW_DALVINIA_FIXED.
				Left	= 0;
				Top		= 0;
				Width	= 0;
				Height	= 0;

				// Only Top and Bottom of the new padding are set here; Left and Right keep
				// whatever initial values the rect's own constructor gives them.
				Padding = new iW.Wrapper.CPDFL.Common.CIwDALVINIAFixedRect();
				// The value from DevPixelToPt(5d) is cast to IW_DALVINIA_FIXED, and the next line
				// uses the same value for Bottom.
				Padding.Top = (iW.Wrapper.CPDFL.Common.IW_DALVINIA_FIXED)(iW.Common.Library.Data.CIwUnitConverter.DevPixelToPt(5d));
				Padding.Bottom = (iW.Wrapper.CPDFL.Common.IW_DALVINIA_FIXED)(iW.Common.Library.Data.CIwUnitConverter.DevPixelToPt(5d));

				Angle = 0;
			}
			finally
			{
				// The finally block writes the end log even if a step above throws, so every start
				// entry gets a matching end entry.
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null, null);
			}
		}

		/// <summary>
		/// 引数付コンストラクタ
		/// </summary>
		/// <param name="i_Left">枠の左辺(30/72インチ)</param>
		/// <param name="i_Top">枠の上辺(30/72インチ)</param>
		/// <param name="i_Width">枠の幅(30/72インチ)</param>
		/// <param name="i_Height">枠の高さ(30/72インチ)</param>
		/// <param name="i_Padding">余白区分矩形(30/72インチ)</param>
		/// <param name="i_Angle">配置角度(ラジアン)</param>
		public CDtFieldPositionSetting(iW.Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_Left, iW.Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_Top, iW.Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_Width,
			iW.Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_Height, iW.Wrapper.CPDFL.Common.CIwDALVINIAFixedRect i_Padding, double i_Angle)
		{
			try
			{
				// Logging runs before the null check further down, so this branch logs the padding
				// argument itself instead of reading its sides; reading them would throw
				// NullReferenceException before the intended CDtArgumentException.
				if (i_Padding == null)
				{
					// Left, Top, Width and Height are cast to int and passed through PtToDevPixel
					// only for the log message; the stored values are not converted.
					CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." +
							System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}",
							new object[] { iW.Common.Library.Data.CIwUnitConverter.PtToDevPixel((int)i_Left),
						iW.Common.Library.Data.CIwUnitConverter.PtToDevPixel((int)i_Top), iW.Common.Library.Data.CIwUnitConverter.PtToDevPixel((int)i_Width),
							iW.Common.Library.Data.CIwUnitConverter.PtToDevPixel((int)i_Height), i_Padding, i_Angle });
				}
				else
				{
					// When padding is present, its four sides fill Argument5 to Argument8 and the
					// angle moves to Argument9.
					CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." +
							System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7} : Argument9 = {8}",
							new object[] { iW.Common.Library.Data.CIwUnitConverter.PtToDevPixel((int)i_Left),
						iW.Common.Library.Data.CIwUnitConverter.PtToDevPixel((int)i_Top), iW.Common.Library.Data.CIwUnitConverter.PtToDevPixel((int)i_Width),
							iW.Common.Library.Data.CIwUnitConverter.PtToDevPixel((int)i_Height), iW.Common.Library.Data.CIwUnitConverter.PtToDevPixel((int)i_Padding.Left),
							iW.Common.Library.Data.CIwUnitConverter.PtToDevPixel((int)i_Padding.Top), iW.Common.Library.Data.CIwUnitConverter.PtToDevPixel((int)i_Padding.Right),
							iW.Common.Library.Data.CIwUnitConverter.PtToDevPixel((int)i_Padding.Bottom), i_Angle });
				}

				// Null padding is rejected only after the start log has been written; the finally
				// block still writes the end log, and none of the assignments below run.
				if (i_Padding == null)
				{
					throw new Variable.Common.Exception.CDtArgumentException("i_Padding is null", "VRL", System.Reflection.MethodInfo.GetCurrentMethod());
				}

				//位置情報
				this.Left = i_Left;
				this.Top = i_Top;
				this.Width = i_Width;
				this.Height = i_Height;

				//余白情報
				var i_FieldMargin = new iW.Wrapper.CPDFL.Common.CIwDALVINIAFixedRect();
				// Each side is copied into a fresh rect, so later changes to the caller's rect and
				// later changes to this.Padding do not affect each other.
				i_FieldMargin.Top = i_Padding.Top;
				i_FieldMargin.Bottom = i_Padding.Bottom;
				i_FieldMargin.Left = i_Padding.Left;
				i_FieldMargin.Right = i_Padding.Right;
				this.Padding = i_FieldMargin;

				// The angle is stored as given, with no normalisation, so 0 and 2π are kept as
				// different values and IsSameSetting treats them as unequal.
				this.Angle = i_Angle;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null, null);
			}
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_FieldPositionSetting">枠の位置情報</param>
		public CDtFieldPositionSetting(CDtFieldPositionSetting i_FieldPositionSetting)
			: this(i_FieldPositionSetting.Left, i_FieldPositionSetting.Top, i_FieldPositionSetting.Width,
			i_FieldPositionSetting.Height, i_FieldPositionSetting.Padding, i_FieldPositionSetting.Angle)
		{
			// The chained six-argument constructor has already copied every value, including a new
			// padding rect, before this body runs; a null source throws while the chained
			// arguments are read, before any logging.
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." +
						System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { i_FieldPositionSetting });
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null, null);
			}
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~CDtFieldPositionSetting()
		{
			// The finalizer only writes log entries and releases nothing.
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." +
						System.Reflection.MethodInfo.GetCurrentMethod().Name, null, null);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null, null);
			}
		}

		/// <summary>
		/// 枠の位置情報のクローンを作成します。
		/// </summary>
		/// <returns>枠の位置情報</returns>
		internal CDtFieldPositionSetting Clone()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." +
						System.Reflection.MethodInfo.GetCurrentMethod().Name, null, null);
				// Going through the copy constructor gives the clone the same values but its own
				// padding rect.
				return (new CDtFieldPositionSetting(this));
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null, null);
			}
		}

		/// <summary>
		/// 特定の枠の位置情報と一致するかどうかを返します。
		/// </summary>
		/// <param name="i_setting">比較先</param>
		/// <returns>
		/// true	:	一致
		/// false	:	不一致
		/// </returns>
		public bool IsSameSetting(CDtFieldPositionSetting i_setting)
		{
			// result stays false until every comparison passes, so each early return below yields
			// false and the finally block logs that same value.
			bool result = false;
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." +
						System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { i_setting });
				// A null argument throws instead of returning false, and the finally block still
				// logs Return = False.
				if (i_setting == null)
				{
					throw new Variable.Common.Exception.CDtArgumentException("i_setting is null", "VRL", System.Reflection.MethodInfo.GetCurrentMethod());
				}

				// The checks run over the frame first, then the padding sides in the order Left,
				// Right, Top, Bottom, then the angle, and stop at the first difference.
				if (i_setting.Left != Left)
				{
					return result;
				}
				else if (i_setting.Top != Top)
				{
					return result;
				}
				else if (i_setting.Width != Width)
				{
					return result;
				}
				else if (i_setting.Height != Height)
				{
					return result;
				}
				else if (i_setting.Padding.Left != Padding.Left)
				{
					return result;
				}
				else if (i_setting.Padding.Right != Padding.Right)
				{
					return result;
				}
				else if (i_setting.Padding.Top != Padding.Top)
				{
					return result;
				}
				else if (i_setting.Padding.Bottom != Padding.Bottom)
				{
					return result;
				}
				else if (i_setting.Angle != Angle)
				{
					// The angle is compared with exact double equality, so 0.1 + 0.2 and 0.3 count
					// as different, and a NaN angle never matches, not even itself.
					return result;
				}

				// This line is reached only when all nine values are equal.
				result = true;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Return = {0}", new object[] { result });
			}
			return result;
		}
	}
}
