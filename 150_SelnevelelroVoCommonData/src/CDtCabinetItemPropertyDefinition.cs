using System;
using System.Collections;
using System.Collections.Generic;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Common.Data
{
	/// <summary>
	/// <para>In elroVo, this class controls the item property of the cabinet.</para>
	/// <para>Item property contains the following.</para>
	/// <para>・Item name *CanName</para>
	/// <para>・Value *value (includes the display value)</para>
	/// <para>・Type of val *type</para>
	/// <para>・Item type *FileItem, FolderItem, MarkItem</para>
	/// <para>・Display name</para>
	/// <para>※The items in *mark are in the guide.</para>
	/// </summary>
	[Serializable]
	public class CDtCabinetItemPropertyDefinition
	{
		/// <summary>
		/// Both lists are kept as passed in. basics and exts are lazy name lookups over them, built
		/// on demand and dropped whenever the matching list property is read.
		/// </summary>
		private System.Collections.Generic.IList<CDtItemProperty> m_basicProperties;
		private System.Collections.Generic.IList<CDtItemProperty> m_extensionProperties;
		private Dictionary<string, CDtItemProperty> basics;
		private Dictionary<string, CDtItemProperty> exts;

		private CDtCabinetItemPropertyDefinition()
			: base()
		{
		}

		/// <summary>
		/// <para>The constructor CDtCabinetItemPropertyDefinition.</para>
		/// </summary>
		/// <param name="i_basicProperties">
		/// <para>Includes the list of the basic item property.</para>
		/// </param>
		/// <param name="i_extensionProperties">
		/// <para>Includes the list of the extended property.</para>
		/// </param>
		public CDtCabinetItemPropertyDefinition(System.Collections.Generic.IList<CDtItemProperty> i_basicProperties, System.Collections.Generic.IList<CDtItemProperty> i_extensionProperties)
		{
			// The lists are not copied or null-checked. A null list lets construction succeed, but
			// the first lookup then throws NullReferenceException on Count.
			this.m_basicProperties = i_basicProperties;
			this.m_extensionProperties = i_extensionProperties;
		}

		/// <summary>
		/// <para>Gets the item list of the basic item property as IList.</para>
		/// </summary>
		public System.Collections.Generic.IList<CDtItemProperty> BasicProperties
		{
			get
			{
				lock (this)
				{
					// The caller may change the list through the returned reference, so the lookup
					// is dropped and rebuilt from the list on the next GetBasicItemProperty.
					this.basics = null;
				}
				return this.m_basicProperties;
			}
		}

		/// <summary>
		/// <para>Gets the list of the expansion item property as IList.</para>
		/// </summary>
		public System.Collections.Generic.IList<CDtItemProperty> ExtensionProperties
		{
			get
			{
				lock (this)
				{
					// Same rule as BasicProperties, applied to the extension lookup.
					this.exts = null;
				}
				return this.m_extensionProperties;
			}
		}

		/// <summary>
		/// <para>Gets the basic item property.</para>
		/// </summary>
		/// <param name="itemName">
		/// <para>Specifies the item name.</para>
		/// </param>
		/// <returns>
		/// <para>Returns CDtItemProperty.</para>
		/// </returns>
		public CDtItemProperty GetBasicItemProperty(string itemName)
		{
			lock (this)
			{
				if (this.basics == null)
				{
					this.basics = new Dictionary<string, CDtItemProperty>(m_basicProperties.Count);
					foreach (CDtItemProperty itemProperty in this.m_basicProperties)
					{
						// Item names must be unique and non-null. Dictionary.Add throws
						// ArgumentException on a duplicate and ArgumentNullException on a null
						// name.
						this.basics.Add(itemProperty.Item, itemProperty);
					}
				}
				// An unknown name yields null rather than an exception. A null itemName throws
				// ArgumentNullException from ContainsKey.
				return this.basics.ContainsKey(itemName) ? this.basics[itemName] : null;
			}
		}

		/// <summary>
		/// <para>Gets the extension item property.</para>
		/// </summary>
		/// <param name="itemName">
		/// <para>Specifies the item name.</para>
		/// </param>
		/// <returns>
		/// <para>Returns CDtItemProperty.</para>
		/// </returns>
		public CDtItemProperty GetExtensionItemProperty(string itemName)
		{
			lock (this)
			{
				if (this.exts == null)
				{
					this.exts = new Dictionary<string, CDtItemProperty>(this.m_extensionProperties.Count);
					foreach (CDtItemProperty itemProperty in this.m_extensionProperties)
					{
						this.exts.Add(itemProperty.Item, itemProperty);
					}
				}
				return this.exts.ContainsKey(itemName) ? this.exts[itemName] : null;
			}
		}

		/// <summary>
		/// Reading both list properties here also drops both lookups. Only extension properties get
		/// their display name trimmed.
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
			if (this.ExtensionProperties != null)
			{
				foreach (CDtItemProperty itemProperty in this.ExtensionProperties)
				{
					itemProperty.TrimValue();
					itemProperty.TrimDisplayName();
				}
			}
		}
	}
}
