/*
 * Models one field as an ID, a kind, a name and a property object, and routes edits to it through
 * undo/redo commands. The constructor fixes the ID and the property object. The kind starts as
 * None, and only derived classes can change it. Code in the assembly changes the name through
 * SetFieldName, which hands a rename command to the shared undo/redo manager. Each of the three
 * nested commands keeps one value and exchanges it with the field's current value, so the same
 * swap serves do, undo and redo. The position and decoration commands work on the live property
 * object and copy every value with Clone.
 */
using System;

using Selnevel.elroVo.Editor.Variable.VariableLib.Common;
using Selnevel.elroVo.Editor.Variable.Common.Exception;


namespace Selnevel.elroVo.Editor.Variable.VariableLib.Field
{
	/// <summary>
	/// フィールド
	/// フィールド種別毎に派生クラスを作る
	/// </summary>
	public class CDtField
	{
		#region MemberField
		/// <summary>
		/// フィールドID
		/// </summary>
		private string m_FieldID;
		/// <summary>
		/// フィールド種別
		/// </summary>
		private DtFieldKind m_FieldKind;
		/// <summary>
		/// フィールド名
		/// </summary>
		private string m_Name;
		/// <summary>
		/// フィールドプロパティ
		/// </summary>
		private CDtFieldProperty m_FieldProperty;
		#endregion


		#region Property
		/// <summary>
		/// フィールドID
		/// </summary>
		public string FieldID
		{
			get
			{
				return m_FieldID;
			}
		}
		/// <summary>
		/// フィールド種別
		/// </summary>
		public DtFieldKind FieldKind
		{
			get
			{
				return m_FieldKind;
			}
			// Protected, so only derived field classes set the kind; the constructor leaves it at
			// None.
			protected set
			{
				m_FieldKind = value;
			}
		}
		/// <summary>
		/// フィールド名
		/// </summary>
		public string Name
		{
			get
			{
				return m_Name;
			}
			// Protected, yet the nested rename command can still assign it, because nested types
			// reach the enclosing class's protected members.
			protected set
			{
				m_Name = value;
			}
		}
		/// <summary>
		/// フィールドプロパティ
		/// </summary>
		internal CDtFieldProperty FieldProperty
		{
			// Returns the live property object, not a copy. The position and decoration commands
			// replace its settings through this reference, while outside callers get a copy from
			// GetProperty.
			get
			{
				return m_FieldProperty;
			}
		}
		#endregion


		#region Constructor&Destructor
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_Name">フィールド名</param>
		/// <param name="i_ID">フィールドID</param>
		/// <param name="i_FieldProperty">フィールドプロパティ</param>
		public CDtField(string i_Name, string i_ID, CDtFieldProperty i_FieldProperty)
		{
			// An empty ID is rejected as well as null, since the ID becomes the dictionary key;
			// the name is not checked and may be null or empty.
			if (string.IsNullOrEmpty(i_ID))
			{
				throw new CDtArgumentException("i_ID null", "VRL", System.Reflection.MethodBase.GetCurrentMethod());
			}
			if (i_FieldProperty == null)
			{
				throw new CDtArgumentException("i_FieldProperty null", "VRL", System.Reflection.MethodBase.GetCurrentMethod());
			}

			m_Name = i_Name;
			m_FieldKind = DtFieldKind.None;
			m_FieldID = i_ID;
			// The property object is kept as passed, not cloned; CDtFieldDictionary.CreateField
			// passes a fresh clone, so a new field does not share its source's property.
			m_FieldProperty = i_FieldProperty;
		}
		/// <summary>
		/// デストラクタ
		/// </summary>
		~CDtField()
		{
			// The finalizer only writes start and end entries to the shared logger.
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
		/// フィールドプロパティ取得
		/// </summary>
		/// <returns>フィールドプロパティ</returns>
		public virtual CDtFieldProperty GetProperty()
		{
			// Returns the object made by the property's Clone, so the caller holds a different
			// instance, and replacing its settings does not touch this field's property.
			return FieldProperty.Clone();
		}
		/// <summary>
		/// フィールド名設定
		/// </summary>
		/// <param name="i_FieldName">フィールド名</param>
		internal void SetFieldName(string i_FieldName)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_FieldName);

