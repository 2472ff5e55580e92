/*
 * Holds a text field's data in addition to the frame and decoration settings passed to the
 * CDtFieldProperty base: the RTB content as a XAML string, a CDtTextPositionSetting and an
 * optional CDtOutputStyleSetting. Each constructor that takes separate values first passes the
 * frame and decoration settings to the base. It then requires a non-null XAML string and text
 * position and stores a clone of the text position. Only the internal constructor accepts an
 * output style, which it clones when present. The copy constructor and the Clone override go
 * through that internal constructor, so a copy carries its own clones of the text position and of
 * any output style.
 */
using System;
using System.Windows;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.Field
{
	/// <summary>
	/// テキスト項目に対する情報を管理するクラスです。
	/// </summary>
	public class CDtTextFieldProperty : CDtFieldProperty
	{
		#region メンバ変数

		/// <summary>
		/// RTBのXaml形式の文字列
		/// </summary>
		private string											m_RTBXamlString					= null;

		/// <summary>
		/// テキスト項目の位置情報
		/// </summary>
		private CDtTextPositionSetting							m_TextPositionSetting			= null;

		/// <summary>
		/// 出力時設定
		/// </summary>
		private CDtOutputStyleSetting							m_OutputStyleSetting			= null;

		#endregion

		#region プロパティ

		/// <summary>
		/// RTBのXaml形式の文字列を取得します。
		/// </summary>
		public string RTBXamlString
		{
			get { return m_RTBXamlString; }
			internal set { m_RTBXamlString = value; }
		}

		/// <summary>
		/// テキスト項目の位置情報プロパティ
		/// </summary>
		public CDtTextPositionSetting TextPositionSetting
		{
			get { return m_TextPositionSetting; }
			internal set { m_TextPositionSetting = value; }
		}

		/// <summary>
		/// 出力時設定プロパティ
		/// </summary>
		public CDtOutputStyleSetting OutputStyleSetting {
			get { return m_OutputStyleSetting; }
			internal set { m_OutputStyleSetting = value; }
		}

		#endregion

		#region 関数

		/// <summary>
		/// 引数付コンストラクタ
		/// </summary>
		/// <param name="i_TextFieldProperty">テキスト項目の情報</param>
		public CDtTextFieldProperty(CDtTextFieldProperty i_TextFieldProperty)
			: this(i_TextFieldProperty.FieldPositionSetting, i_TextFieldProperty.FieldDecorationSetting,
				i_TextFieldProperty.TextPositionSetting, i_TextFieldProperty.OutputStyleSetting, i_TextFieldProperty.RTBXamlString)
		{
			// By the time this body runs, the chained internal constructor has already checked and
			// cloned everything from the source, so this body only logs; a null source throws
			// while the chained arguments are read.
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
		/// 引数付コンストラクタ
		/// </summary>
		/// <param name="i_FieldPositionSetting">枠の位置情報</param>
		/// <param name="i_FieldDecorationSetting">枠の装飾設定</param>
		/// <param name="i_TextPositionSetting">テキスト項目の位置情報</param>
		/// <param name="i_RTBXamlStr">RTBの状態</param>
		public CDtTextFieldProperty(CDtFieldPositionSetting i_FieldPositionSetting, CDtFieldDecorationSetting i_FieldDecorationSetting, CDtTextPositionSetting i_TextPositionSetting, string i_RTBXamlStr)
			: base(i_FieldPositionSetting, i_FieldDecorationSetting)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." +
						System.Reflection.MethodInfo.GetCurrentMethod().Name, null, null);
				// These checks run after the base constructor has handled the frame and decoration
				// settings, because C# runs the base initializer first. An empty XAML string
				// passes, since only null is rejected.
				if (i_RTBXamlStr == null)
				{
					throw new	Variable.Common.Exception.CDtArgumentException("VRL", System.Reflection.MethodInfo.GetCurrentMethod());
				}

				if (i_TextPositionSetting == null)
				{
					throw new	Variable.Common.Exception.CDtArgumentException("VRL", System.Reflection.MethodInfo.GetCurrentMethod());
				}

				// The string is stored by reference, which is enough because .NET strings cannot
				// be changed.
				this.m_RTBXamlString = i_RTBXamlStr;

				// A clone is stored, so later changes to the caller's CDtTextPositionSetting do
				// not reach this instance.
				m_TextPositionSetting = i_TextPositionSetting.Clone();
				// This public constructor takes no output style, so objects built with it always
				// start with a null OutputStyleSetting, and code that reads it must handle null.
				m_OutputStyleSetting = null;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null, null);
			}
		}
		/// <summary>
		/// 引数付コンストラクタ
		/// </summary>
		/// <param name="i_FieldPositionSetting">枠の位置情報</param>
		/// <param name="i_FieldDecorationSetting">枠の装飾設定</param>
		/// <param name="i_TextPositionSetting">テキスト項目の位置情報</param>
		/// <param name="i_OutputStyleSetting">出力時設定</param>
		/// <param name="i_RTBXamlStr">RTBの状態</param>
		internal CDtTextFieldProperty(CDtFieldPositionSetting i_FieldPositionSetting, CDtFieldDecorationSetting i_FieldDecorationSetting, 
			CDtTextPositionSetting i_TextPositionSetting, CDtOutputStyleSetting i_OutputStyleSetting, string i_RTBXamlStr)
			: base(i_FieldPositionSetting, i_FieldDecorationSetting)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." +
						System.Reflection.MethodInfo.GetCurrentMethod().Name, null, null);
				if (i_RTBXamlStr == null)
				{
					throw new Variable.Common.Exception.CDtArgumentException("VRL", System.Reflection.MethodInfo.GetCurrentMethod());
				}

				if (i_TextPositionSetting == null)
				{
					throw new Variable.Common.Exception.CDtArgumentException("VRL", System.Reflection.MethodInfo.GetCurrentMethod());
				}

				this.m_RTBXamlString = i_RTBXamlStr;

				m_TextPositionSetting = i_TextPositionSetting.Clone();
				// A null output style is allowed and leaves the field at its null initial value,
				// so copying a property that has no output style gives a copy with none.
				if (i_OutputStyleSetting != null) {
					m_OutputStyleSetting = i_OutputStyleSetting.Clone();
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null, null);
			}
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~CDtTextFieldProperty()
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
		/// テキスト項目情報のクローンを作成します。
		/// </summary>
		/// <returns>テキスト項目情報</returns>
		internal override CDtFieldProperty Clone()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." +
						System.Reflection.MethodInfo.GetCurrentMethod().Name, null, null);
				// The copy is returned typed as CDtFieldProperty, so callers that need
				// RTBXamlString or the text settings must cast it back to CDtTextFieldProperty.
				return (new CDtTextFieldProperty(this));
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null, null);
			}
		}

		#endregion
	}
}
