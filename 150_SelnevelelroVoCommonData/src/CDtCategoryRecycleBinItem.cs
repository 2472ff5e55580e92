/*
 * Category recycle-bin entry that extends CDtRecycleBinItem with a list of item properties. The
 * constructor starts the list empty, and Add fills it with copies of the properties it is given.
 */
using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.Common.Data
{
	/// <summary>
	/// <para>カテゴリゴミ箱情報を表すクラスです。
	/// </para>
	/// </summary>
	public class CDtCategoryRecycleBinItem : CDtRecycleBinItem
	{
		private System.Collections.Generic.IList<CDtItemProperty> m_itemPropertyList;

		/// <summary>
		/// Returns the live list itself, so anything added through it skips the copying that Add
		/// performs.
		/// </summary>
		public System.Collections.Generic.IList<CDtItemProperty> ItemPropertyList
		{
			get
			{
				return this.m_itemPropertyList;
			}
		}

		/// <summary>
		/// <para>コンストラクタ CDtCategoryRecycleBinItemです。
		/// </para>
		/// </summary>
		public CDtCategoryRecycleBinItem()
			: base()
		{
			//プロパティ群
			this.m_itemPropertyList = new System.Collections.Generic.List<CDtItemProperty>();
		}

		/// <summary>
		/// <para>ItemPropertyListにデータを追加するメソッドです。（追加値はCDtItemPropertyのValueのみを参照します。）
		/// </para>
		/// </summary>
		/// <param name="i_itemProperty">
		/// <para>追加先です。（nullの場合はInvalidOperationExceptionがスローされます。）
		/// </para>
		/// </param>
		public void Add(CDtItemProperty i_itemProperty)
		{
			if (i_itemProperty == null)
			{
				throw new System.InvalidOperationException("ItemProperty is null.");
			}

			// The list stores a new property object built by CloneExceptValue, with the source's
			// Value assigned to it, rather than the caller's own instance.
			CDtItemProperty p_itemProperty = i_itemProperty.CloneExceptValue();
			p_itemProperty.Value = i_itemProperty.Value;
			this.m_itemPropertyList.Add(p_itemProperty);
		}
	}
}