				// Name is never written here. The new name travels inside a CDtSetFieldNameCommand
				// given to the shared undo/redo manager, and that command's Swap is what writes
				// it.
				CDtUndoRedoManager.GetInstance().Do(new CDtSetFieldNameCommand(this, i_FieldName));
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
		/// <summary>
		/// フィールド複製
		/// </summary>
		/// <returns>フィールド</returns>
		virtual public CDtField Clone()
		{
			// The base implementation returns null; a caller gets a copy only from a derived class
			// that overrides this.
			return null;
		}
		#endregion

		#region Command

		/// <summary>
		/// フィールド名設定コマンド
		/// </summary>
		internal class CDtSetFieldNameCommand : IUndoRedoCommand
		{
			/// <summary>
			/// フィールド
			/// </summary>
			private CDtField m_Field;
			/// <summary>
			/// フィールド名
			/// </summary>
			private string m_Name;


			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="i_Field">フィールド</param>
			/// <param name="i_Name">フィールド名</param>
			public CDtSetFieldNameCommand(CDtField i_Field, string i_Name)
			{
				try
				{
					CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_Field, i_Name);
					// The field is stored by reference, so every later swap acts on that same
					// field instance.
					m_Field = i_Field;
					m_Name = i_Name;
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}
			/// <summary>
			/// 操作
			/// </summary>
			public void Do()
			{
				try
				{
					CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
					// Do, Undo and Redo all call the same Swap, because each call exchanges the
					// held name with the field's name. Example: the field is "A" and the command
					// holds "B". Do makes the field "B" and leaves "A" held; Undo puts "A" back
					// and holds "B"; Redo gives "B" again.
					Swap();
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}
			/// <summary>
			/// 元に戻す
			/// </summary>
			public void Undo()
			{
				try
				{
					CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
					Swap();
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}
			/// <summary>
			/// やり直し
			/// </summary>
			public void Redo()
			{
				try
				{
					CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
					Swap();
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}
			/// <summary>
			/// オブジェクト取得
			/// </summary>
			/// <returns>オブジェクト</returns>
			public object GetObject()
			{
				// Returns the field the command acts on, typed as object.
				return m_Field;
			}
			/// <summary>
			/// プロパティ入れ替え
			/// </summary>
			private void Swap()
			{
				try
				{
					CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
					//入替
					string tmp = m_Field.Name;
					// The old name is read into tmp before the write, and that saved value is what
					// lets the next Swap put it back.
					m_Field.Name = m_Name;
					m_Name = tmp;
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}
		}
		/// <summary>
		/// フィールド位置設定コマンド
		/// </summary>
		internal class CDtSetFieldPositionCommand : CDtUndoRedoCommand, IUndoRedoCommand
		{
			/// <summary>
			/// フィールド
			/// </summary>
			private CDtField m_Field;
			/// <summary>
			/// フィールド位置設定
			/// </summary>
			private CDtFieldPositionSetting m_FieldPositionSetting;


			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="pageIndex">ページインデックス</param>
			/// <param name="i_Field">フィールド</param>
			/// <param name="i_FieldPositionSetting">フィールド位置設定</param>
			/// <param name="prepareEditVariableLibraryAction">編集前処理（バリアブルライブラリ)</param>
			public CDtSetFieldPositionCommand(int pageIndex, CDtField i_Field, CDtFieldPositionSetting i_FieldPositionSetting, Action prepareEditVariableLibraryAction)
			: base(pageIndex, prepareEditVariableLibraryAction)
			{
				// The page index and the pre-edit action go only to the CDtUndoRedoCommand base
				// constructor; this class keeps just the field and the setting to swap in. The
				// setting is stored as passed, and Swap clones it before placing it on the field.
				try
				{
					CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_Field, i_FieldPositionSetting);
					m_Field = i_Field;
					m_FieldPositionSetting = i_FieldPositionSetting;
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}

			/// <summary>
			/// コマンドを実行
			/// </summary>
			internal override void DoAction()
			{
				try
				{
					CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
					// DoAction, UndoAction and RedoAction all run the same Swap, since the command
					// always holds the value the field does not currently have.
					Swap();
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}

			/// <summary>
			/// 元に戻す
			/// </summary>
			internal override void UndoAction()
			{
				try
				{
					CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
					Swap();
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}

			/// <summary>
			/// やり直し
			/// </summary>
			internal override void RedoAction()
			{
				try
				{
					CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
					Swap();
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}

			/// <summary>
			/// オブジェクト取得
			/// </summary>
			/// <returns>オブジェクト</returns>
			public object GetObject()
			{
				return m_Field;
			}
			/// <summary>
			/// プロパティ入れ替え
			/// </summary>
			private void Swap()
			{
				// bRestore marks the point after which the field's setting has been replaced, so
				// the catch knows whether the field must be put back.
				bool bRestore = false;
				CDtFieldPositionSetting tmp = null;

				try
				{
					CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
					//入替
					tmp = m_Field.FieldProperty.FieldPositionSetting.Clone();
					m_Field.FieldProperty.FieldPositionSetting = m_FieldPositionSetting.Clone();
					bRestore = true;
					// If this last clone fails, the field already holds the new setting while the
					// command still holds it as well, so the catch writes tmp back to undo the
					// half-finished exchange.
					m_FieldPositionSetting = tmp.Clone();
				}
				catch (System.Exception e)
				{
					CDtDefines.Logger.LogErrorException(e);
					// Before bRestore is set, the field still has its original setting and nothing
					// is restored. If restoring itself fails, the restore error is wrapped in
					// CDtModelRestoreFailedException; otherwise the original exception is rethrown
					// with its stack trace kept.
					if (bRestore)
					{
						try
						{
							if (null != tmp)
							{
								m_Field.FieldProperty.FieldPositionSetting = tmp.Clone();
							}
						}
						catch (System.Exception eR)
						{
							CDtDefines.Logger.LogErrorException(eR);
							throw new CDtModelRestoreFailedException("FieldPositionSetting", eR, "VRL", System.Reflection.MethodBase.GetCurrentMethod());
						}
					}
					throw;
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}
		}

		/// <summary>
		/// フィールド修飾設定コマンド
		/// </summary>
		internal class CDtSetFieldDecorationCommand : IUndoRedoCommand
		{
			/// <summary>
			/// フィールド
			/// </summary>
			private CDtField m_Field;
			/// <summary>
			/// フィールド修飾設定
			/// </summary>
			private CDtFieldDecorationSetting m_FieldDecorationSetting;


			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="i_Field">フィールド</param>
			/// <param name="i_FieldDecorationSetting">フィールド修飾設定</param>
			public CDtSetFieldDecorationCommand(CDtField i_Field, CDtFieldDecorationSetting i_FieldDecorationSetting)
			{
				// Same shape as the position command, except that it implements IUndoRedoCommand
				// directly with public Do, Undo and Redo. It also takes no page index or pre-edit
				// action.
				try
				{
					CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_Field, i_FieldDecorationSetting);
					m_Field = i_Field;
					m_FieldDecorationSetting = i_FieldDecorationSetting;
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}
			/// <summary>
			/// 操作
			/// </summary>
			public void Do()
			{
				try
				{
					CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
					Swap();
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}
			/// <summary>
			/// 元に戻す
			/// </summary>
			public void Undo()
			{
				try
				{
					CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
					Swap();
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}
			/// <summary>
			/// やり直し
			/// </summary>
			public void Redo()
			{
				try
				{
					CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
					Swap();
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}
			/// <summary>
			/// オブジェクト取得
			/// </summary>
			/// <returns>オブジェクト</returns>
			public object GetObject()
			{
				return m_Field;
			}
			/// <summary>
			/// プロパティ入れ替え
			/// </summary>
			private void Swap()
			{
				bool bRestore = false;
				CDtFieldDecorationSetting tmp = null;

				try
				{
					CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
					//入替
					tmp = m_Field.FieldProperty.FieldDecorationSetting.Clone();
					m_Field.FieldProperty.FieldDecorationSetting = m_FieldDecorationSetting.Clone();
					bRestore = true;
					m_FieldDecorationSetting = tmp.Clone();
				}
				catch (System.Exception e)
				{
					CDtDefines.Logger.LogErrorException(e);
					if (bRestore)
					{
						try
						{
							if (null != tmp)
							{
								// The restore uses a fresh clone of tmp, so the field does not
								// share tmp. A failure here is reported as
								// CDtModelRestoreFailedException naming FieldDecorationSetting.
								m_Field.FieldProperty.FieldDecorationSetting = tmp.Clone();
							}
						}
						catch (System.Exception eR)
						{
							CDtDefines.Logger.LogErrorException(eR);
							throw new CDtModelRestoreFailedException("FieldDecorationSetting", eR, "VRL", System.Reflection.MethodBase.GetCurrentMethod());
						}
					}
					throw;
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}
		}
		#endregion
	}
}
