using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using Selnevel.elroVo.Common.Data;


namespace Selnevel.elroVo.DMS
{
	/// <summary>
	/// The class object is sent by GetInstalledAccessInfo method.
	/// </summary>
	/// <remarks>Version 3.0.0</remarks>
	public class CDtAccessInfoData
	{
		/// <summary>String storing object. </summary>
		private readonly StringBuilder m_sb = new StringBuilder();

        /// <summary>
        /// Initializes a new instance of the CDtAccessInfoData class.
        /// </summary>
        internal CDtAccessInfoData()
        {
        }

        #region Property
        #region public member

        /// <summary>
        /// Gets AccessInfo's name.
        /// </summary>
        public string DisplayName { get; internal set; }
        /// <summary>
        /// Gets glossary ID corresponding to AccessInfo's name.
        /// </summary>
        public string DisplayNameGlossaryId { get; internal set; }
        /// <summary>
        /// Gets shortcut.
        /// </summary>
        public string Shortcut { get; internal set; }
        /// <summary>
        /// Gets if connectable(true) or not（false）.
        /// </summary>
        /// <remarks>true：connetable</remarks>
        public bool CanConnect { get; internal set; }

        #endregion
        #region internal member
        /// <summary>
        /// Gets max number of self creatable library. Default = 1
        /// </summary>
        internal int MaxCreateCount { get; set; }
        /// <summary>
        /// Gets or sets a mapping of pair of item type and icon file path.
        /// </summary>
        internal IDictionary<string, string> IconGroup
        {
            // The setter swaps the reference. GetIconGroup returns this dictionary for any item
            // type missing from IconGroupEx.
            set { m_iconGroup = value; }
            get { return m_iconGroup; }
        }

        /// <summary>
        /// Gets sort number.
        /// </summary>
        internal int DisplayOrder { get; set; }

        #endregion
        #endregion
		#region public member

		/// <summary>
		/// Gets explanations of AccessInfo.
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// Gets version(fixed to "3.0").
		/// </summary>
		/// <example>"2";</example>
		public string VersionString { get; set; }

        /// <summary>
        /// Gets or sets CDtAccessInfoData's assembly file.
        /// </summary>
        public string AccessInfoAssemblyFile { get; set; }

		/// <summary>
		/// Gets or sets a CDtAccessInfoData's namespace.（Use it Dynamic generation of instance）
		/// </summary>
		public string AccessInfoType { get; set; }

		/// <summary>
		/// Gets or sets ProtocolHandler's assembly file.
		/// </summary>
		public string ProtoclolHandlerAssemblyFile { get; set; }

		/// <summary>
		/// Gets or sets ProtocolHandler's name.
		/// </summary>
		public string ProtoclolHandlerType { get; set; }

		/// <summary>
		/// Gets or sets Connector's assebly file.
		/// </summary>
		public string ConnectorAssemblyFile { get; set; }

		/// <summary>
		/// Gets or sets Connector's name.
		/// </summary>
		public string ConnectorType { get; set; }

		/// <summary>
		/// Gets or sets library mode which that changes the library behaviors.
		/// </summary>
		public int LibraryMode { get; set; }

		/// <summary>
		/// Gets or sets whether the recycle bin is used or not.
		/// </summary>
		public bool RecycleBinUsed { get; set; }

		/// <summary>
		/// Generate the string comprised of members.
		/// </summary>
		/// <returns>The created string.</returns>
		public override string ToString()
		{
			// Clearing the length reuses the instance's builder, so each call starts from empty
			// output.
			m_sb.Length = 0;
			m_sb.AppendFormat(CultureInfo.CurrentCulture, "Version=[{0}],", VersionString);
			m_sb.AppendFormat(CultureInfo.CurrentCulture, "DisplayName=[{0}],", DisplayName);
			m_sb.AppendFormat(CultureInfo.InvariantCulture, "DisplayNameGlossaryId=[{0}],", DisplayNameGlossaryId);
			m_sb.AppendFormat(CultureInfo.InvariantCulture, "Shortcut=[{0}],", Shortcut);
			m_sb.AppendFormat(CultureInfo.InvariantCulture, "MaxCreateCount=[{0}],", MaxCreateCount);
			m_sb.AppendFormat(CultureInfo.InvariantCulture, "AccessInfoType=[{0}],", AccessInfoType);
			m_sb.AppendFormat(CultureInfo.InvariantCulture, "DisplayOrder=[{0}],", DisplayOrder);
			m_sb.AppendFormat(CultureInfo.InvariantCulture, "LibraryMode=[{0}],", LibraryMode);
			m_sb.AppendFormat(CultureInfo.InvariantCulture, "RecycleBinUsed=[{0}],", RecycleBinUsed);
			m_sb.AppendFormat(CultureInfo.InvariantCulture, "IconGroup=<");
			foreach (string key in IconGroup.Keys)
			{  
                // Item Type = source
				m_sb.AppendFormat(CultureInfo.CurrentCulture, "[{0}]=[{1}],", key, IconGroup[key]);
			}
			m_sb.AppendFormat(CultureInfo.InvariantCulture, ">");
			return m_sb.ToString();
		}
		#endregion

