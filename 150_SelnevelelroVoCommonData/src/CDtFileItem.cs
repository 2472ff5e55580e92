/*
 * File-type item that passes DtItemType.FILE to CDtItem and adds check-in, check-out and extension
 * attributes. Each is stored as a basic property through the inherited getBasicProperty and
 * addBasicProperty. Text getters fall back to an empty string, and the two flags read as true only
 * when a stored bool true is present.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Common.Data
{
	/// <summary>
	/// <para>FileItemのプロパティ情報のクラスです。
	/// </para>
	/// </summary>
	[Serializable]
	public class CDtFileItem : CDtItem
	{
		/// <summary>
		/// <para>Fileアイテムクラスの（コンストラクタ）です。
		/// </para>
		/// <para>（アイテム情報の初期化を行います。）
		/// </para> 
		/// </summary>
		/// <param name="i_location">
		/// <para>Fileアイテムのロケーション情報を表します文字列です。
		/// </para>
		/// </param>
		public CDtFileItem(string i_location)
			: base(i_location, DtItemType.FILE)
		{
		}

		/// <summary>
		/// <para>Fileアイテムクラスの（コンストラクタ）です。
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
		public CDtFileItem(System.Collections.Generic.IList<CDtItemProperty> i_basics, System.Collections.Generic.IList<CDtItemProperty> i_extensions)
			: base(i_basics, i_extensions)
		{
		}

		/// <summary>
		/// <para>チェックインコメント属性情報
		/// </para>
		/// </summary>
		public string CheckinComment
		{
			get
			{
				object value = this.getBasicProperty("Selnevel.elroVo.CheckinComment");
				if (value != null)
				{
					// A non-string value is returned in its ToString form.
					return value.ToString();
				}
				return "";
			}
			set
			{
				// Setting null adds no property when none exists and blanks an existing one. Both
				// cases read back as an empty string.
				this.addBasicProperty("Selnevel.elroVo.CheckinComment", value);
			}
		}

		/// <summary>
		/// <para>チェックアウトユーザー情報
		/// </para>
		/// </summary>
		public string CheckoutUser
		{
			get
			{
				object value = this.getBasicProperty("Selnevel.elroVo.CheckoutUser");
				if (value != null)
				{
					return value.ToString();
				}
				return "";
			}
			set
			{
				this.addBasicProperty("Selnevel.elroVo.CheckoutUser", value);
			}
		}

		/// <summary>
		/// <para>ファイルが自分のチェックアウトファイルかどうかを表す属性情報
		/// </para>
		/// </summary>
		public bool IsMyCheckoutFile
		{
			get
			{
				object value = this.getBasicProperty("Selnevel.elroVo.IsMyCheckoutFile");
				// A missing key or any stored value that is not a bool, such as the string "true",
				// reads as false.
				return value != null && value is bool && (bool)value;
			}
			set
			{
				// Stores a boxed bool, so a newly created property gets Boolean as its type and
				// passes the getter's type test.
				this.addBasicProperty("Selnevel.elroVo.IsMyCheckoutFile", value);
			}
		}

		/// <summary>
		/// <para>ファイルがチェックアウトされているかどうかを表す属性情報
		/// </para>
		/// </summary>
		public bool IsCheckout
		{
			get
			{
				object value = this.getBasicProperty("Selnevel.elroVo.IsCheckout");
				// Same rule as IsMyCheckoutFile: only a stored bool true counts.
				return value != null && value is bool && (bool)value;
			}
			set
			{
				this.addBasicProperty("Selnevel.elroVo.IsCheckout", value);
			}
		}

		/// <summary>
		/// <para>ファイルの拡張子を表す属性情報
		/// </para>
		/// </summary>
		public string FileExtension
		{
			get
			{
				object value = this.getBasicProperty("Selnevel.elroVo.FileExtension");
				if (value != null)
				{
					return value.ToString();
				}
				return "";
			}
			set
			{
				this.addBasicProperty("Selnevel.elroVo.FileExtension", value);
			}
		}
	}
}
