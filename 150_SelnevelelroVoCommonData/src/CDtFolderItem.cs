using System;
using System.Collections.Generic;
using Selnevel.elroVo.Common.Data;
using System.Runtime.CompilerServices;

namespace Selnevel.elroVo.Common.Data
{
	/// <summary>
	/// <para>FolderItemのプロパティ情報のクラスです。
	/// </para>
	/// </summary>
	[Serializable]
	public class CDtFolderItem : CDtItem
	{
		/// <summary>
		/// <para>Folderアイテムクラスの（コンストラクタ）です。
		/// </para>
		/// <para>（アイテム情報の初期化を行います。）
		/// </para> 
		/// </summary>
		/// <param name="i_location">
		/// <para>Folderアイテムのロケーション情報を表します文字列です。
		/// </para>
		/// </param>
		public CDtFolderItem(string i_location)
			: base(i_location, DtItemType.FOLDER)
		{
		}

		/// <summary>
		/// <para>Folderアイテムクラスの（コンストラクタ）です。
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
		public CDtFolderItem(System.Collections.Generic.IList<CDtItemProperty> i_basics, System.Collections.Generic.IList<CDtItemProperty> i_extensions)
			: base(i_basics, i_extensions)
		{
		}
	}
}