		#region private member

		/// <summary>DtItemType, path of icon file</summary>
    	private IDictionary<string, string> m_iconGroup = new Dictionary<string, string>();

		#endregion
		
        #region internal member
		/// <summary>DtItemType, icon group</summary>
		private IDictionary<DtItemType, IDictionary<string, string>> m_iconGroupEx = new Dictionary<DtItemType, IDictionary<string, string>>();

		
        /// <summary>
		/// Gets or sets icon groups for each item type.
		/// </summary>
		internal IDictionary<DtItemType, IDictionary<string, string>> IconGroupEx
		{
			get { return m_iconGroupEx; }
			set { m_iconGroupEx = value; }
		}
		
        /// <summary>
		/// Gets icon group.
		/// </summary>
		/// <param name="itemType">Type of item.</param>
		/// <returns>The icon group of the item type, or the default icon group.</returns>
		internal IDictionary<string, string> GetIconGroup(DtItemType itemType)
		{
			// Types without their own entry fall back to the general IconGroup, so this never
			// returns null unless IconGroup was set to null.
			if (IconGroupEx.ContainsKey(itemType))
			{
				return IconGroupEx[itemType];
			}
			
            return IconGroup;
		}


		/// <summary>
		/// Gets or set IconGroupEx from xml file.xmlファイルからIconGroupExを設定します
		/// </summary>
		/// <param name="i_xmlPath">Set the xml path that you want to get iconGroupEx data.</param>
		/// <param name="i_iconDirPath">Set the path of directories stored icon file (contain icon file name).</param>
		internal void SetIconGroupExFromXml(string i_xmlPath, string i_iconDirPath)
		{
			// Absolute path: only Type elements directly under LocalizeData/Plugin/LibraryType in
			// the document root are read.
			const string TYPE_NODE = "/LocalizeData/Plugin/LibraryType/Type";
			IDictionary<DtItemType, IDictionary<string, string>> iconGroup = new Dictionary<DtItemType, IDictionary<string, string>>();
			string localizexmlpath = i_xmlPath;
			string pluginpath = i_iconDirPath;

			try
			{
				// Load localization.xml of newly localized plug-in to DOMDocument.
				var localizeDocument = new XmlDocument();
				// With no resolver, the load fetches no external DTDs or entities that the file
				// refers to.
				localizeDocument.XmlResolver = null;
				localizeDocument.Load(localizexmlpath);

				// When collecting a plurality for XML, nodelist　is usable. 
				foreach (XmlNode typeNode in localizeDocument.SelectNodes(TYPE_NODE))
				{
					// Add iconGroup
					DtItemType key = CreateIconGroupKey(typeNode);
					// Nodes with a missing or non-numeric name are skipped. A Type whose name
					// parses to the UNKNOWN value is skipped too.
					if (key != DtItemType.UNKNOWN)
					{
                        var value = CreateIconGroupValue(typeNode, pluginpath);
						// Add throws on a repeated type name. The catch below then ends the loop,
						// keeping only the types collected before the repeat.
						iconGroup.Add(key, value);
					}
				}
			}
			catch (System.Exception)
			{
				//Do nothing. This method is called multiple times and the folder might be deleted already.
			}

			// Assigned even when loading failed, so a missing or unreadable file replaces the
			// earlier map with an empty or partial one. Lookups then fall back to IconGroup.
			IconGroupEx = iconGroup;

		}

		private static DtItemType CreateIconGroupKey(XmlNode i_typeNode)
		{
			// get name attribute
			var nameAttri = i_typeNode.Attributes["name"];
			if (nameAttri == null)
			{
				return DtItemType.UNKNOWN;
			}
			
			// name to itemType
			int itemType = 0;
			// Any integer is accepted and cast without a range check. A name such as "999" still
			// becomes a key.
			if (!int.TryParse(nameAttri.Value, out itemType))
			{
				return DtItemType.UNKNOWN;
			}
			
			return (DtItemType)itemType; 
		}

		private static Dictionary<string,string> CreateIconGroupValue(XmlNode i_typeNode, string i_pluginPath)
		{
			const string ICON_GROUP = @"IconGroup/Icon";

            var valueOut = new Dictionary<string, string>();
			foreach (XmlNode iconNode in i_typeNode.SelectNodes(ICON_GROUP))
			{
				// get key attribute
				XmlAttribute keyAttri = iconNode.Attributes["key"];
				// Icon nodes without a key attribute are ignored.
				if (keyAttri != null)
				{
					string key = keyAttri.Value; 
					// With i_pluginPath "C:\plug" and text "icons/a.ico", Combine gives
					// "C:\plug\icons/a.ico", and the Replace below turns it into
					// "C:\plug\icons\a.ico". If the text is itself a rooted path, Combine returns
					// it alone.
					string value = System.IO.Path.Combine(i_pluginPath, iconNode.InnerText);
					value = value.Replace('/', System.IO.Path.DirectorySeparatorChar);
                    // A repeated icon key throws here. The exception propagates to
                    // SetIconGroupExFromXml, which stops reading.
                    valueOut.Add(key, value);
				}
			}
			return valueOut;
		}

		#endregion
	}
}
