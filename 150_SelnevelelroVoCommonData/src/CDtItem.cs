/*
 * Base model for cabinet items. Every attribute is a CDtItemProperty in the basic or extension
 * list, and typed properties such as Location, Created or FileSize are views over basic properties
 * looked up by key. getBasicProperty and addBasicProperty share a lazily built key-to-property
 * dictionary guarded by lock(this). Reading BasicProperties drops that dictionary, so outside
 * edits to the list are picked up on the next lookup. Location and LogOnUserName also keep a
 * string cache used when their property is absent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Selnevel.elroVo.Common.Data
{
	/// <summary>
	/// <para>ItemのプロパティのスーパークラスのItemPropertyです。
	/// </para>
	/// </summary>
	[Serializable]
	public class CDtItem
	{
		/// <summary>
		/// <para>文字型属性のデフォルト値です。
		/// </para>
		/// </summary>
		public const string STRING_PROPERTY_DEFAULT_VALUE = "";

		/// <summary>
		/// <para>整数型属性のデフォルト値です。
		/// </para>
		/// </summary>
		private const long INT64_PROPERTY_DEFAULT_VALUE = 0L;

		/// <summary>
		/// <para>カラー型属性のデフォルト値です。
		/// </para>
		/// </summary>
		public static readonly Color COLOR_PROPERTY_DEFAULT_VALUE = Color.FromArgb(unchecked((int)0xFFFFFF99));

		/// <summary>
		/// <para>日付型属性のデフォルト値です。
		/// </para>
		/// </summary>
		protected static readonly DateTime DATE_PROPERTY_DEFAULT_VALUE = new DateTime((long)0, DateTimeKind.Utc);

		/// <summary>
		/// <para>RegexのBackslashに対する"\"は正規表現のリプレース機能を有して使用されます。
		/// </para>
		/// </summary>
		private static Regex s_enRegex = new Regex(@"\\", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

		/// <summary>
		/// Index over m_basicProperties keyed by each property's Item. Null means it must be
		/// rebuilt from the list before the next lookup or insert.
		/// </summary>
		private Dictionary<string, CDtItemProperty> m_index;

		/// <summary>
		/// Both lists start empty for the location constructors; the list constructor replaces them
		/// with the caller's lists.
		/// </summary>
		private System.Collections.Generic.IList<CDtItemProperty> m_basicProperties = new System.Collections.Generic.List<CDtItemProperty>();
		private System.Collections.Generic.IList<CDtItemProperty> m_extendProperties = new System.Collections.Generic.List<CDtItemProperty>();

		/// <summary>
		/// Holds the location when no Selnevel.elroVo.Location property exists. Only the constructors
		/// convert backslashes to "/", so @"a\b\c" becomes "a/b/c".
		/// </summary>
		private string m_locationCache = "";
		/// <summary>
		/// Last LogOnUserName read or set, returned when no Selnevel.elroVo.LogOnUserName property
		/// exists.
		/// </summary>
		private string m_logOnUserNameCache = "";

		private CDtItem()
			: base()
		{
		}

		/// <summary>
		/// <para>CDtItemクラスの（コンストラクタ）です。
		/// </para>
		/// <para>引数で渡されたロケーションとItemTypeをセットして情報の初期化を行います。）
		/// </para>
		/// </summary>
		/// <param name="i_location">
		/// <para>アイテムのロケーション情報を表します文字列です。
		/// </para>
		/// </param>
		/// <param name="type">
		/// <para>アイテム種別情報です。
		/// </para>
		/// </param>
		public CDtItem(string i_location, DtItemType type)
			: this()
		{
			// A null location becomes an empty string, so Location does not start out null.
			this.m_locationCache = (i_location == null) ? "" : CDtItem.s_enRegex.Replace(i_location, "/");
			this.FileType = type;
		}

		/// <summary>
		/// <para>CDtItemクラスの（コンストラクタ）です。
		/// </para>
		/// <para>アイテム情報の初期化を行います。）
		/// </para>
		/// </summary>
		/// <param name="i_location">
		/// <para>アイテムのロケーション情報を表します文字列です。
		/// </para>
		/// </param>
		public CDtItem(string i_location)
			: this()
		{
			this.m_locationCache = (i_location == null) ? "" : CDtItem.s_enRegex.Replace(i_location, "/");
			this.FileType = DtItemType.UNKNOWN;
		}

		/// <summary>
		/// <para>CDtItemクラスの（コンストラクタ）です。
		/// </para>
		/// <para>IEnumerableインタフェースを継承した基本属性リストと拡張属性リストを指定して情報の初期化を行います。）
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
		public CDtItem(System.Collections.Generic.IList<CDtItemProperty> i_basics, System.Collections.Generic.IList<CDtItemProperty> i_extensions)
			: this(string.Empty, DtItemType.UNKNOWN)
		{
			// Stores the caller's lists by reference, so changes made through either side are
			// shared. m_index is still null, so the first lookup indexes these lists. FileType
			// stays UNKNOWN unless something sets it later.
			this.m_basicProperties = i_basics;
			this.m_extendProperties = i_extensions;
		}

		/// <summary>
		/// <para>アイテムのロケーション属性情報です。
		/// </para>
		/// </summary>
		public string Location
		{
			get
			{
				// A stored Location property takes precedence over the constructor value and is
				// copied into the cache.
				object value = getBasicProperty("Selnevel.elroVo.Location");
				if (value != null)
				{
					this.m_locationCache = value.ToString();
					return this.m_locationCache;
				}
				// Without the property, this returns the constructor's normalised location, or the
				// last value set or read.
				return this.m_locationCache;
			}
			set
			{
				// Writes both the property and the cache. A null value adds no property when none
				// exists, so the getter then returns the null cache.
				addBasicProperty("Selnevel.elroVo.Location", value);
				this.m_locationCache = value;
			}
		}

		/// <summary>
		/// <para>キャビネットIDを含んだアイテムのIDです。
		/// </para>
		/// </summary>
		public virtual string ID
		{
			// ID and Name are virtual; CDtCategorySearchItem overrides both with its own fields.
			get
			{
				object value = getBasicProperty("Selnevel.elroVo.Id");
				if (value != null)
				{
					return value.ToString();
				}
				return "";
			}
			set
			{
				addBasicProperty("Selnevel.elroVo.Id", value);
			}
		}

		/// <summary>
		/// <para>アイテムの区分
		/// </para>
		/// </summary>
		/// <seealso cref="DtItemType"/>
		public DtItemType FileType
		{
			// Set by the constructors and copied explicitly by clones such as CDtFaxItem.Clone; it
			// is not kept in the basic property list.
			get;
			set;
		}
		/// <summary>
		/// <para>アイテムのファイル名属性（例："sample.doc"）です。
		/// </para>
		/// </summary>
		public string FileLeafName
		{
			get
			{
				object value = getBasicProperty("Selnevel.elroVo.FileLeafName");
				if (value != null)
				{
					return value.ToString();
				}
				return "";
			}
			set
			{
				addBasicProperty("Selnevel.elroVo.FileLeafName", value);
			}
		}

		/// <summary>
		/// <para>アイテムの名称属性です。
		/// </para>
		/// </summary>
		public virtual string Name
		{
			get
			{
				object value = getBasicProperty("Selnevel.elroVo.Name");
				if (value != null)
				{
					return value.ToString();
				}
				return "";
			}
			set
			{
				addBasicProperty("Selnevel.elroVo.Name", value);
			}
		}

		/// <summary>
		/// <para>アイテムの作成者属性です。
		/// </para>
		/// </summary>
		public string Author
		{
			get
			{
				object value = getBasicProperty("Selnevel.elroVo.Author");
				if (value != null)
				{
					return value.ToString();
				}
				return "";
			}
			set
			{
				addBasicProperty("Selnevel.elroVo.Author", value);
			}
		}

		/// <summary>
		/// <para>アイテムの作成時刻属性情報です。
		/// </para>
		/// </summary>
		public DateTime Created
		{
			get
			{
				object value = getBasicProperty("Selnevel.elroVo.Created");
				if (value != null)
				{
					// The stored value must be a DateTime for this unboxing. A missing one gives
					// DATE_PROPERTY_DEFAULT_VALUE, tick 0 with UTC kind.
					return (DateTime)value;
				}
				return CDtItem.DATE_PROPERTY_DEFAULT_VALUE;
			}
			set
			{
				addBasicProperty("Selnevel.elroVo.Created", value);
			}
		}
		/// <summary>
		/// <para>アイテムのファイルサイズ属性です。
		/// </para>
		/// </summary>
		public long FileSize
		{
			get
			{
				object value = getBasicProperty("Selnevel.elroVo.FileSize");
				if (value != null)
				{
					// Accepts any stored form whose invariant text is an integer. A boxed long
					// 2048 becomes "2048" and parses back to 2048, and the string "2048" gives the
					// same result. A missing property gives 0.
					return Int64.Parse(Convert.ToString(value, CultureInfo.InvariantCulture), new System.Globalization.NumberFormatInfo());
				}
				return INT64_PROPERTY_DEFAULT_VALUE;
			}
			set
			{
				addBasicProperty("Selnevel.elroVo.FileSize", value);
			}
		}

		/// <summary>
		/// <para>アイテムの更新者属性です。
		/// </para>
		/// </summary>
		public string Editor
		{
			get
			{
				object value = getBasicProperty("Selnevel.elroVo.Editor");
				if (value != null)
				{
					return value.ToString();
				}
				return "";
			}
			set
			{
				addBasicProperty("Selnevel.elroVo.Editor", value);
			}
		}
		
		/// <summary>
		/// <para>アイテムの更新時刻属性です。
		/// </para>
		/// </summary>
		public virtual DateTime Modified
		{
			get
			{
				object value = getBasicProperty("Selnevel.elroVo.Modified");
				if (value != null)
				{
					return (DateTime)value;
				}
				return CDtItem.DATE_PROPERTY_DEFAULT_VALUE;
			}
			set
			{
				addBasicProperty("Selnevel.elroVo.Modified", value);
			}
		}

		/// <summary>
		/// <para>アイテムの最終更新時刻属性です。
		/// </para>
		/// </summary>
		public virtual DateTime LastModified
		{
			get
			{
				object value = getBasicProperty("Selnevel.elroVo.LastModified");
				if (value != null)
				{
					return (DateTime)value;
				}
				// Falls back to Modified, which itself falls back to the tick-0 default. Because
				// Modified is virtual, an override in a subclass also changes this fallback.
				return Modified;
			}
			set
			{
				addBasicProperty("Selnevel.elroVo.LastModified", value);
			}
		}

		/// <summary>
		/// <para>アイテムのバージョン属性です。
		/// </para>
		/// </summary>
		public string Version
		{
			get
			{
				object value = getBasicProperty("Selnevel.elroVo.CurrentVersion");
				if (value != null)
				{
					return value.ToString();
				}
				return "";
			}
			set
			{
				addBasicProperty("Selnevel.elroVo.CurrentVersion", value);
			}
		}

		/// <summary>
		/// <para>アイテムのエンコーディングロケーション属性です。
		/// </para>
		/// </summary>
		public string EncodedAbsLocation
		{
			get
			{
				object value = getBasicProperty("Selnevel.elroVo.EncodedAbsLocation");
				if (value != null)
				{
					return value.ToString();
				}
				return "";
			}
			set
			{
				addBasicProperty("Selnevel.elroVo.EncodedAbsLocation", value);
			}
		}

		/// <summary>
		/// <para>アイテムのサムネイル画像属性情報です。
		/// </para>
		/// </summary>
		public CDtThumbnail ThumbnailL
		{
			get
			{
				object value = getBasicProperty("Selnevel.elroVo.ThumbnailL");
				if (value != null)
				{
					return (CDtThumbnail)value;
				}
				// Reading a missing thumbnail creates an empty CDtThumbnail and stores it. The
				// getter therefore adds a basic property, and later reads return that same
				// instance.
				CDtThumbnail thumbnail = new CDtThumbnail();
				addBasicProperty("Selnevel.elroVo.ThumbnailL", thumbnail);
				return thumbnail;
			}
			set
			{
				addBasicProperty("Selnevel.elroVo.ThumbnailL", value);
			}
		}

		/// <summary>
		/// <para>アイテムのサムネイル画像属性情報です。
		/// </para>
		/// </summary>
		public CDtThumbnail ThumbnailM
		{
			get
			{
				object value = getBasicProperty("Selnevel.elroVo.ThumbnailM");
				if (value != null)
				{
					return (CDtThumbnail)value;
				}
				// Same create-and-store behaviour as ThumbnailL.
				CDtThumbnail thumbnail = new CDtThumbnail();
				addBasicProperty("Selnevel.elroVo.ThumbnailM", thumbnail);
				return thumbnail;
			}
			set
			{
				addBasicProperty("Selnevel.elroVo.ThumbnailM", value);
			}
		}

		/// <summary>
		/// <para>アイテムのサムネイル画像属性情報です。
		/// </para>
		/// </summary>
		public CDtThumbnail ThumbnailS
		{
			get
			{
				object value = getBasicProperty("Selnevel.elroVo.ThumbnailS");
				if (value != null)
				{
					return (CDtThumbnail)value;
				}
				CDtThumbnail thumbnail = new CDtThumbnail();
				addBasicProperty("Selnevel.elroVo.ThumbnailS", thumbnail);
				return thumbnail;
			}
			set
			{
				addBasicProperty("Selnevel.elroVo.ThumbnailS", value);
			}
		}

		/// <summary>
		/// <para>基本属性のリストを参照または書き込む時は、このプロパティを使用して下さい。
		/// </para> 
		/// </summary>
		public System.Collections.Generic.IList<CDtItemProperty> BasicProperties
		{
			get
			{
				// The list is handed out for callers to modify, so the index is dropped first. The
				// next getBasicProperty or addBasicProperty rebuilds it from the list's current
				// contents.
				lock (this)
				{
					this.m_index = null;
				}
				return this.m_basicProperties;
			}
		}

		/// <summary>
		/// <para>拡張属性のリストを参照または書き込む時は、このプロパティを使用して下さい。
		/// </para> 
		/// </summary>
		public System.Collections.Generic.IList<CDtItemProperty> ExtendProperties
		{
			get
			{
				return this.m_extendProperties;
			}
		}

		/// <summary>
		/// <para>基本属性を新規に追加する場合は、このメソッドを使用して下さい。
		/// </para>
		/// </summary>
		/// <param name="key">
		/// <para>基本属性KEY情報
		/// </para> 
		/// </param>
		/// <param name="value">
		/// <para>基本属性VALUE情報
		/// </para> 
		/// </param>
		protected void addBasicProperty(string key, object value)
		{
			// The lock keeps two threads from building or updating the index at the same time.
			lock (this)
			{
				if (this.m_index == null)
				{
					// Rebuilt from the list using each property's Item as key. Dictionary.Add
					// throws ArgumentException if two properties share an Item.
					this.m_index = new System.Collections.Generic.Dictionary<string, CDtItemProperty>(this.m_basicProperties.Count);
					foreach (CDtItemProperty tempProperty in this.m_basicProperties)
					{
						this.m_index.Add(tempProperty.Item, tempProperty);
					}
				}

				if (this.m_index.ContainsKey(key))
				{
					// An existing property is updated in place, even to null, and keeps the type
					// it was created with.
					this.m_index[key].Value = value;
				}
				else if (value != null)
				{
					// A missing key with a null value is ignored. Otherwise a new basic property
					// is created whose type is the value's runtime type, for example Int64 for a
					// boxed long.
					CDtItemProperty basicProperty = new CDtItemProperty(key, value.GetType(), value, null, null, true, false, DtItemProprtyType.BASIC_ITEM_PROPERTY, true, true, true);
					this.m_index.Add(basicProperty.Item, basicProperty);
					// Added to both the index and the list, so the two stay consistent without a
					// rebuild.
					this.m_basicProperties.Add(basicProperty);
				}
			}
		}

		/// <summary>
		/// <para>基本属性を取得するメソッドです。
		/// </para> 
		/// </summary>
		/// <param name="key">
		/// <para>基本属性KEY情報
		/// </para> 
		/// </param>
		/// <returns>
		/// <para>取得した情報のValueを返却します。
		/// </para> 
		/// </returns>
		protected object getBasicProperty(string key)
		{
			lock (this)
			{
				if (this.m_index == null)
				{
					this.m_index = new Dictionary<string, CDtItemProperty>(this.m_basicProperties.Count);
					foreach (CDtItemProperty tempProperty in this.m_basicProperties)
					{
						this.m_index.Add(tempProperty.Item, tempProperty);
					}
				}
				try
				{
					// A missing key yields null, the same as a property whose Value is null, so
					// callers cannot tell the two apart.
					return m_index.ContainsKey(key) ? this.m_index[key].Value : null;
				}
				catch (InvalidOperationException)
				{
					// An InvalidOperationException raised while reading the stored value is
					// treated as a missing value.
					return null;
				}
			}
		}

		/// <summary>
		/// <para>文字列表現メソッドです。
		/// </para> 
		/// </summary>
		/// <returns>
		/// <para>文字列表現の値を返却します。
		/// </para> 
		/// </returns>
		public override string ToString()
		{
			// Uses the Location getter, so calling ToString may refresh the location cache.
			// CDtFaxItem appends its own fields after this text.
			return (new System.Text.StringBuilder()
				.Append("Location=").Append(this.Location).Append(";")
				.Append("FileType=").Append(this.FileType).Append(";")
				.ToString());
		}

		/// <summary>
		/// <para>アイテムを作成したユーザー（論理ユーザー名）属性です。
		/// </para>
		/// </summary>
		public string LogOnUserName
		{
			get
			{
				object value = getBasicProperty("Selnevel.elroVo.LogOnUserName");
				if (value != null)
				{
					// Same caching rule as Location: a stored value refreshes the cache; otherwise
					// the last cached value, initially empty, is returned.
					this.m_logOnUserNameCache = value.ToString();
					return this.m_logOnUserNameCache;
				}
				return this.m_logOnUserNameCache;
			}
			set
			{
				addBasicProperty("Selnevel.elroVo.LogOnUserName", value);
				this.m_logOnUserNameCache = value;
			}
		}

		/// <summary>
		/// Basic properties get only their value trimmed, while extension properties also get their
		/// display name trimmed.
		/// </summary>
		public void TrimProperties()
		{
			if (this.BasicProperties != null)
			{
				foreach (CDtItemProperty itemProperty in this.BasicProperties)
				{
					itemProperty.TrimValue();
				}
			}
			if (this.ExtendProperties != null)
			{
				foreach (CDtItemProperty itemProperty in this.ExtendProperties)
				{
					itemProperty.TrimValue();
					itemProperty.TrimDisplayName();
				}
			}
		}
	}
}
