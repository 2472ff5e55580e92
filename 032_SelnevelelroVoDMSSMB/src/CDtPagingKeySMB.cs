/*
 * Holds paging state for a listing that reads from a WDS continuation key and per-target FSD keys.
 * The state is kept as XML so it can travel between calls. SerializeMe drops exhausted FSD keys
 * and returns null once every source is done. Deserialize rebuilds the same state. m_initialized
 * is set by any write to WDSPagingKey, so the order of assignments matters.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml.Linq;

namespace Selnevel.elroVo.DMS.SMB
{
	/// <summary>
	/// SMBのページング情報です。
	/// </summary>
	internal class CDtPagingKeySMB
	{
		/// <summary>
		/// 新規クラスを初期化します
		/// </summary>
		internal CDtPagingKeySMB()
		{
			// Assigning through the property sets m_initialized, so it is reset last.
			this.WDSPagingKey = null;
			this.FSDPagingKeys = new Dictionary<string, string>();
			this.IsWdsAvailable = true;
			this.IsFSDTargetsLoaded = false;

			this.m_initialized = false;
		}

		/// <summary>
		/// ワークディレクトリサーバの継続キーを指定してクラスを初期化します。
		/// </summary>
		/// <param name="wdsPagingKey">ワークディレクトリサーバの継続キー</param>
		internal CDtPagingKeySMB(string wdsPagingKey)
			: this()
		{
			// A null argument skips the setter, leaving m_initialized false so WDSCompleted stays
			// false.
			if (wdsPagingKey != null)
			{
			this.WDSPagingKey = wdsPagingKey;
			}
		}

		/// <summary>
		/// 最初の呼び出し直後にWDSが有効かどうかを設定します。
		/// </summary>
		internal bool IsWdsAvailable
		{
			get;
			set;
		}

		/// <summary>
		/// WDSからの情報をすべて取得したかどうかを取得します。
		/// </summary>
		internal bool WDSCompleted
		{
			// True only after a key has been assigned and that key is now null.
			get { return this.m_initialized && this.WDSPagingKey == null; }
		}

		/// <summary>
		/// ワークディレクトリサーバの継続キーを取得または設定します。
		/// </summary>
		internal string WDSPagingKey
		{
			get { return this.m_wdsPagingKey; }
			set {
				this.m_wdsPagingKey = value ;
				this.m_initialized = true;
			}
		}

		/// <summary>
		/// FSDにアクセスする際のターゲットがすべて取得できているかどうかを取得／設定します。
		/// </summary>
		internal bool IsFSDTargetsLoaded
		{
			get;
			set;
		}

		/// <summary>
		/// FSDのページング情報を保持する辞書を取得／設定します。
		/// </summary>
		internal IDictionary<string,string> FSDPagingKeys
		{
			get;
			set;
		}

		/// <summary>
		/// 自分の内容を文字列にシリアライズします。
		/// </summary>
		internal string SerializeMe()
		{
			//一度空でない値を格納したKeyが空であった場合はリストから除外し、再度要求させないようにする

			var emptyKeys = this.FSDPagingKeys.Where(x => string.IsNullOrEmpty(x.Value)).Select(x=>x.Key).ToArray();
			// Empty values are removed so they are not requested again.
			for( var i = 0; i < emptyKeys.Count(); i++)
			{
				this.FSDPagingKeys.Remove(emptyKeys[i]);
			}

			// Returns null when WDS is done, FSD targets are loaded or WDS is unavailable, and no
			// FSD keys remain.
			if (this.WDSCompleted)
			{
				if (this.IsFSDTargetsLoaded || !this.IsWdsAvailable)
				{
					if (this.FSDPagingKeys.Count == 0)
					{
						return null;
					}
				}
			}

			// A null WDSPagingKey produces an empty element, which Deserialize maps back to null.
			// Booleans are written as "true"/"false".
			XDocument doc = new XDocument(new XDeclaration("1.0", "utf-16", "yes"),
					new XElement("Root",
						new XElement("IsWdsAvailable", this.IsWdsAvailable),
						new XElement("WDSPagingKey", this.WDSPagingKey),
						new XElement("initialized", this.m_initialized),
						new XElement("IsFSDTargetsLoaded", this.IsFSDTargetsLoaded),
						new XElement("FSDPagingKeys")
					)
				);
			XElement elmFSDKeys = doc.Descendants("FSDPagingKeys").First();
			foreach( var kvp in this.FSDPagingKeys )
			{
				elmFSDKeys.Add(
					new XElement("FSDPagingKey",
						new XAttribute("Key", kvp.Key),
						kvp.Value
					)
				);
			}
			StringBuilder builder = new StringBuilder();
			// The declaration names utf-16, matching the encoding a StringWriter reports.
			using (StringWriter writer = new StringWriter(builder, CultureInfo.CurrentCulture))
			{
				doc.Save(writer);
				writer.Close();
			}
			return builder.ToString();
		}

		/// <summary>
		/// 指定した文字列から自分のインスタンスに内容を復元します。
		/// </summary>
		internal static CDtPagingKeySMB Deserialize(string metaPagingKey)
		{
			XDocument doc;

			using (StringReader reader = new StringReader(metaPagingKey))
			{
				doc = XDocument.Load(reader);
			}

			CDtPagingKeySMB createdPaginKey = new CDtPagingKeySMB();

			// Each First() throws if its element is missing. Booleans compare case-insensitively
			// against "True".
			createdPaginKey.IsWdsAvailable = System.Boolean.TrueString.Equals(doc.Descendants("IsWdsAvailable").First().Value, StringComparison.OrdinalIgnoreCase);
			string wdsPagingKey = doc.Descendants("WDSPagingKey").First().Value;
			// This setter forces m_initialized to true, so the next line must run after it to
			// restore the stored value.
			createdPaginKey.WDSPagingKey = string.IsNullOrEmpty(wdsPagingKey) ? null : wdsPagingKey;
			createdPaginKey.m_initialized = System.Boolean.TrueString.Equals(doc.Descendants("initialized").First().Value, StringComparison.OrdinalIgnoreCase);
			createdPaginKey.IsFSDTargetsLoaded = System.Boolean.TrueString.Equals(doc.Descendants("IsFSDTargetsLoaded").First().Value, StringComparison.OrdinalIgnoreCase);
			foreach( var pagingKey in doc.Descendants("FSDPagingKey") )
			{
				// A repeated Key attribute throws on Add.
				createdPaginKey.FSDPagingKeys.Add(
					pagingKey.Attribute("Key").Value,
					pagingKey.Value
				);
			}
			return createdPaginKey;
		}

		/// <summary>
		/// Written only through WDSPagingKey, so that m_initialized tracks assignments.
		/// </summary>
		private string m_wdsPagingKey;
		private bool m_initialized;
	}
}
