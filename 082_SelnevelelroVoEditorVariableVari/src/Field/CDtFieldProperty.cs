/*
 * Holds the settings that field properties share: a shared-data flag, a position setting and a
 * decoration setting. The constructors are protected, so only derived property classes create it,
 * either with fresh settings or with clones of given ones. The setters are internal, which lets
 * the undo/redo commands in CDtField swap settings on a field's live property object.
 */
using Selnevel.elroVo.Editor.Variable.VariableLib.Common;
using Selnevel.elroVo.Editor.Variable.Common.Exception;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.Field
{
	/// <summary>
	/// フィールドプロパティ
	/// </summary>
	public class CDtFieldProperty
	{
		#region MemberField
		/// <summary>
		/// 共有データフラグ
		/// </summary>
		private bool m_IsFieldShared;
		/// <summary>
		/// フィールド位置設定
		/// </summary>
		private CDtFieldPositionSetting m_FieldPositionSetting;
		/// <summary>
		/// フィールド修飾設定
		/// </summary>
		private CDtFieldDecorationSetting m_FieldDecorationSetting;
		#endregion

		#region Property
		/// <summary>
		/// 共有データフラグ
		/// </summary>
		public bool IsFieldShared
		{
			get
			{
				return m_IsFieldShared;
			}
			internal set
			{
				m_IsFieldShared = value;
			}
		}
		/// <summary>
		/// フィールド位置設定
		/// </summary>
		public CDtFieldPositionSetting FieldPositionSetting
		{
			get
			{
				return m_FieldPositionSetting;
			}
			internal set
			{
				m_FieldPositionSetting = value;
			}
		}
		/// <summary>
		/// フィールド修飾設定
		/// </summary>
		public CDtFieldDecorationSetting FieldDecorationSetting
		{
			get
			{
				return m_FieldDecorationSetting;
			}
			internal set
			{
				m_FieldDecorationSetting = value;
			}
		}
		#endregion

		#region Constructor&Destructor
		/// <summary>
		/// コンストラクタ
		/// </summary>
		protected CDtFieldProperty()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				// The parameterless form starts from newly built settings, so neither setting is
				// null after construction.
				m_FieldPositionSetting = new CDtFieldPositionSetting();
				m_FieldDecorationSetting = new CDtFieldDecorationSetting();
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_FieldPositionSetting">フィールド位置設定</param>
		/// <param name="i_FieldDecorationSetting">フィールド修飾設定</param>
		protected CDtFieldProperty(CDtFieldPositionSetting i_FieldPositionSetting, CDtFieldDecorationSetting i_FieldDecorationSetting)
		{
			// Both settings must be non-null; either null throws before anything is stored.
			if (null == i_FieldPositionSetting)
			{
				throw new CDtArgumentException("VRL", System.Reflection.MethodBase.GetCurrentMethod());
			}
			if (null == i_FieldDecorationSetting)
			{
				throw new CDtArgumentException("VRL", System.Reflection.MethodBase.GetCurrentMethod());
			}

			// Stores copies made by Clone rather than the caller's instances, so the caller cannot
			// later swap out what this property holds.
			m_FieldPositionSetting = i_FieldPositionSetting.Clone();
			m_FieldDecorationSetting = i_FieldDecorationSetting.Clone();
		}
		/// <summary>
		/// デストラクタ
		/// </summary>
		~CDtFieldProperty()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
		#endregion

		#region Method
		/// <summary>
		/// クローン作成
		/// </summary>
		/// <returns>クローン</returns>
		internal virtual CDtFieldProperty Clone()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				CDtFieldProperty clone = null;

				// Copies come from the derived classes' copy constructors, chosen by runtime type:
				// text is tested first, then image. For any other type, clone stays null and null
				// is returned.
				CDtTextFieldProperty layoutField = this as CDtTextFieldProperty;
				if (null != layoutField)
				{
					// テキストフィールド
					clone = new CDtTextFieldProperty(layoutField);
				}
				else
				{
					CDtImageFieldProperty imageLayoutField = this as CDtImageFieldProperty;
					if (null != imageLayoutField)
					{
						// 画像フィールド
						clone = new CDtImageFieldProperty(imageLayoutField);
					}
				}

				return clone;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
		#endregion
	}
}
