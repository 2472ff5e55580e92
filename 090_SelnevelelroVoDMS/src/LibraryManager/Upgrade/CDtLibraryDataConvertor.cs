/*
 * Upgrades a library-definition XML document, a Cabinets root holding Cabinet elements, one format
 * step at a time, rewriting each Cabinet's attributes and icon children in place. The constructor
 * stores a list of access-info definitions. Private lazy properties search that list for each
 * library kind and cache the first match as a template, whose version, display name, assembly,
 * type and icon values are copied into the XML. Template values are read directly or through
 * reflection, including a non-public icon dictionary. Each Convert method reads the shape the
 * earlier step writes, such as the Icon order Convert10into11 creates, so the steps only fit
 * together when applied in version order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;

namespace Selnevel.elroVo.DMS.LibraryManager.Upgrade
{
	/// <summary>
	/// Library Manager Data Convertor.
	/// </summary>
	internal class CDtLibraryDataConvertor
	{
		/// <summary>
		/// Local Addin token.
		/// </summary>
		internal const string Local = @"Selnevel.elroVo.DMS.Local.CDtAccessInfo";

		/// <summary>
		/// NewDM Addin token.
		/// </summary>
		internal const string NewDM = @"Selnevel.elroVo.DMS.NewDM.CDtAccessInfo";

		/// <summary>
		/// Local ProtocolHandler Addin token.
		/// </summary>
		internal const string LocalProtocolHandlerAddinToken = @"Selnevel.elroVo.DMS.Local.CDtProtocolHandlerLocal";

		/// <summary>
		/// NewDM ProtocolHandler Addin token.
		/// </summary>
		internal const string NewDMProtocolHandlerAddinToken = @"Selnevel.elroVo.DMS.NewDM.CDtProtocolHandlerNewDM";

		/// <summary>
		/// Local ConnectionManager Addin token.
		/// </summary>
		internal const string LocalConnectionManagerAddinToken = @"Selnevel.elroVo.DMS.WNetLocal.CDtConnectorWNetLocal";

		/// <summary>
		/// NewDM ConnectionManager Addin token.
		/// </summary>
		internal const string NewDMConnectionManagerAddinToken = @"Selnevel.elroVo.DMS.Credential.CDtConnectorCredential";

		/// <summary>
		/// Data.
		/// </summary>
		private IList<CDtAccessInfoData> m_defines;

		/// <summary>
		/// Logger.
		/// </summary>
		private Selnevel.iW.Common.Library.Log.CIwLogger m_logger = Selnevel.iW.Common.Library.Log.CIwLogManager.GetLogger(@"Upg.LibManager");

		/// <summary>
		/// Local Library Template.
		/// </summary>
		private CDtAccessInfoData m_localLibraryTemplate = null;

		/// <summary>
		/// Local Library Template.
		/// </summary>
		private CDtAccessInfoData LocalLibraryTemplate
		{
			// Finds, on first use, the first definition whose AccessInfoType matches the
			// local-library type ignoring case, and caches it in the field; the lock keeps
			// concurrent first reads from searching at the same time.
			get
			{
				lock (this)
				{
					if (m_localLibraryTemplate == null)
					{
						// If no definition matches, the field stays null, so the search runs again
						// on every later read and the caller receives null.
						foreach (CDtAccessInfoData x in m_defines)
						{
							// AccessInfoType is read through reflection; the as cast yields null
							// for a non-string value, and null never equals the type constant.
							string type = invokeGetProperty(@"AccessInfoType", x) as string;
							if (AccessInfoTypeLocalLibrary.Equals(type, StringComparison.OrdinalIgnoreCase))
							{
								m_localLibraryTemplate = x;
								break;
							}
						}
					}
					return m_localLibraryTemplate;
				}
			}
		}

		/// <summary>
		/// Sample Library Template.
		/// </summary>
		private CDtAccessInfoData m_sampleLibraryTemplate = null;

		/// <summary>
		/// Sample Library Template.
		/// </summary>
		private CDtAccessInfoData SampleLibraryTemplate
		{
			// Lazy, locked first-match search over m_defines, cached in its own field, separate
			// from the local template's cache.
			get
			{
				lock (this)
				{
					if (m_sampleLibraryTemplate == null)
					{
						foreach (CDtAccessInfoData x in m_defines)
						{
							string type = invokeGetProperty(@"AccessInfoType", x) as string;
							if (AccessInfoTypeLocalLibrary.Equals(type, StringComparison.OrdinalIgnoreCase))
							{
								m_sampleLibraryTemplate = x;
								break;
							}
						}
					}
					return m_sampleLibraryTemplate;
				}
			}
		}

		/// <summary>
		/// SMB Library Template.
		/// </summary>
		private CDtAccessInfoData m_smbLibraryTemplate = null;

		/// <summary>
		/// SMB Library Template.
		/// </summary>
		private CDtAccessInfoData SMBLibraryTemplate
		{
			// Matches the SMB access-info type together with LibraryMode 0; the same type with
			// mode 1 is kept for ActiveLibraryTemplate, so the mode alone tells these two
			// templates apart.
			get
			{
				lock (this)
				{
					if (m_smbLibraryTemplate == null)
					{
						foreach (CDtAccessInfoData x in m_defines)
						{
							string type = invokeGetProperty(@"AccessInfoType", x) as string;
							// The cast unboxes, so LibraryMode must return a boxed int; because it
							// is read for every definition before the type test, every entry in
							// m_defines needs that property, not only SMB ones.
							int mode = (int)invokeGetProperty(@"LibraryMode", x);
							if (AccessInfoTypeSMBLibrary.Equals(type, StringComparison.OrdinalIgnoreCase)
								&& mode == 0)
							{
								m_smbLibraryTemplate = x;
								break;
							}
						}
					}
					return m_smbLibraryTemplate;
				}
			}
		}

		/// <summary>
		/// Active Library Template.
		/// </summary>
		private CDtAccessInfoData m_activeLibraryTemplate = null;

		/// <summary>
		/// Active Library Template.
		/// </summary>
		private CDtAccessInfoData ActiveLibraryTemplate
		{
			// Counterpart of SMBLibraryTemplate for LibraryMode 1; Convert32Later selects it for
			// cabinets that carry Mode="1".
			get
			{
				lock (this)
				{
					if (m_activeLibraryTemplate == null)
					{
						foreach (CDtAccessInfoData x in m_defines)
						{
							string type = invokeGetProperty(@"AccessInfoType", x) as string;
							int mode = (int)invokeGetProperty(@"LibraryMode", x);
							if (AccessInfoTypeSMBLibrary.Equals(type, StringComparison.OrdinalIgnoreCase)
								&& mode == 1)
							{
								m_activeLibraryTemplate = x;
								break;
							}
						}
					}
					return m_activeLibraryTemplate;
				}
			}
		}

		/// <summary>
		/// NewDM Library Template.
		/// </summary>
		private CDtAccessInfoData m_newdmLibraryTemplate = null;

		/// <summary>
		/// NewDM Library Template.
		/// </summary>
		private CDtAccessInfoData NewDMLibraryTemplate
		{
			// Unlike the other templates, this one resolves AccessInfoType on each element's
			// runtime type rather than on CDtAccessInfoData, so a public property declared only by
			// a subclass is found too.
			get
			{
				lock (this)
				{
					if (m_newdmLibraryTemplate == null)
					{
						foreach (CDtAccessInfoData x in m_defines)
						{
							string type = x.GetType().InvokeMember(
								@"AccessInfoType",
								BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty,
								null,
								x,
								new object[] { },
								System.Globalization.CultureInfo.CurrentCulture) as string;
							if (AccessInfoTypeNewDMLibrary.Equals(type, StringComparison.OrdinalIgnoreCase))
							{
								m_newdmLibraryTemplate = x;
								break;
							}
						}
					}
					return m_newdmLibraryTemplate;
				}
			}
		}

		/// <summary>
		/// Convert Library Template.
		/// </summary>
		private CDtAccessInfoData m_convertLibraryTemplate = null;

		/// <summary>
		/// Convert Library Template.
		/// </summary>
		private CDtAccessInfoData ConvertLibraryTemplate
		{
			// Template for the convert-library access-info type; only Convert31into32 and
			// Convert32Later look it up.
			get
			{
				lock (this)
				{
					if (m_convertLibraryTemplate == null)
					{
						foreach (CDtAccessInfoData x in m_defines)
						{
							string type = invokeGetProperty(@"AccessInfoType", x) as string;
							if (AccessInfoTypeConvertLibrary.Equals(type, StringComparison.OrdinalIgnoreCase))
							{
								m_convertLibraryTemplate = x;
								break;
							}
						}
					}
					return m_convertLibraryTemplate;
				}
			}
		}

		/// <summary>
		/// ファクスライブラリのテンプレートデータ
		/// </summary>
		private CDtAccessInfoData m_faxLibraryTemplate = null;

		/// <summary>
		/// ファクスライブラリのテンプレートデータ
		/// </summary>
		private CDtAccessInfoData FaxLibraryTemplate
		{
			// Template for the fax access-info type; like ConvertLibraryTemplate, it is consulted
			// only from the 3.1-to-3.2 step onwards.
			get
			{
				lock (this)
				{
					if (m_faxLibraryTemplate == null)
					{
						foreach (CDtAccessInfoData x in m_defines)
						{
							string type = invokeGetProperty(@"AccessInfoType", x) as string;
							if (AccessInfoTypeFaxLibrary.Equals(type, StringComparison.OrdinalIgnoreCase))
							{
								m_faxLibraryTemplate = x;
								break;
							}
						}
					}
					return m_faxLibraryTemplate;
				}
			}
		}

		/// <summary>
		/// Sample Library Access Info Type.
		/// </summary>
		internal const string AccessInfoTypeSampleLibrary = @"Selnevel.elroVo.DMS.SampleLibrary.CDtAccessInfo";

		/// <summary>
		/// Local Library Access Info Type.
		/// </summary>
		internal const string AccessInfoTypeLocalLibrary = @"Selnevel.elroVo.DMS.Local.CDtAccessInfo";

		/// <summary>
		/// SMB Library Access Info Type.
		/// </summary>
		internal const string AccessInfoTypeSMBLibrary = @"Selnevel.elroVo.DMS.SMB.CDtAccessInfo";

		/// <summary>
		/// NewDM Library Access Info Type.
		/// </summary>
		internal const string AccessInfoTypeNewDMLibrary = @"Selnevel.elroVo.DMS.NewDM.CDtAccessInfo";

		/// <summary>
		/// AccessInfoType。変換ライブラリ
		/// </summary>
		internal const string AccessInfoTypeConvertLibrary = @"Selnevel.elroVo.DMS.DMConvert.CDtAccessInfo";

		/// <summary>
		/// AccessInfoType。ファクスライブラリ
		/// </summary>
		internal const string AccessInfoTypeFaxLibrary = @"Selnevel.elroVo.DMS.Fax.CDtAccessInfo";

		/// <summary>
		/// 読込ノード無し
		/// </summary>
		private const string NOT_SUPPORTED_NODE = @"not supported node";

		#region constructor

		/// <summary>
		/// Keeps a reference to the caller's list rather than a copy; since the templates are
		/// searched lazily, the list's contents at each template's first access decide what gets
		/// cached.
		/// </summary>
		internal CDtLibraryDataConvertor(IList<CDtAccessInfoData> i_defines)
		{
			this.m_defines = i_defines;
		}
		#endregion

		#region	Convert 1.0	into	1.1

		/// <summary>
		/// Key values written on the two Icon elements, and the keys used to index the template's
		/// IconGroup dictionary.
		/// </summary>
		internal const string ICON_KEY_VALUE_ON = @"on";
		internal const string ICON_KEY_VALUE_OFF = @"off";

		/// <summary>
		/// データ変換を行います。
		/// </summary>
		/// <param name="xmlDocument"></param>
		/// <returns></returns>
		internal XmlDocument Convert10into11(XmlDocument xmlDocument)
		{
			// Per-cabinet state is declared outside the loop but reset at the start of each
			// iteration, so no value carries over from one Cabinet to the next.
			string name = null;
			string url = null;
			CDtAccessInfoData accessinfo = null;
			bool canConnect = false;
			string protocolAddinToken = null;
			string connectorAddinToken = null;
			string authType = null;
			StringBuilder builder = null;

			// Only Cabinet elements directly under a Cabinets root are converted; a document of
			// any other shape yields no matches and is returned unchanged.
			foreach (XmlNode node in xmlDocument.SelectNodes(@"Cabinets/Cabinet"))
			{
				name = null;
				url = null;
				accessinfo = null;
				canConnect = false;
				protocolAddinToken = null;
				connectorAddinToken = null;
				authType = null;
				builder = null;

				// Attribute names are matched ignoring case, so names differing only in case all
				// match, and the later one in attribute order wins.
				foreach (XmlAttribute attr in node.Attributes)
				{
					if (@"name".Equals(attr.Name, StringComparison.OrdinalIgnoreCase))
					{
						name = attr.Value;
					}
					else if (@"encodedAbsUrl".Equals(attr.Name, StringComparison.OrdinalIgnoreCase))
					{
						url = attr.Value;
					}
					else if (@"authentificationType".Equals(attr.Name, StringComparison.OrdinalIgnoreCase))
					{
						// Only WNet and Credential map to a template; any other value leaves
						// accessinfo null, and the cabinet is rejected below. Credential cabinets
						// are the only ones marked as able to connect.
						authType = attr.Value;
						if (@"WNet".Equals(authType, StringComparison.OrdinalIgnoreCase))
						{
							accessinfo = LocalLibraryTemplate;
							protocolAddinToken = LocalProtocolHandlerAddinToken;
							connectorAddinToken = LocalConnectionManagerAddinToken;
						}
						else if (@"Credential".Equals(authType, StringComparison.OrdinalIgnoreCase))
						{
							accessinfo = NewDMLibraryTemplate;
							protocolAddinToken = NewDMProtocolHandlerAddinToken;
							connectorAddinToken = NewDMConnectionManagerAddinToken;
							canConnect = true;
						}
					}
				}

				// データ不正チェック
				if (name == null | url == null | accessinfo == null)
				{
					// The non-short-circuit | evaluates all three tests, and any null rejects the
					// cabinet. The method logs the three values and returns null at once, while
					// cabinets handled earlier in the loop stay rewritten in the passed document.
					builder = new StringBuilder(@"this cabinet is illegal data.");
					builder.Append(@"[name=").Append(name == null ? @"null" : name).Append(@"]")
						   .Append(@"[encodedAbsUrl=").Append(url == null ? @"null" : url).Append(@"]")
						   .Append(@"[authentificationType=").Append(authType == null ? @"null" : authType).Append(@"]");
					m_logger.LogComment(1, builder.ToString(), new object[] { });
					return null;
				}

				// 取得出来たデータを元に、ノードを改変します。
				XmlAttribute attrDispName = xmlDocument.CreateAttribute(@"DisplayName");
				// Each new attribute is placed relative to one already inserted, so old attributes
				// can be removed in between without losing an anchor. Starting from name,
				// encodedAbsUrl, title and authentificationType, the result is PluginVersion,
				// DisplayName, CanConnect, LibraryRootPath, ProtocolHandlerAddinToken,
				// ConnectionManagerAddinToken, any untouched attributes, CreateLibraryAddinToken,
				// then AccessInfoDisplayName.
				attrDispName.Value = name;
				node.Attributes.Prepend(attrDispName);
				((XmlElement)node).RemoveAttribute(@"name");
				XmlAttribute attrRootPath = xmlDocument.CreateAttribute(@"LibraryRootPath");
				attrRootPath.Value = url;
				node.Attributes.InsertAfter(attrRootPath, attrDispName);
				((XmlElement)node).RemoveAttribute(@"encodedAbsUrl");
				XmlAttribute attrAicDispName = xmlDocument.CreateAttribute(@"AccessInfoDisplayName");
				// The display name and access-info type come from the chosen template, not from
				// the old XML; the old title attribute is simply dropped.
				attrAicDispName.Value = accessinfo.DisplayName;
				node.Attributes.Append(attrAicDispName);
				((XmlElement)node).RemoveAttribute(@"title");
				XmlAttribute attrAITok = xmlDocument.CreateAttribute(@"CreateLibraryAddinToken");
				attrAITok.Value = accessinfo.AccessInfoType;
				node.Attributes.InsertBefore(attrAITok, attrAicDispName);
				XmlAttribute attrPHTok = xmlDocument.CreateAttribute(@"ProtocolHandlerAddinToken");
				attrPHTok.Value = protocolAddinToken;
				node.Attributes.InsertAfter(attrPHTok, attrRootPath);
				XmlAttribute attrCMTok = xmlDocument.CreateAttribute(@"ConnectionManagerAddinToken");
				attrCMTok.Value = connectorAddinToken;
				node.Attributes.InsertAfter(attrCMTok, attrPHTok);
				XmlAttribute attrCanCon = xmlDocument.CreateAttribute(@"CanConnect");
				// CanConnect is written as the literal text True or False.
				if (canConnect)
				{
					attrCanCon.Value = @"True";
				}
				else
				{
					attrCanCon.Value = @"False";
				}
				node.Attributes.InsertAfter(attrCanCon, attrDispName);
				((XmlElement)node).RemoveAttribute(@"authentificationType");
				XmlAttribute attrPlgVer = xmlDocument.CreateAttribute(@"PluginVersion");
				attrPlgVer.Value = @"1.0";
				// PluginVersion is fixed at 1.0 here whatever the template is; Convert20into30
				// later overwrites it, either with the template's VersionString or with 2.0.
				node.Attributes.Prepend(attrPlgVer);

				// Icon設定
				XmlElement iconGroup = xmlDocument.CreateElement(@"IconGroup");
				// The new IconGroup becomes the cabinet's first child, and every later step
				// locates icons purely by that position.
				node.PrependChild(iconGroup);
				XmlNode iconNode = node.FirstChild;
				XmlElement iconOn = xmlDocument.CreateElement(@"Icon");
				XmlElement iconOff = xmlDocument.CreateElement(@"Icon");
				// IconGroup is a non-public property read by reflection; the cast needs it to be a
				// string-to-string dictionary, and both the on and off keys must exist or the
				// indexer throws.
				var iconDicional = (IDictionary<string, string>)invokeGetPropertyNonPublic(@"IconGroup", accessinfo);
				XmlAttribute attrkeyOn = xmlDocument.CreateAttribute(@"key");
				attrkeyOn.Value = ICON_KEY_VALUE_ON;
				iconOn.Attributes.Prepend(attrkeyOn);
				iconOn.InnerText = iconDicional[ICON_KEY_VALUE_ON];
				// Both icons are prepended, so the off icon, inserted second, ends up first: the
				// group holds off then on, the order Convert20into30 relies on.
				iconNode.PrependChild(iconOn);
				XmlAttribute attrkeyOff = xmlDocument.CreateAttribute(@"key");
				attrkeyOff.Value = ICON_KEY_VALUE_OFF;
				iconOff.Attributes.Prepend(attrkeyOff);
				iconOff.InnerText = iconDicional[ICON_KEY_VALUE_OFF];
				iconNode.PrependChild(iconOff);

			} // end foreach

			// Reached only when every cabinet passed the check; the same document instance is
			// returned, modified in place.
			return xmlDocument;

		}
		#endregion

		#region	Convert 2.0	into	3.0

		/// <summary>
		/// PluginVersion and placeholder assembly file name that Convert20into30_ExTemplate writes
		/// for cabinets without a matching template.
		/// </summary>
		internal const string EX_STRING_VERSION = @"2.0";
		internal const string EX_STRING_TEMP = @"temp";

		/// <summary>
		/// データ変換を行います。
		/// </summary>
		/// <param name="xmlDocument"></param>
		/// <returns></returns>
		internal XmlDocument Convert20into30(XmlDocument xmlDocument)
		{
			string accessInfoType = NOT_SUPPORTED_NODE;
			CDtAccessInfoData accessinfo = null;
			string libraryType = null;
			string protocolHandlerType = NOT_SUPPORTED_NODE;
			string connectorType = NOT_SUPPORTED_NODE;

			foreach (XmlNode node in xmlDocument.SelectNodes(@"Cabinets/Cabinet"))
			{
				accessinfo = null;
				libraryType = null;

				// ライブラリ種別を取得し、テンプレートよりデフォルトデータを参照出来る場合には、
				// テンプレートデータを読み出す。
				foreach (XmlAttribute attr in node.Attributes)
				{
					// The old CreateLibraryAddinToken selects a template for the Local, Sample,
					// SMB and NewDM types; Local and NewDM hold the same strings as
					// AccessInfoTypeLocalLibrary and AccessInfoTypeNewDMLibrary. Any other token
					// leaves accessinfo null.
					if (@"CreateLibraryAddinToken".Equals(attr.Name, StringComparison.OrdinalIgnoreCase))
					{
						accessInfoType = attr.Value;
						if (CDtLibraryDataConvertor.Local.Equals(accessInfoType, StringComparison.OrdinalIgnoreCase))
						{
							accessinfo = LocalLibraryTemplate;
						}
						else if (CDtLibraryDataConvertor.AccessInfoTypeSampleLibrary.Equals(accessInfoType, StringComparison.OrdinalIgnoreCase))
						{
							accessinfo = SampleLibraryTemplate;
						}
						else if (CDtLibraryDataConvertor.AccessInfoTypeSMBLibrary.Equals(accessInfoType, StringComparison.OrdinalIgnoreCase))
						{
							accessinfo = SMBLibraryTemplate;
						}
						else if (CDtLibraryDataConvertor.NewDM.Equals(accessInfoType, StringComparison.OrdinalIgnoreCase))
						{
							accessinfo = NewDMLibraryTemplate;
						}
					}
					else if (@"ConnectionManagerAddinToken".Equals(attr.Name, StringComparison.OrdinalIgnoreCase))
					{
						connectorType = attr.Value;
					}
					else if (@"ProtocolHandlerAddinToken".Equals(attr.Name, StringComparison.OrdinalIgnoreCase))
					{
						protocolHandlerType = attr.Value;
					}
					else if (@"LibraryType".Equals(attr.Name, StringComparison.OrdinalIgnoreCase))
					{
						// An existing LibraryType is kept as it is; only its absence triggers the
						// default of 3 further down.
						libraryType = attr.Value;
					}
				}

				// データ不正チェック
				if (accessinfo == null)
				{
					// Cabinets with no known template are rewritten from their own tokens by
					// Convert20into30_ExTemplate, which fills the assembly files with a
					// placeholder and leaves the icons alone.
					xmlDocument = Convert20into30_ExTemplate(xmlDocument, node, accessInfoType, connectorType, protocolHandlerType, libraryType);
				}
				else
				{

					// 取得出来たデータを元に、ノードを改変します。
					((XmlElement)node).SetAttribute(@"PluginVersion", accessinfo.VersionString);
					((XmlElement)node).SetAttribute(@"AccessInfoDisplayName", accessinfo.DisplayNameGlossaryId);
					// SetAttribute above replaced the existing PluginVersion and
					// AccessInfoDisplayName values in place. The new assembly and type attributes
					// are appended at the end, and each old token is removed only after its
					// replacements are added.
					XmlAttribute attrAIAsm = xmlDocument.CreateAttribute(@"AccessInfoassemblyFile");
					attrAIAsm.Value = accessinfo.AccessInfoAssemblyFile;
					node.Attributes.Append(attrAIAsm);
					XmlAttribute attrAIType = xmlDocument.CreateAttribute(@"AccessInfoType");
					attrAIType.Value = accessinfo.AccessInfoType;
					node.Attributes.Append(attrAIType);
					((XmlElement)node).RemoveAttribute(@"CreateLibraryAddinToken");
					XmlAttribute attrPHAsm = xmlDocument.CreateAttribute(@"ProtoclolHandlerassemblyFile");
					attrPHAsm.Value = accessinfo.ProtoclolHandlerAssemblyFile;
					node.Attributes.Append(attrPHAsm);
					XmlAttribute attrPHType = xmlDocument.CreateAttribute(@"ProtoclolHandlerType");
					attrPHType.Value = accessinfo.ProtoclolHandlerType;
					node.Attributes.Append(attrPHType);
					((XmlElement)node).RemoveAttribute(@"ProtocolHandlerAddinToken");
					XmlAttribute attrCMAsm = xmlDocument.CreateAttribute(@"ConnectorassemblyFile");
					attrCMAsm.Value = accessinfo.ConnectorAssemblyFile;
					node.Attributes.Append(attrCMAsm);
					XmlAttribute attrCMType = xmlDocument.CreateAttribute(@"ConnectorType");
					attrCMType.Value = accessinfo.ConnectorType;
					node.Attributes.Append(attrCMType);
					((XmlElement)node).RemoveAttribute(@"ConnectionManagerAddinToken");
					// LibraryType
					if (libraryType == null)
					{
						XmlAttribute attrLibType = xmlDocument.CreateAttribute(@"LibraryType");
						// 3 is the default library type given to cabinets that have no LibraryType
						// attribute.
						attrLibType.Value = "3";
						node.Attributes.Append(attrLibType);
					}
					// Icon設定
					var iconDicional = (IDictionary<string, string>)invokeGetPropertyNonPublic(@"IconGroup", accessinfo);
					XmlAttribute attrkeyUserOn = xmlDocument.CreateAttribute(@"IsUserIcon");
					attrkeyUserOn.Value = @"False";
					// node.FirstChild.FirstChild is the first Icon in IconGroup, which
					// Convert10into11 wrote as the off icon; it is relabelled off and refreshed
					// from the template, and its next sibling becomes the on icon. Both are marked
					// IsUserIcon False, which lets later steps overwrite their text.
					XmlNode iconNode = node.FirstChild.FirstChild;
					iconNode.Attributes.Append(attrkeyUserOn);
					((XmlElement)iconNode).SetAttribute(@"key", ICON_KEY_VALUE_OFF);
					iconNode.InnerText = iconDicional[ICON_KEY_VALUE_OFF];
					XmlAttribute attrkeyUserOff = xmlDocument.CreateAttribute(@"IsUserIcon");
					attrkeyUserOff.Value = @"False";
					XmlNode iconNode1 = iconNode.NextSibling;
					iconNode1.Attributes.Append(attrkeyUserOff);
					((XmlElement)iconNode1).SetAttribute(@"key", ICON_KEY_VALUE_ON);
					iconNode1.InnerText = iconDicional[ICON_KEY_VALUE_ON];
				}
				// end if (accessinfo == null)

			} // end foreach

			// 不要Cabinetをdocumentから削除
			XmlElement element = xmlDocument.DocumentElement;
			// GetElementsByTagName returns every Cabinet descendant as a live list, so walking it
			// from the end keeps each removal from shifting the indexes still to be visited.
			XmlNodeList list = element.GetElementsByTagName("Cabinet");

			for (int i = list.Count - 1; i >= 0 ; i--)
			{
				// Removes each Cabinet whose PluginVersion equals the NOT_SUPPORTED_NODE text
				// exactly, compared with the case-sensitive string equality operator.
				if (list[i].Attributes["PluginVersion"].Value == NOT_SUPPORTED_NODE)
				{
					element.RemoveChild(list[i]);
				}
			}

			// Returns the same document instance, changed in place.
			return xmlDocument;

		}
		#endregion

		#region Convert 2.0 into 3.0 Extend  Ver20TEMPLATE_LIBRAGY_APPEND

		/// <summary>
		/// データ変換を行います。
		/// </summary>
		/// <param name="xmlDocument">XML全体</param>
		/// <param name="node">Cabinetノード</param>
		/// <param name="accessInfoType">AccessInfoTypeの値</param>
		/// <param name="connectorType">connectorTypeの値</param>
		/// <param name="protocolHandlerType">protocolHandlerTypeの値</param>
		/// <param name="librayType">LibrayTypeの値。Ver2.1以前はＮｕｌｌ。</param>
		internal static XmlDocument Convert20into30_ExTemplate(XmlDocument xmlDocument, XmlNode node, string accessInfoType, string connectorType, string protocolHandlerType, string librayType)
		{
			// 取得出来たデータを元に、ノードを改変します。
			((XmlElement)node).SetAttribute(@"PluginVersion", EX_STRING_VERSION);
			// Static because it uses no template: PluginVersion becomes 2.0, each assembly file
			// becomes the literal temp, and the type attributes take the passed tokens unchanged.
			// Attributes are appended in the same order as in Convert20into30's template branch,
			// so both branches give the same layout, except that this one leaves
			// AccessInfoDisplayName untouched.
			XmlAttribute attrAIAsm = xmlDocument.CreateAttribute(@"AccessInfoassemblyFile");
			attrAIAsm.Value = EX_STRING_TEMP;
			node.Attributes.Append(attrAIAsm);
			XmlAttribute attrAIType = xmlDocument.CreateAttribute(@"AccessInfoType");
			attrAIType.Value = accessInfoType;
			node.Attributes.Append(attrAIType);
			((XmlElement)node).RemoveAttribute(@"CreateLibraryAddinToken");
			XmlAttribute attrPHAsm = xmlDocument.CreateAttribute(@"ProtoclolHandlerassemblyFile");
			attrPHAsm.Value = EX_STRING_TEMP;
			node.Attributes.Append(attrPHAsm);
			XmlAttribute attrPHType = xmlDocument.CreateAttribute(@"ProtoclolHandlerType");
			attrPHType.Value = protocolHandlerType;
			node.Attributes.Append(attrPHType);
			((XmlElement)node).RemoveAttribute(@"ProtocolHandlerAddinToken");
			XmlAttribute attrCMAsm = xmlDocument.CreateAttribute(@"ConnectorassemblyFile");
			attrCMAsm.Value = EX_STRING_TEMP;
			node.Attributes.Append(attrCMAsm);
			XmlAttribute attrCMType = xmlDocument.CreateAttribute(@"ConnectorType");
			attrCMType.Value = connectorType;
			node.Attributes.Append(attrCMType);
			((XmlElement)node).RemoveAttribute(@"ConnectionManagerAddinToken");
			// LibraryType
			if (librayType == null)
			{
				// Same default of 3 as in the template branch when the cabinet had no LibraryType.
				XmlAttribute attrLibType = xmlDocument.CreateAttribute(@"LibraryType");
				attrLibType.Value = "3";
				node.Attributes.Append(attrLibType);
			}
			// Returns the document it was given, changed in place.
			return xmlDocument;
		}
		#endregion

		#region	Convert 3.0	into	3.1

		/// <summary>
		/// データ変換を行います。
		/// </summary>
		/// <param name="xmlDocument"></param>
		/// <returns></returns>
		internal XmlDocument Convert30into31(XmlDocument xmlDocument)
		{
			// Refreshes the plugin version and, for icons the user did not choose, the icon text
			// of each cabinet whose AccessInfoType names a Local, Sample, SMB or NewDM template.
			CDtAccessInfoData accessinfo = null;

			foreach (XmlNode node in xmlDocument.SelectNodes(@"Cabinets/Cabinet"))
			{
				accessinfo = null;

				// ライブラリ種別を取得し、テンプレートよりデフォルトデータを参照出来る場合には、
				// テンプレートデータを読み出す。
				foreach (XmlAttribute attr in node.Attributes)
				{
					// This step reads AccessInfoType, the attribute Convert20into30 wrote, instead
					// of the older CreateLibraryAddinToken.
					if (@"AccessInfoType".Equals(attr.Name, StringComparison.OrdinalIgnoreCase))
					{
						if (CDtLibraryDataConvertor.Local.Equals(attr.Value, StringComparison.OrdinalIgnoreCase))
						{
							accessinfo = LocalLibraryTemplate;
						}
						else if (CDtLibraryDataConvertor.AccessInfoTypeSampleLibrary.Equals(attr.Value, StringComparison.OrdinalIgnoreCase))
						{
							accessinfo = SampleLibraryTemplate;
						}
						else if (CDtLibraryDataConvertor.AccessInfoTypeSMBLibrary.Equals(attr.Value, StringComparison.OrdinalIgnoreCase))
						{
							accessinfo = SMBLibraryTemplate;
						}
						else if (CDtLibraryDataConvertor.NewDM.Equals(attr.Value, StringComparison.OrdinalIgnoreCase))
						{
							accessinfo = NewDMLibraryTemplate;
						}
					}

				}

				// Cabinets with an unknown or missing AccessInfoType keep their old PluginVersion
				// and icons.
				if (accessinfo != null)
				{

					// 取得出来たデータを元に、ノードを改変します。
					((XmlElement)node).SetAttribute(@"PluginVersion", accessinfo.VersionString);
					var iconDicional = (IDictionary<string, string>)invokeGetPropertyNonPublic(@"IconGroup", accessinfo);
					// Icons are found by position: the cabinet's first child is IconGroup, and its
					// first two children are the two Icon elements.
					XmlNode iconNode = node.FirstChild;
					iconNode = iconNode.FirstChild;
					// Each icon's own key decides which template image it gets, so the two icons
					// may come in either order. A key other than on, ignoring case, counts as off,
					// and an icon with no key is skipped.
					XmlNode IsUserNode1 = iconNode.Attributes.GetNamedItem(@"key");
					if (IsUserNode1 != null)
					{
						if (ICON_KEY_VALUE_ON.Equals(IsUserNode1.Value, StringComparison.OrdinalIgnoreCase))
						{
							XmlNode IsUserNode = iconNode.Attributes.GetNamedItem(@"IsUserIcon");
							// Only icons flagged IsUserIcon False, ignoring case, are replaced;
							// user-chosen icons keep their text.
							if (@"False".Equals(IsUserNode.Value, StringComparison.OrdinalIgnoreCase))
							{
								iconNode.InnerText = iconDicional[ICON_KEY_VALUE_ON];
							}
						}
						else
						{
							XmlNode IsUserNode = iconNode.Attributes.GetNamedItem(@"IsUserIcon");
							if (@"False".Equals(IsUserNode.Value, StringComparison.OrdinalIgnoreCase))
							{
								iconNode.InnerText = iconDicional[ICON_KEY_VALUE_OFF];
							}
						}
					}
					// The second Icon goes through the same key and IsUserIcon tests as the first.
					iconNode = iconNode.NextSibling;
					XmlNode IsUserNode2 = iconNode.Attributes.GetNamedItem(@"key");
					if (IsUserNode2 != null)
					{
						if (ICON_KEY_VALUE_ON.Equals(IsUserNode2.Value, StringComparison.OrdinalIgnoreCase))
						{
							XmlNode IsUserNode = iconNode.Attributes.GetNamedItem(@"IsUserIcon");
							if (@"False".Equals(IsUserNode.Value, StringComparison.OrdinalIgnoreCase))
							{
								iconNode.InnerText = iconDicional[ICON_KEY_VALUE_ON];
							}
						}
						else
						{
							XmlNode IsUserNode = iconNode.Attributes.GetNamedItem(@"IsUserIcon");
							if (@"False".Equals(IsUserNode.Value, StringComparison.OrdinalIgnoreCase))
							{
								iconNode.InnerText = iconDicional[ICON_KEY_VALUE_OFF];
							}
						}
					}
				} // end if (accessinfo != null)

			} // end foreach

			// Returns the same document changed in place; this step never removes or rejects a
			// cabinet.
			return xmlDocument;
		}

		#endregion

		#region	Convert 3.1	into	3.2

		/// <summary>
		/// データ変換を行います。
		/// </summary>
		/// <param name="xmlDocument"></param>
		/// <returns></returns>
		internal XmlDocument Convert31into32(XmlDocument xmlDocument)
		{
			// Same refresh as Convert30into31, extended to the convert and fax library types.
			CDtAccessInfoData accessinfo = null;

			foreach (XmlNode node in xmlDocument.SelectNodes(@"Cabinets/Cabinet"))
			{
				accessinfo = null;

				// ライブラリ種別を取得し、テンプレートよりデフォルトデータを参照出来る場合には、
				// テンプレートデータを読み出す。
				foreach (XmlAttribute attr in node.Attributes)
				{
					if (@"AccessInfoType".Equals(attr.Name, StringComparison.OrdinalIgnoreCase))
					{
						if (CDtLibraryDataConvertor.Local.Equals(attr.Value, StringComparison.OrdinalIgnoreCase))
						{
							accessinfo = LocalLibraryTemplate;
						}
						else if (CDtLibraryDataConvertor.AccessInfoTypeSampleLibrary.Equals(attr.Value, StringComparison.OrdinalIgnoreCase))
						{
							accessinfo = SampleLibraryTemplate;
						}
						else if (CDtLibraryDataConvertor.AccessInfoTypeSMBLibrary.Equals(attr.Value, StringComparison.OrdinalIgnoreCase))
						{
							accessinfo = SMBLibraryTemplate;
						}
						else if (CDtLibraryDataConvertor.NewDM.Equals(attr.Value, StringComparison.OrdinalIgnoreCase))
						{
							accessinfo = NewDMLibraryTemplate;
						}
						else if (CDtLibraryDataConvertor.AccessInfoTypeConvertLibrary.Equals(attr.Value, StringComparison.OrdinalIgnoreCase))
						{
							// Convert and fax cabinets are first matched to a template from this
							// step on.
							accessinfo = ConvertLibraryTemplate;
						}
						else if (CDtLibraryDataConvertor.AccessInfoTypeFaxLibrary.Equals(attr.Value, StringComparison.OrdinalIgnoreCase))
						{
							accessinfo = FaxLibraryTemplate;
						}
					}
				}

				if (accessinfo != null)
				{

					// 取得出来たデータを元に、ノードを改変します。
					((XmlElement)node).SetAttribute(@"PluginVersion", accessinfo.VersionString);
					var iconDicional = (IDictionary<string, string>)invokeGetPropertyNonPublic(@"IconGroup", accessinfo);
					// Icon handling matches Convert30into31: the first two IconGroup children,
					// each refreshed by its own key only when IsUserIcon is False.
					XmlNode iconNode = node.FirstChild;
					iconNode = iconNode.FirstChild;
					XmlNode IsUserNode1 = iconNode.Attributes.GetNamedItem(@"key");
					if (IsUserNode1 != null)
					{
						if (ICON_KEY_VALUE_ON.Equals(IsUserNode1.Value, StringComparison.OrdinalIgnoreCase))
						{
							XmlNode IsUserNode = iconNode.Attributes.GetNamedItem(@"IsUserIcon");
							if (@"False".Equals(IsUserNode.Value, StringComparison.OrdinalIgnoreCase))
							{
								iconNode.InnerText = iconDicional[ICON_KEY_VALUE_ON];
							}
						}
						else
						{
							XmlNode IsUserNode = iconNode.Attributes.GetNamedItem(@"IsUserIcon");
							if (@"False".Equals(IsUserNode.Value, StringComparison.OrdinalIgnoreCase))
							{
								iconNode.InnerText = iconDicional[ICON_KEY_VALUE_OFF];
							}
						}
					}
					iconNode = iconNode.NextSibling;
					XmlNode IsUserNode2 = iconNode.Attributes.GetNamedItem(@"key");
					if (IsUserNode2 != null)
					{
						if (ICON_KEY_VALUE_ON.Equals(IsUserNode2.Value, StringComparison.OrdinalIgnoreCase))
						{
							XmlNode IsUserNode = iconNode.Attributes.GetNamedItem(@"IsUserIcon");
							if (@"False".Equals(IsUserNode.Value, StringComparison.OrdinalIgnoreCase))
							{
								iconNode.InnerText = iconDicional[ICON_KEY_VALUE_ON];
							}
						}
						else
						{
							XmlNode IsUserNode = iconNode.Attributes.GetNamedItem(@"IsUserIcon");
							if (@"False".Equals(IsUserNode.Value, StringComparison.OrdinalIgnoreCase))
							{
								iconNode.InnerText = iconDicional[ICON_KEY_VALUE_OFF];
							}
						}
					}
				} // end if (accessinfo != null)

			} // end foreach

			// Returns the same document instance, changed in place.
			return xmlDocument;
		}
		#endregion

		#region Convert 3.2 Later

		/// <summary>
		/// データ変換を行います。
		/// </summary>
		/// <param name="xmlDocument"></param>
		/// <returns></returns>
		internal XmlDocument Convert32Later(XmlDocument xmlDocument)
		{
			// Same refresh as Convert31into32, plus a Mode attribute of 1 that selects the
			// active-library template.
			CDtAccessInfoData accessinfo = null;

			foreach (XmlNode node in xmlDocument.SelectNodes(@"Cabinets/Cabinet"))
			{
				accessinfo = null;

				// ライブラリ種別を取得し、テンプレートよりデフォルトデータを参照出来る場合には、
				// テンプレートデータを読み出す。
				foreach (XmlAttribute attr in node.Attributes)
				{
					if (@"AccessInfoType".Equals(attr.Name, StringComparison.OrdinalIgnoreCase))
					{
						if (CDtLibraryDataConvertor.Local.Equals(attr.Value, StringComparison.OrdinalIgnoreCase))
						{
							accessinfo = LocalLibraryTemplate;
						}
						else if (CDtLibraryDataConvertor.AccessInfoTypeSampleLibrary.Equals(attr.Value, StringComparison.OrdinalIgnoreCase))
						{
							accessinfo = SampleLibraryTemplate;
						}
						else if (CDtLibraryDataConvertor.AccessInfoTypeSMBLibrary.Equals(attr.Value, StringComparison.OrdinalIgnoreCase))
						{
							accessinfo = SMBLibraryTemplate;
						}
						else if (CDtLibraryDataConvertor.NewDM.Equals(attr.Value, StringComparison.OrdinalIgnoreCase))
						{
							accessinfo = NewDMLibraryTemplate;
						}
						else if (CDtLibraryDataConvertor.AccessInfoTypeConvertLibrary.Equals(attr.Value, StringComparison.OrdinalIgnoreCase))
						{
							accessinfo = ConvertLibraryTemplate;
						}
						else if (CDtLibraryDataConvertor.AccessInfoTypeFaxLibrary.Equals(attr.Value, StringComparison.OrdinalIgnoreCase))
						{
							accessinfo = FaxLibraryTemplate;
						}
					}
					else if (@"Mode".Equals(attr.Name, StringComparison.OrdinalIgnoreCase)
						&& @"1".Equals(attr.Value, StringComparison.OrdinalIgnoreCase))
					{
						// Assignments follow attribute order, so the last matching attribute wins.
						// With AccessInfoType before Mode="1", the active template is used; a
						// known AccessInfoType after Mode="1" replaces it. Mode is compared as
						// text, so "01" does not match.
						accessinfo = ActiveLibraryTemplate;
					}

				}

				if (accessinfo != null)
				{

					// 取得出来たデータを元に、ノードを改変します。
					((XmlElement)node).SetAttribute(@"PluginVersion", accessinfo.VersionString);
					var iconDicional = (IDictionary<string, string>)invokeGetPropertyNonPublic(@"IconGroup", accessinfo);
					// An active cabinet gets its PluginVersion and icon text from
					// ActiveLibraryTemplate, the SMB definition with LibraryMode 1, through the
					// same positional icon lookup as the earlier steps.
					XmlNode iconNode = node.FirstChild;
					iconNode = iconNode.FirstChild;
					XmlNode IsUserNode1 = iconNode.Attributes.GetNamedItem(@"key");
					if (IsUserNode1 != null)
					{
						if (ICON_KEY_VALUE_ON.Equals(IsUserNode1.Value, StringComparison.OrdinalIgnoreCase))
						{
							XmlNode IsUserNode = iconNode.Attributes.GetNamedItem(@"IsUserIcon");
							if (@"False".Equals(IsUserNode.Value, StringComparison.OrdinalIgnoreCase))
							{
								iconNode.InnerText = iconDicional[ICON_KEY_VALUE_ON];
							}
						}
						else
						{
							XmlNode IsUserNode = iconNode.Attributes.GetNamedItem(@"IsUserIcon");
							if (@"False".Equals(IsUserNode.Value, StringComparison.OrdinalIgnoreCase))
							{
								iconNode.InnerText = iconDicional[ICON_KEY_VALUE_OFF];
							}
						}
					}
					iconNode = iconNode.NextSibling;
					XmlNode IsUserNode2 = iconNode.Attributes.GetNamedItem(@"key");
					if (IsUserNode2 != null)
					{
						if (ICON_KEY_VALUE_ON.Equals(IsUserNode2.Value, StringComparison.OrdinalIgnoreCase))
						{
							XmlNode IsUserNode = iconNode.Attributes.GetNamedItem(@"IsUserIcon");
							if (@"False".Equals(IsUserNode.Value, StringComparison.OrdinalIgnoreCase))
							{
								iconNode.InnerText = iconDicional[ICON_KEY_VALUE_ON];
							}
						}
						else
						{
							XmlNode IsUserNode = iconNode.Attributes.GetNamedItem(@"IsUserIcon");
							if (@"False".Equals(IsUserNode.Value, StringComparison.OrdinalIgnoreCase))
							{
								iconNode.InnerText = iconDicional[ICON_KEY_VALUE_OFF];
							}
						}
					}
				} // end if (accessinfo != null)

			} // end foreach

			// Returns the same document instance, changed in place.
			return xmlDocument;
		}
		#endregion

		/// <summary>
		/// Reads a public instance property by name through reflection against the declared
		/// CDtAccessInfoData type. InvokeMember throws if no such property exists, and value-type
		/// results come back boxed.
		/// </summary>
		private static object invokeGetProperty(string propname, CDtAccessInfoData data)
		{
			return typeof(CDtAccessInfoData).InvokeMember(
				propname,
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty,
				null,
				data,
				new object[] { },
				System.Globalization.CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Same as invokeGetProperty but binds only non-public instance properties, which is how
		/// the IconGroup dictionary is reached; a public property with that name would not be
		/// found.
		/// </summary>
		private static object invokeGetPropertyNonPublic(string propname, CDtAccessInfoData data)
		{
			return typeof(CDtAccessInfoData).InvokeMember(
				propname,
				BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetProperty,
				null,
				data,
				new object[] { },
				System.Globalization.CultureInfo.CurrentCulture);
		}
	}
}
