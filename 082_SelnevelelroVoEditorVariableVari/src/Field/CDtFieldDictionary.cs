/*
 * Keeps fields in a dictionary keyed by field ID and handles creating, adding, removing, copying
 * and looking them up. CreateField only builds a field with a fresh GUID ID and a default name
 * unique among the fields already stored. The caller must then pass that field to AddField, which
 * rejects duplicate IDs and gives image fields this object's image convert manager. DuplicateField
 * chains these steps with a rename, between StartNotUndoRedo and EndNotUndoRedo on the shared
 * undo/redo manager. Update prunes the dictionary to a given ID list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Collections.ObjectModel;
using System.Windows;
using System.Globalization;

using Selnevel.elroVo.Editor.Variable.VariableLib.Common;
using Selnevel.elroVo.Editor.Variable.Common.Exception;

using Selnevel.elroVo.Library.UI;


namespace Selnevel.elroVo.Editor.Variable.VariableLib.Field
{
	/// <summary>
	/// フィールドディクショナリ
	/// </summary>
	public class CDtFieldDictionary
	{
		#region MemberField

		/// <summary>
		/// フィールドディクショナリ
		/// </summary>
		private Dictionary<string, CDtField> m_FieldDictionary;
		/// <summary>
		/// テキストフィールドプレフィックス
		/// </summary>
		/// <remarks>
		/// フィールド名のデフォルト値
		/// </remarks>
		private string m_TextFieldPrefix;
		/// <summary>
		/// イメージフィールドプレフィックス
		/// </summary>
		/// <remarks>
		/// フィールド名のデフォルト値
		/// </remarks>
		private string m_ImageFieldPrefix;

		/// <summary>
		/// 画像変換管理部
		/// </summary>
		private CDtImageConvertManager m_ImageConvertManager;

		#endregion

		#region Property
		/// <summary>
		/// フィールドディクショナリ
		/// </summary>
		public Dictionary<string, CDtField> FieldDictionary
		{
			get
			{
				return m_FieldDictionary;
			}
		}
		/// <summary>
		/// テキストフィールドプレフィックス
		/// </summary>
		/// <remarks>
		/// フィールド名のデフォルト値
		/// </remarks>
		public string TextFieldPrefix
		{
			get
			{
				return m_TextFieldPrefix;
			}
			set
			{
				m_TextFieldPrefix = value;
			}
		}
		/// <summary>
		/// イメージフィールドプレフィックス
		/// </summary>
		/// <remarks>
		/// フィールド名のデフォルト値
		/// </remarks>
		public string ImageFieldPrefix
		{
			get
			{
				return m_ImageFieldPrefix;
			}
			set
			{
				m_ImageFieldPrefix = value;
			}
		}

		/// <summary>
		/// 画像変換管理部
		/// </summary>
		public CDtImageConvertManager ImageConvertManager 
		{
			get { return m_ImageConvertManager; }
			// Only fields created or added after this assignment receive the new manager; fields
			// already stored keep the reference they were given.
			set { m_ImageConvertManager = value; }
		}

		#endregion

		#region Constructor&Destructor
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtFieldDictionary()
		{
			try
			{
				#region LOG_START
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				#endregion

				#region INIT
				m_FieldDictionary = new Dictionary<string, CDtField>();
				// The prefixes come from the glossary XAML merged into a throwaway
				// ResourceDictionary; the "as string" cast gives null if a key is missing or holds
				// another type.
				ResourceDictionary resDic = new ResourceDictionary();
				CDtGlossaryHelper.AddGlossaryResource(resDic.MergedDictionaries, "gl_elrovo_variable_editor.xaml");
				// Each prefix is later passed to string.Format as the format string, with the
				// counter as argument 0.
				TextFieldPrefix = resDic["GL_VRE_0106_0003"] as string;
				ImageFieldPrefix = resDic["GL_VRE_0107_0002"] as string;
				#endregion
			}
			finally
			{
				#region LOG_END
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				#endregion
			}
		}
		/// <summary>
		/// デストラクタ
		/// </summary>
		~CDtFieldDictionary()
		{
			try
			{
				#region LOG_START
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				#endregion
			}
			finally
			{
				#region LOG_END
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				#endregion
			}
		}
		#endregion

		#region Method
		/// <summary>
		/// フィールド作成
		/// </summary>
		/// <param name="i_FieldProperty">フィールドプロパティ</param>
		/// <returns>フィールド</returns>
		public CDtField CreateField(CDtFieldProperty i_FieldProperty)
		{
			CDtField field = null;
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_FieldProperty);

				Guid guid = Guid.Empty;
				if (i_FieldProperty == null)
				{
					throw new CDtArgumentException("VRL", System.Reflection.MethodBase.GetCurrentMethod());
				}
				// Up to ten GUIDs are tried until one is not already a key; if all ten are taken,
				// field stays null and CDtMakeGUIDException is thrown below. The ID string is the
				// GUID's default 36-character hyphenated form.
				const int MAX_LOOP = 10;
				for (int loopCnt = 0; loopCnt < MAX_LOOP; loopCnt++)
				{
					guid = Guid.NewGuid();
					if (!m_FieldDictionary.ContainsKey(guid.ToString()))
					{
						// The field type follows the property's runtime type: a
						// CDtTextFieldProperty yields a CDtTextField, and any other property is
						// treated as an image property. The field gets a clone, so it never shares
						// the caller's property object.
						CDtTextFieldProperty textFieldProperty = i_FieldProperty as CDtTextFieldProperty;
						if (null != textFieldProperty)
						{
							field = new CDtTextField(GetDefaultFieldName(DtFieldKind.Text), guid.ToString(),
							                         textFieldProperty.Clone() as CDtTextFieldProperty);
						}
						else
						{
							// Image fields also get this dictionary's image convert manager at
							// once, the same wiring AddField does.
							string defaultFieldName = GetDefaultFieldName(DtFieldKind.Image);
							CDtImageFieldProperty imageFieldProperty = i_FieldProperty as CDtImageFieldProperty;
							field = new CDtImageField(defaultFieldName, guid.ToString(), imageFieldProperty.Clone() as CDtImageFieldProperty);
							(field as CDtImageField).ImageConvertManager = m_ImageConvertManager;
						}
						// The new field is not added to the dictionary here, so two fields created
						// before either is added can receive the same default name.
						break;
					}
				}
				if (null == field)
				{
					throw new CDtMakeGUIDException("VRL", System.Reflection.MethodBase.GetCurrentMethod());
				}

				return field;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", field);
			}
		}
		/// <summary>
		/// フィールド追加
		/// </summary>
		/// <param name="i_Field">フィールド</param>
		public void AddField(CDtField i_Field)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_Field);

				if (null == i_Field)
				{
					throw new CDtArgumentException("Field is null", "VRL", System.Reflection.MethodBase.GetCurrentMethod());
				}
				// IDs must be unique; adding a field whose ID is already a key throws rather than
				// replacing the stored field.
				if (m_FieldDictionary.ContainsKey(i_Field.FieldID))
				{
					throw new CDtArgumentException("Already Exist i_Field", "VRL", System.Reflection.MethodBase.GetCurrentMethod());
				}

				// 画像フィールドの場合、画像変換管理部への参照を登録しておく
				CDtImageField imageField = i_Field as CDtImageField;
				if (null != imageField)
				{
					imageField.ImageConvertManager = m_ImageConvertManager;
				}

				m_FieldDictionary.Add(i_Field.FieldID, i_Field);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
		/// <summary>
		/// フィールド削除
		/// </summary>
		/// <param name="i_Field">フィールド</param>
		public void DeleteField(CDtField i_Field)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_Field);
				if (null == i_Field)
				{
					throw new CDtArgumentException("Field is null", "VRL", System.Reflection.MethodBase.GetCurrentMethod());
				}
				// Removal is by ID only: any stored field with the same FieldID is removed,
				// whether or not it is the same instance. An unknown ID throws.
				if (!m_FieldDictionary.ContainsKey(i_Field.FieldID))
				{
					throw new CDtArgumentException("No Exist i_Field", "VRL", System.Reflection.MethodBase.GetCurrentMethod());
				}
				m_FieldDictionary.Remove(i_Field.FieldID);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
		/// <summary>
		/// フィールド複製
		/// </summary>
		/// <param name="i_Field">フィールド</param>
		/// <returns>作成したフィールド</returns>
		public CDtField DuplicateField(CDtField i_Field)
		{
			CDtField tmpField = null;
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_Field);
				// Start is called before the null check and End sits in the finally, so the two
				// calls stay paired even when an exception is thrown.
				CDtUndoRedoManager.GetInstance().StartNotUndoRedo();
				if (null == i_Field)
				{
					throw new CDtArgumentException("Field null", "VRL", System.Reflection.MethodBase.GetCurrentMethod());
				}

				// CreateField gives the copy a new GUID, a cloned property and a default name. The
				// default is then replaced through SetFieldName, so the rename passes through the
				// undo/redo manager while it is between StartNotUndoRedo and EndNotUndoRedo. The
				// copy is added last, so the name search does not see it.
				tmpField = CreateField(i_Field.FieldProperty);
				string name = GetDuplicateFieldName(i_Field.Name);
				tmpField.SetFieldName(name);

				AddField(tmpField);

				return tmpField;
			}
			finally
			{
				CDtUndoRedoManager.GetInstance().EndNotUndoRedo();
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", tmpField);
			}
		}
		/// <summary>
		/// フィールドIDリストからフィールドリスト取得
		/// </summary>
		/// <param name="i_FIDCollection">フィールドIDリスト</param>
		/// <returns>フィールドリスト</returns>
		public Collection<CDtField> GetFieldCollection(Collection<string> i_FIDCollection)
		{
			Collection<CDtField> fields = null;
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_FIDCollection);

				if (null == i_FIDCollection)
				{
					throw new CDtArgumentException("i_FIDCollection is null", "VRL", System.Reflection.MethodBase.GetCurrentMethod());
				}

				// IDs are resolved in input order. An empty list gives an empty collection, and a
				// repeated ID gives the same field twice. A single unknown ID throws, and the
				// partial result is discarded.
				fields = new Collection<CDtField>();
				//フィールドディクショナリ上にフィールドが存在するならフィールドリストに追加する
				//Note:フィールドディクショナリ上にフィールドが存在しないならコメント部への変数設定が取れていない可能性がある
				foreach (string FID in i_FIDCollection)
				{
					if (FieldDictionary.Keys.Contains(FID))
					{
						fields.Add(FieldDictionary[FID]);
					}
					else
					{
						throw new CDtArgumentException("Field None", "VRL", System.Reflection.MethodBase.GetCurrentMethod());
					}
				}

				return fields;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
		/// <summary>
		/// フィールドID→フィールド取得
		/// </summary>
		/// <param name="i_FID">フィールドID</param>
		/// <returns>フィールド</returns>
		public CDtField GetField(string i_FID)
		{
			CDtField field = null;
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_FID);
				if (string.IsNullOrEmpty(i_FID))
				{
					throw new CDtArgumentException("i_FID is null", "VRL", System.Reflection.MethodBase.GetCurrentMethod());
				}
				// Unlike GetFieldCollection, this method treats an unknown ID as no error and
				// returns null; only a null or empty ID throws.
				if (FieldDictionary.Keys.Contains(i_FID))
				{
					field = FieldDictionary[i_FID];
				}
				return field;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// アップデート
		/// i_FIDs に不要な項目は破棄し、足りない項目は補う
		/// </summary>
		/// <param name="i_FIDs">フィールドIDのリスト</param>
		public void Update(Collection<string> i_FIDs)
		{
			try
			{
				// A null list is logged and rejected before anything is removed.
				if (null == i_FIDs)
				{
					CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
					throw new CDtArgumentException("i_FIDs null", "VRL", System.Reflection.MethodBase.GetCurrentMethod());
				}
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_FIDs.Count);
				// バリアブル・フィールド情報更新
				foreach (string fid in m_FieldDictionary.Keys.ToArray())
				{
					// The loop walks a copy of the keys made by ToArray, because removing entries
					// while enumerating the dictionary's own Keys would throw
					// InvalidOperationException. Every field whose ID is not in i_FIDs is removed.
					if (!i_FIDs.Contains(fid))
					{
						m_FieldDictionary.Remove(fid);
					}
				}
				// The returned collection is not kept. The call's only effect is to throw
				// CDtArgumentException if some ID in i_FIDs has no field, and by then the removals
				// above have already happened.
				GetFieldCollection(i_FIDs);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", m_FieldDictionary.Count);
			}
		}

		/// <summary>
		/// デフォルトのフィールド名を返す
		/// </summary>
		/// <param name="i_Kind">フィールド属性</param>
		/// <returns>新規フィールド作成時にデフォルトで使われるフィールド名</returns>
		private string GetDefaultFieldName(DtFieldKind i_Kind)
		{
			// Text and Image each pick their prefix; any other kind leaves the prefix empty.
			string prefix = "";
			switch (i_Kind)
			{
			case DtFieldKind.Text:
				prefix = m_TextFieldPrefix;
				break;
			case DtFieldKind.Image:
				prefix = m_ImageFieldPrefix;
				break;
			}

			string retVal = "";
			int n = 1;
			while (true)
			{
				// n counts up from 1 until the formatted name matches no stored field's Name,
				// compared with == (ordinal, case-sensitive). Example: with format "F{0}" and
				// fields F1 and F2 stored, n=1 and n=2 collide and the result is F3. A null prefix
				// makes string.Format throw ArgumentNullException.
				retVal = string.Format(CultureInfo.InvariantCulture, prefix, n);
				bool isExist = false;
				foreach (CDtField field in m_FieldDictionary.Values)
				{
					if (field.Name == retVal)
					{
						isExist = true;
						break;
					}
				}

				if (!isExist)
				{
					break;
				}
				n++;
			}

			return retVal;
		}

		/// <summary>
		/// デフォルトのフィールド名を返す
		/// </summary>
		/// <param name="i_prefix">接頭辞</param>
		/// <returns>接頭辞に従った複製作成時にデフォルトで使われるフィールド名</returns>
		private string GetDuplicateFieldName(string i_prefix)
		{
			string retVal = "";
			int n = 1;
			while (true)
			{
				// Candidates are the source name followed by (n), with n counting from 1: copying
				// "Name" while "Name(1)" exists yields "Name(2)". The source name is used whole,
				// so copying "Name(1)" gives "Name(1)(1)", and a null source name gives "(1)".
				retVal = i_prefix + "(" + n.ToString(CultureInfo.InvariantCulture) + ")";
				bool isExist = false;
				foreach (CDtField field in m_FieldDictionary.Values)
				{
					if (field.Name == retVal)
					{
						isExist = true;
						break;
					}
				}

				if (!isExist)
				{
					break;
				}
				n++;
			}
			return retVal;
		}
		#endregion
	}
}
