using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.Common.Data
{
	/// <summary>
	/// <para>CategorySearchItemのプロパティ情報のクラスです。
	/// </para>
	/// </summary>
	[Serializable]
	public class CDtCategorySearchItem : CDtItem
	{
		/// <summary>
		/// The base constructors do not create this list, so both constructors here must create it.
		/// </summary>
		private System.Collections.Generic.IList<CDtItemProperty> m_searchItemProperties;
		/// <summary>
		/// ID and Name use these fields instead of basic properties. Values set here never appear
		/// in BasicProperties, and Selnevel.elroVo.Id or Selnevel.elroVo.Name entries in the lists are
		/// ignored.
		/// </summary>
		private string m_id = "";
		private string m_name = "";

		/// <summary>
		/// <para>CategorySearchアイテムクラスの（コンストラクタ）です。
		/// </para>
		/// <para>（アイテム情報の初期化を行います。）
		/// </para> 
		/// </summary>
		/// <param name="i_location">
		/// <para>CategorySearchアイテムのロケーション情報を表します文字列です。
		/// </para>
		/// </param>
		public CDtCategorySearchItem(string i_location) 
			: base(i_location, DtItemType.CATEGORYSEARCH) 
		{
			this.m_searchItemProperties = new System.Collections.Generic.List<CDtItemProperty>();
		}

		/// <summary>
		/// <para>CategorySearchアイテムクラスの（コンストラクタ）です。
		/// </para>
		/// <para>IEnumerableインタフェースを継承したList形式の基本属性リストと拡張属性リストをを指定して、情報の初期化を行います。）
		/// </para> 
		/// </summary>
		/// <param name="i_basics">
		/// <para>基本属性群を示すIEnumerableインタフェースのインスタンスです。
		/// </para>
		/// </param> 
		/// <param name="i_extensions">
		/// <para>拡張属性群を示すIEnumerableインタフェースのインスタンスです。
		/// </para>
		/// </param> 
		public CDtCategorySearchItem(System.Collections.Generic.IList<CDtItemProperty> i_basics, System.Collections.Generic.IList<CDtItemProperty> i_extensions)
			: base(i_basics, i_extensions)
		{
			this.m_searchItemProperties = new System.Collections.Generic.List<CDtItemProperty>();
		}

		/// <summary>
		/// <para>CategorySearchのID
		/// </para>
		/// </summary>
		public override string ID
		{
			get
			{
				return m_id;
			}
			set
			{
				m_id = value;
			}
		}

		/// <summary>
		/// <para>CategorySearchのName
		/// </para>
		/// </summary>
		public override string Name
		{
			get
			{
				return m_name;
			}
			set
			{
				m_name = value;
			}
		}

		/// <summary>
		/// <para>検索条件属性
		/// </para>
		/// </summary>
		public System.Collections.Generic.IList<CDtItemProperty> SearchItemProperties
		{
			get
			{
				return this.m_searchItemProperties;
			}
		}

		/// <summary>
		/// <para>属性情報追加
		/// </para>
		/// </summary>
		/// <param name="i_itemProperty">
		/// <para>属性情報
		/// </para>
		/// </param>
		public void SetSearchItemProperty(CDtItemProperty i_itemProperty)
		{
			// Adds the caller's instance itself, with no copy and no null check, unlike Add on
			// CDtCategorySearchCondition.
			this.m_searchItemProperties.Add(i_itemProperty);
		}
	}
}
