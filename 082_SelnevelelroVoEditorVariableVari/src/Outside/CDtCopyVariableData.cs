/*
 * Holds the fields most recently copied so they can be pasted later. Copy empties the dictionary
 * and adds the given fields, and FieldDictionary exposes them for lookup by ID. The fields are
 * stored as given; CDtVariableLibForOutside passes clones.
 */
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.Outside
{
  /// <summary>コピーした可変情報</summary>
  internal class CDtCopyVariableData
	{
    #region member variable

    /// <summary>可変フィールド管理ディクショナリ</summary>
    private CDtFieldDictionary m_FieldDictionary;

    #endregion


    #region public property

    /// <summary>
    /// 可変フィールド管理ディクショナリを取得する。
    /// </summary>
    public CDtFieldDictionary FieldDictionary
    {
      // The property is read-only. The dictionary is created once in the constructor and is never
      // replaced, only cleared and refilled.
      get { return this.m_FieldDictionary ; }
    }
    #endregion  // public property

    #region public method

    /// <summary>
		/// コンストラクタ
    /// </summary>
    internal CDtCopyVariableData()
    {
      m_FieldDictionary = new CDtFieldDictionary() ;
    }

    /// <summary>
    /// コピーする
    /// </summary>
    /// <param name="i_FieldCollection">コピー元の可変フィールドコレクション</param>
    internal void Copy( Collection<CDtField> i_FieldCollection )
    {
      // Clearing first means each Copy replaces the earlier content instead of adding to it.
      m_FieldDictionary.FieldDictionary.Clear() ;

      foreach( var field in i_FieldCollection )
      {
        m_FieldDictionary.AddField( field ) ;
      }
    }
    #endregion  // public method
  }
}
