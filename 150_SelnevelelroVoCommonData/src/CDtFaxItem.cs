/*
 * Models a fax document as a file item whose fax attributes live in the inherited basic property
 * list under keys beginning "Selnevel.elroVo.Fax". They are read and written through
 * getBasicProperty and addBasicProperty. Text, count and enum getters fall back instead of
 * failing: strings give empty, counts give 0, and enums give None after an Enum.IsDefined check.
 * The two times give null when absent. CoverSheetIndex, StatusDetail and RecipientNumberType are
 * plain auto-properties outside the lists, so Clone copies them by hand after rebuilding both
 * property lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Common.Data
{
	/// <summary>
	/// <para>FaxItemのプロパティ情報のクラスです。
	/// </para>
	/// </summary>
	[Serializable]
	public class CDtFaxItem : CDtFileItem, ICloneable
	{
		/// <summary>
		/// <para>Faxアイテムクラスの（コンストラクタ）です。
		/// </para>
		/// <para>（アイテム情報の初期化を行います。）
		/// </para> 
		/// </summary>
		/// <param name="i_location">
		/// <para>Faxアイテムのロケーション情報を表します文字列です。
		/// </para>
		/// </param>
		public CDtFaxItem(string i_location)
			: base(i_location)
		{
			// Initialises the three fields that are not stored as basic properties. The private
			// list constructor below does not do this, which is why Clone assigns them explicitly.
			this.CoverSheetIndex = 0;
			this.StatusDetail = string.Empty;
			this.RecipientNumberType = DtFaxNumberType.None;
		}

		/// <summary>
		/// <para>Faxアイテムクラスの（コンストラクタ）です。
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
		private CDtFaxItem(System.Collections.Generic.IList<CDtItemProperty> i_basics, System.Collections.Generic.IList<CDtItemProperty> i_extensions)
			: base(i_basics, i_extensions)
		{
		}

		/// <summary>
		/// <para>Fax原稿のDocumentName属性情報
		/// </para>
		/// </summary>
		public string DocumentName
		{
			get
			{
				// A missing key comes back as null. Any stored object is turned into text with
				// ToString, so a non-string value still reads as its string form.
				object value = this.getBasicProperty("Selnevel.elroVo.FaxDocumentName");
				if (value != null)
				{
					return value.ToString();
				}
				return string.Empty;
			}
			set
			{
				// Setting null adds nothing when the key is absent and clears the value when it
				// exists. Either way the getter then returns an empty string.
				this.addBasicProperty("Selnevel.elroVo.FaxDocumentName", value);
			}
		}

		/// <summary>
		/// <para>Fax原稿のUserName属性情報
		/// </para>
		/// </summary>
		public string UserName
		{
			get
			{
				object value = this.getBasicProperty("Selnevel.elroVo.FaxUserName");
				if (value != null)
				{
					return value.ToString();
				}
				return string.Empty;
			}
			set
			{
				this.addBasicProperty("Selnevel.elroVo.FaxUserName", value);
			}
		}

		/// <summary>
		/// <para>Fax原稿のPrinterName属性情報
		/// </para>
		/// </summary>
		public string PrinterName
		{
			get
			{
				object value = this.getBasicProperty("Selnevel.elroVo.FaxPrinterName");
				if (value != null)
				{
					return value.ToString();
				}
				return string.Empty;
			}
			set
			{
				this.addBasicProperty("Selnevel.elroVo.FaxPrinterName", value);
			}
		}

		/// <summary>
		/// <para>Fax原稿のcoverSheetCount属性情報
		/// </para>
		/// </summary>
		public int CoverSheetCount
		{
			get
			{
				object value = this.getBasicProperty("Selnevel.elroVo.FaxCoverSheetCount");
				if (value != null)
				{
					try
					{
						// Invariant culture keeps string parsing independent of the thread
						// culture. A stored int or a numeric string such as "12" converts to 12.
						// "abc" throws FormatException and a value above Int32.MaxValue throws
						// OverflowException; both are swallowed, so the getter returns 0.
						return Convert.ToInt32(value, CultureInfo.InvariantCulture);
					}
					catch (FormatException)
					{
					}
					catch (InvalidCastException)
					{
					}
					catch (OverflowException)
					{
					}
				}
				// Reached both for a missing key and for a value that failed to convert, so 0
				// cannot tell the two apart.
				return 0;
			}
			set
			{
				// The int is boxed, so a newly created property records Int32 as its type.
				this.addBasicProperty("Selnevel.elroVo.FaxCoverSheetCount", value);
			}
		}

		/// <summary>
		/// <para>Fax原稿のDataCount属性情報
		/// </para>
		/// </summary>
		public int DataCount
		{
			get
			{
				object value = this.getBasicProperty("Selnevel.elroVo.FaxDataCount");
				if (value != null)
				{
					try
					{
						return Convert.ToInt32(value, CultureInfo.InvariantCulture);
					}
					catch (FormatException)
					{
					}
					catch (InvalidCastException)
					{
					}
					catch (OverflowException)
					{
					}
				}
				return 0;
			}
			set
			{
				this.addBasicProperty("Selnevel.elroVo.FaxDataCount", value);
			}
		}

		/// <summary>
		/// <para>Fax原稿のsendTime属性情報
		/// </para>
		/// </summary>
		public DateTime? SendTime
		{
			get
			{
				object value = this.getBasicProperty("Selnevel.elroVo.FaxSendTime");
				if (value != null)
				{
					// Unboxes directly, so the stored object must be a DateTime. The setter stores
					// either a DateTime or null, because a null Nullable boxes to null, and the
					// check above treats that as missing.
					return (DateTime)value;
				}
				return null;
			}
			set
			{
				this.addBasicProperty("Selnevel.elroVo.FaxSendTime", value);
			}
		}

		/// <summary>
		/// <para>Fax原稿のCompletionTime属性情報
		/// </para>
		/// </summary>
		public DateTime? CompletionTime
		{
			get
			{
				object value = this.getBasicProperty("Selnevel.elroVo.FaxCompletionTime");
				if (value != null)
				{
					return (DateTime)value;
				}
				return null;
			}
			set
			{
				this.addBasicProperty("Selnevel.elroVo.FaxCompletionTime", value);
			}
		}

		/// <summary>
		/// <para>Fax原稿のmachineName属性情報
		/// </para>
		/// </summary>
		public string MachineName
		{
			get
			{
				object value = this.getBasicProperty("Selnevel.elroVo.FaxMachineName");
				if (value != null)
				{
					return value.ToString();
				}
				return string.Empty;
			}
			set
			{
				this.addBasicProperty("Selnevel.elroVo.FaxMachineName", value);
			}
		}

		/// <summary>
		/// <para>Fax原稿のPaperSize属性情報
		/// </para>
		/// </summary>
		public DtPaperSize PaperSize
		{
			get
			{
				// Although the property is named PaperSize, it is stored under the FaxImageSize
				// key.
				object value = this.getBasicProperty("Selnevel.elroVo.FaxImageSize");
				if (value != null)
				{
					// Starts at 0, so a value that fails to convert is tested as 0. It yields that
					// member only if DtPaperSize defines 0, and None otherwise.
					int number = 0;
					try
					{
						// The setter stores the enum itself, and Convert.ToInt32 turns it back
						// into its numeric value before the check below.
						number = Convert.ToInt32(value, CultureInfo.InvariantCulture);
					}
					catch (FormatException)
					{
					}
					catch (InvalidCastException)
					{
					}
					catch (OverflowException)
					{
					}
					// Numbers with no matching member, such as an out-of-range raw int written by
					// other code, read as None rather than as an undefined enum value.
					if (!Enum.IsDefined(typeof(DtPaperSize), number))
					{
						return DtPaperSize.None;
					}
					return (DtPaperSize)number;
				}
				return DtPaperSize.None;
			}
			set
			{
				this.addBasicProperty("Selnevel.elroVo.FaxImageSize", value);
			}
		}

		/// <summary>
		/// <para>Fax原稿のlineName属性情報
		/// </para>
		/// </summary>
		public string LineName
		{
			get
			{
				// Stored under the FaxSendSettingsLineName key, not a LineName key.
				object value = this.getBasicProperty("Selnevel.elroVo.FaxSendSettingsLineName");
				if (value != null)
				{
					return value.ToString();
				}
				return string.Empty;
			}
			set
			{
				this.addBasicProperty("Selnevel.elroVo.FaxSendSettingsLineName", value);
			}
		}

		/// <summary>
		/// <para>Fax原稿のrecipientName属性情報
		/// </para>
		/// </summary>
		public string RecipientName
		{
			get
			{
				object value = this.getBasicProperty("Selnevel.elroVo.FaxRecipientName");
				if (value != null)
				{
					return value.ToString();
				}
				return string.Empty;
			}
			set
			{
				this.addBasicProperty("Selnevel.elroVo.FaxRecipientName", value);
			}
		}

		/// <summary>
		/// <para>Fax原稿のrecipientNumber属性情報
		/// </para>
		/// </summary>
		public string RecipientNumber
		{
			get
			{
				object value = this.getBasicProperty("Selnevel.elroVo.FaxRecipientNumber");
				if (value != null)
				{
					return value.ToString();
				}
				return string.Empty;
			}
			set
			{
				this.addBasicProperty("Selnevel.elroVo.FaxRecipientNumber", value);
			}
		}

		/// <summary>
		/// <para>Fax原稿のrecipientCompany属性情報
		/// </para>
		/// </summary>
		public string RecipientCompany
		{
			get
			{
				object value = this.getBasicProperty("Selnevel.elroVo.FaxRecipientCompany");
				if (value != null)
				{
					return value.ToString();
				}
				return string.Empty;
			}
			set
			{
				this.addBasicProperty("Selnevel.elroVo.FaxRecipientCompany", value);
			}
		}

		/// <summary>
		/// <para>Fax原稿のrecipientDepartment属性情報
		/// </para>
		/// </summary>
		public string RecipientDepartment
		{
			get
			{
				object value = this.getBasicProperty("Selnevel.elroVo.FaxRecipientDepartment");
				if (value != null)
				{
					return value.ToString();
				}
				return string.Empty;
			}
			set
			{
				this.addBasicProperty("Selnevel.elroVo.FaxRecipientDepartment", value);
			}
		}

		/// <summary>
		/// <para>Fax原稿のrecipientCount属性情報
		/// </para>
		/// </summary>
		public int RecipientCount
		{
			get
			{
				object value = this.getBasicProperty("Selnevel.elroVo.FaxRecipientCount");
				if (value != null)
				{
					try
					{
						return Convert.ToInt32(value, CultureInfo.InvariantCulture);
					}
					catch (FormatException)
					{
					}
					catch (InvalidCastException)
					{
					}
					catch (OverflowException)
					{
					}
				}
				return 0;
			}
			set
			{
				this.addBasicProperty("Selnevel.elroVo.FaxRecipientCount", value);
			}
		}

		/// <summary>
		/// <para>Fax原稿のProtocol属性情報
		/// </para>
		/// </summary>
		public DtFaxProtocol Protocol
		{
			get
			{
				// Stored under the FaxRecipientProtocol key.
				object value = this.getBasicProperty("Selnevel.elroVo.FaxRecipientProtocol");
				if (value != null)
				{
					// Unlike PaperSize and Status, this starts at -1. A failed conversion is
					// therefore checked as -1 and comes out as None unless DtFaxProtocol defines
					// -1.
					int number = -1;
					try
					{
						number = Convert.ToInt32(value, CultureInfo.InvariantCulture);
					}
					catch (FormatException)
					{
					}
					catch (InvalidCastException)
					{
					}
					catch (OverflowException)
					{
					}
					if (!Enum.IsDefined(typeof(DtFaxProtocol), number))
					{
						return DtFaxProtocol.None;
					}
					return (DtFaxProtocol)number;
				}
				return DtFaxProtocol.None;
			}
			set
			{
				this.addBasicProperty("Selnevel.elroVo.FaxRecipientProtocol", value);
			}
		}

		/// <summary>
		/// <para>Fax原稿のStatus属性情報
		/// </para>
		/// </summary>
		public DtFaxStatus Status
		{
			get
			{
				object value = this.getBasicProperty("Selnevel.elroVo.FaxStatus");
				if (value != null)
				{
					// Uses the same conversion and Enum.IsDefined fallback as PaperSize, with 0 as
					// the starting value.
					int number = 0;
					try
					{
						number = Convert.ToInt32(value, CultureInfo.InvariantCulture);
					}
					catch (FormatException)
					{
					}
					catch (InvalidCastException)
					{
					}
					catch (OverflowException)
					{
					}
					if (!Enum.IsDefined(typeof(DtFaxStatus), number))
					{
						return DtFaxStatus.None;
					}
					return (DtFaxStatus)number;
				}
				return DtFaxStatus.None;
			}
			set
			{
				this.addBasicProperty("Selnevel.elroVo.FaxStatus", value);
			}
		}

		/// <summary>
		/// <para>Fax原稿のSendCount属性情報
		/// </para>
		/// </summary>
		public int SendCount
		{
			get
			{
				object value = this.getBasicProperty("Selnevel.elroVo.FaxSendCount");
				if (value != null)
				{
					try
					{
						return Convert.ToInt32(value, CultureInfo.InvariantCulture);
					}
					catch (FormatException)
					{
					}
					catch (InvalidCastException)
					{
					}
					catch (OverflowException)
					{
					}
				}
				return 0;
			}
			set
			{
				this.addBasicProperty("Selnevel.elroVo.FaxSendCount", value);
			}
		}

		/// <summary>
		/// <para>Fax原稿のCompletedPages属性情報
		/// </para>
		/// </summary>
		public int CompletedPages
		{
			get
			{
				object value = this.getBasicProperty("Selnevel.elroVo.FaxCompletedPages");
				if (value != null)
				{
					try
					{
						return Convert.ToInt32(value, CultureInfo.InvariantCulture);
					}
					catch (FormatException)
					{
					}
					catch (InvalidCastException)
					{
					}
					catch (OverflowException)
					{
					}
				}
				return 0;
			}
			set
			{
				this.addBasicProperty("Selnevel.elroVo.FaxCompletedPages", value);
			}
		}

		/// <summary>
		/// <para>Fax原稿の表紙シートのインデックス
		/// </para>
		/// </summary>
		public int CoverSheetIndex
		{
			// CoverSheetIndex and the two properties after it are ordinary auto-properties, so
			// they never appear in BasicProperties.
			get;
			set;
		}

		/// <summary>
		/// <para>Fax原稿のステータス詳細
		/// </para>
		/// </summary>
		public string StatusDetail
		{
			get;
			set;
		}

		/// <summary>
		/// <para>受信者の番号の種類
		/// </para>
		/// </summary>
		public DtFaxNumberType RecipientNumberType
		{
			get;
			set;
		}

		public object Clone()
		{
			// Fresh Collection instances give the clone its own lists, so adding or removing
			// properties on either item leaves the other unchanged.
			IList<CDtItemProperty> basics = new Collection<CDtItemProperty>();
			// Reading BasicProperties clears this item's name index, which is rebuilt on the next
			// typed-property access.
			foreach (CDtItemProperty itemProperty in this.BasicProperties)
			{
				// CloneExceptValue yields a new property without its value. The next line assigns
				// the source's Value to it, giving a separate property object with the same value.
				CDtItemProperty newItemProperty = itemProperty.CloneExceptValue();
				newItemProperty.Value = itemProperty.Value;
				basics.Add(newItemProperty);
			}
			IList<CDtItemProperty> extensions = new Collection<CDtItemProperty>();
			// Extension properties are copied the same way. ExtendProperties returns its list
			// without touching the index.
			foreach (CDtItemProperty itemProperty in this.ExtendProperties)
			{
				CDtItemProperty newItemProperty = itemProperty.CloneExceptValue();
				newItemProperty.Value = itemProperty.Value;
				extensions.Add(newItemProperty);
			}
			// The private constructor runs through CDtItem's list constructor, which sets FileType
			// to UNKNOWN and leaves the three auto-properties at their defaults (StatusDetail
			// null). That is why the initializer copies FileType, CoverSheetIndex, StatusDetail
			// and RecipientNumberType.
			return new CDtFaxItem(basics, extensions)
			{
				FileType = this.FileType,
				CoverSheetIndex = this.CoverSheetIndex,
				StatusDetail = this.StatusDetail,
				RecipientNumberType = this.RecipientNumberType
			};
		}

		public override string ToString()
		{
			// Starts with the base Location and FileType text, then appends each fax attribute as
			// "Name=value;" through its getter, so the fallbacks show. A missing count prints 0
			// and a missing enum prints None. A null SendTime appends nothing, giving
			// "SendTime=;".
			return new StringBuilder().Append(base.ToString()).Append("DocumentName=").Append(this.DocumentName).Append(";").Append("UserName=").Append(this.UserName).Append(";").Append("PrinterName=").Append(this.PrinterName).Append(";").Append("CoverSheetCount=").Append(this.CoverSheetCount).Append(";").Append("DataCount=").Append(this.DataCount).Append(";").Append("SendTime=").Append(this.SendTime).Append(";").Append("CompletionTime=").Append(this.CompletionTime).Append(";").Append("MachineName=").Append(this.MachineName).Append(";").Append("PaperSize=").Append(this.PaperSize).Append(";").Append("LineName=").Append(this.LineName).Append(";").Append("RecipientName=").Append(this.RecipientName).Append(";").Append("RecipientNumber=").Append(this.RecipientNumber).Append(";").Append("RecipientCompany=").Append(this.RecipientCompany).Append(";").Append("RecipientDepartment=").Append(this.RecipientDepartment).Append(";").Append("RecipientCount=").Append(this.RecipientCount).Append(";").Append("Protocol=").Append(this.Protocol).Append(";").Append("Status=").Append(this.Status).Append(";").Append("SendCount=").Append(this.SendCount).Append(";").Append("CompletedPages=").Append(this.CompletedPages).Append(";").Append("CoverSheetIndex=").Append(this.CoverSheetIndex).Append(";").Append("StatusDetail=").Append(this.StatusDetail).Append(";").Append("RecipientNumberType=").Append(this.RecipientNumberType).Append(";").ToString();
		}
	}
}
