/*
 * Keeps one list of field properties taken by a field copy so it can be read back later.
 * SetCopyData replaces the held list, GetCopyData returns it, and HasCopyData tells whether it
 * holds any items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.Common
{
  /// <summary>
  /// フィールドコピー時に、コピーしたデータを保存するクラス
  /// </summary>
  internal class CDtFieldCopyData
  {
    /// <summary>
    /// フィールドプロパティリスト
    /// </summary>
    private List<CDtFieldProperty> m_FieldPropertyList;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    internal CDtFieldCopyData()
    {
      // 特に初期化要素はないのでここまで
    }

    /// <summary>
    /// コピーデータに対してコピー要素を設定する。
    /// 過去にコピーしたデータがある場合はコピーデータを破棄して新しいコピーデータを保存する
    /// </summary>
    /// <param name="fieldList"></param>
    internal void SetCopyData(List<CDtFieldProperty> fieldList)
    {
      if (this.m_FieldPropertyList != null && this.m_FieldPropertyList.Count() > 0)
      {
        // Clear empties the earlier list object itself, so a reference obtained before from
        // GetCopyData becomes empty too.
        this.m_FieldPropertyList.Clear();
      }

      this.m_FieldPropertyList = fieldList;
    }

    /// <summary>
    /// コピーデータを取得する
    /// </summary>
    /// <returns></returns>
    internal List<CDtFieldProperty> GetCopyData()
    {
      // Returns the held reference, which is null until SetCopyData is first called.
      return this.m_FieldPropertyList;
    }

    /// <summary>
    /// コピーデータを持っているかチェックする
    /// </summary>
    /// <returns></returns>
    internal bool HasCopyData()
    {
      bool blRes = false;

      if (this.m_FieldPropertyList != null && this.m_FieldPropertyList.Count() > 0)
      {
        blRes = true;
      }

      return blRes;
    }

  }

}
