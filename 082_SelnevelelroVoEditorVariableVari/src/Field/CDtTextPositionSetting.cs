/*
 * Holds how text is placed inside a field: a WPF TextAlignment, a line spacing ratio and a flag
 * for empty DB fields, with defaults of Left, 1.0 and false. The two-argument internal constructor
 * leaves the flag at false, while the three-argument constructor sets all three values. The copy
 * constructor and Clone chain to the three-argument form, so every value is copied. IsSameSetting
 * compares the three values in turn and returns false at the first difference.
 */
using System;
using System.Windows;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.Field
{
	/// <summary>
	/// テキスト項目の位置情報を管理するクラスです。
	/// </summary>
	public class CDtTextPositionSetting
	{
		#region メンバ変数

		/// <summary>
		/// テキストの寄せ設定
		/// </summary>
		private TextAlignment						m_TextAlignment		= TextAlignment.Left;

		/// <summary>
		/// 行送り率
		/// </summary>
		private double								m_LineHeight		= 1.0;

		/// <summary>
		/// 空DB項目の文字詰めを行うかどうか
		/// </summary>
		private bool								m_IsKerningEmptyDBField;

		#endregion

		#region プロパティ

		/// <summary>
		/// テキストの寄せ設定プロパティです。
		/// </summary>
		public TextAlignment TextAlignment
		{
			get { return m_TextAlignment; }
			internal set { m_TextAlignment = value; }
		}

		/// <summary>
		/// 行送り率プロパティです。
		/// </summary>
		public double LineHeight
		{
			get { return m_LineHeight; }
			internal set { m_LineHeight = value; }
		}

		/// <summary>
		/// 空DB項目の文字詰めを行うかどうかのプロパティです。
		/// </summary>
		public bool IsKerningEmptyDBField
		{
			get { return m_IsKerningEmptyDBField; }
			// This setter is public, while the TextAlignment and LineHeight setters can only be
			// used inside the assembly.
			set { m_IsKerningEmptyDBField = value; }
		}
		#endregion

		#region 関数

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtTextPositionSetting()
		{
			try
			{
				// This constructor assigns nothing, so the instance keeps the field initializers:
				// Left alignment, a line height of 1.0 and false for the flag.
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." +
					 System.Reflection.MethodInfo.GetCurrentMethod().Name, null, null);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null, null);
			}
		}

		/// <summary>
		/// 引数付コンストラクタ
		/// </summary>
		/// <param name="i_TextAlignment">テキストの寄せ設定</param>
		/// <param name="i_LineHeight">行送り率</param>
		internal CDtTextPositionSetting(TextAlignment i_TextAlignment, double i_LineHeight)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." +
						System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}",
						new object[] { i_TextAlignment, i_LineHeight });
				// The value goes through the internal setter, and LineHeight on the next line is
				// stored unchecked, so a zero or negative ratio is kept as given.
				this.TextAlignment = i_TextAlignment;
				// IsKerningEmptyDBField is not set here and stays at false.
				this.LineHeight = i_LineHeight;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null, null);
			}
		}

		/// <summary>
		/// 引数付コンストラクタ
		/// </summary>
		/// <param name="i_TextAlignment">テキストの寄せ設定</param>
		/// <param name="i_LineHeight">行送り率</param>
		/// <param name="i_IsKerningEmptyDBField">空DB項目の文字詰めを行うかどうか</param>
		public CDtTextPositionSetting(TextAlignment i_TextAlignment, double i_LineHeight, bool i_IsKerningEmptyDBField)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." +
						System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
						new object[] { i_TextAlignment, i_LineHeight, i_IsKerningEmptyDBField });
				this.TextAlignment = i_TextAlignment;
				this.LineHeight = i_LineHeight;
				// The flag is assigned through its public setter, like the other two values
				// through their internal setters.
				this.IsKerningEmptyDBField = i_IsKerningEmptyDBField;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null, null);
			}
		}

		/// <summary>
		/// 引数付コンストラクタ
		/// </summary>
		/// <param name="i_TextPositionSetting">テキスト項目の位置情報</param>
		public CDtTextPositionSetting(CDtTextPositionSetting i_TextPositionSetting)
			: this(i_TextPositionSetting.TextAlignment, i_TextPositionSetting.LineHeight, i_TextPositionSetting.IsKerningEmptyDBField)
		{
			// The chained three-argument constructor has already copied all three values before
			// this body runs; a null source throws NullReferenceException while those arguments
			// are read.
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." +
						System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { i_TextPositionSetting });
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null, null);
			}
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~CDtTextPositionSetting()
		{
			// The finalizer only writes log entries.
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
		/// テキスト項目の位置情報のクローンを作成します。
		/// </summary>
		/// <returns>テキスト項目の位置情報</returns>
		internal CDtTextPositionSetting Clone()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." +
						System.Reflection.MethodInfo.GetCurrentMethod().Name, null, null);
				// The copy constructor gives an independent instance with the same values;
				// CDtTextFieldProperty stores such clones so that it does not share its text
				// position with callers.
				return (new CDtTextPositionSetting(this));
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null, null);
			}
		}

		/// <summary>
		/// 特定のテキスト項目の位置情報と一致するかどうかを返します。
		/// </summary>
		/// <param name="i_setting">比較先</param>
		/// <returns>
		/// true	:	一致
		/// false	:	不一致
		/// </returns>
		public bool IsSameSetting(CDtTextPositionSetting i_setting)
		{
			// result stays false through every early return, so the end log written in the finally
			// block matches the value returned.
			bool result = false;
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." +
						System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { i_setting });
				// A null argument throws instead of returning false, and the end log still records
				// false.
				if (i_setting == null)
				{
					throw new	Variable.Common.Exception.CDtArgumentException("i_setting is null", "VRL", System.Reflection.MethodInfo.GetCurrentMethod());
				}

				// Alignment is checked first, then line height, then the flag, stopping at the
				// first mismatch.
				if (i_setting.TextAlignment != this.TextAlignment)
				{
					return result;
				}
				else if (i_setting.LineHeight != this.LineHeight)
				{
					// LineHeight is compared with exact double equality, so values that differ
					// only by rounding, such as 0.1 * 3 and 0.3, count as different.
					return result;
				}
				else if (i_setting.m_IsKerningEmptyDBField != this.m_IsKerningEmptyDBField)
				{
					// The other instance's private field is read directly, which C# allows within
					// the same class; it holds the same value that the IsKerningEmptyDBField
					// property returns.
					return result;
				}

				// This line is reached only when all three values match.
				result = true;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Return = {0}", new object[] { result });
			}
			return result;
		}
		#endregion
	}
}
