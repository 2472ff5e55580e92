/*
 * Builds the capability settings for the library access-information registration UI from an XML
 * file. GetCapability opens the file read-only, loads it into an XmlDocument, and for each of a
 * fixed list of element names takes the first matching element's inner XML as a glossary id, which
 * getGlossaryDicValue turns into display text. Fixed on/off flags, length limits and default icon
 * paths are then filled in. The glossary dictionary is kept in a static field that GetCapability
 * sets before any lookup, so getGlossaryDicValue relies on being called only after that
 * assignment.
 */
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.DMS.Exception;
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Xml;

namespace Selnevel.elroVo.DMS.NewDM
{
	/// <summary>
	/// AccessInfoCapabilityManager
	/// </summary>
	internal class CDtAccessInfoCapabilityManager
	{
		/// <summary>
		/// Element names looked up in the capability XML; each element's content is a glossary id,
		/// not the final text.
		/// </summary>
		protected const string ElementNameDisplayName = "DisplayName";
		protected const string ElementNameLibraryPathLabel = "LibraryPathLabel";
		protected const string ElementNameTestConnectionButton = "TestConnectionButton";
		protected const string ElementNameLibraryNameLabel = "LibraryNameLabel";
		protected const string ElementNameIconImageLabel = "IconImageLabel";
		protected const string ElementNameConnectImageLabel = "ConnectImageLabel";
		protected const string ElementNameConnectImageImportButton = "ConnectImageImportButton";
		protected const string ElementNameDisconnectImageLabel = "DisconnectImageLabel";
		protected const string ElementNameDisconnectImageImportButton = "DisconnectImageImportButton";
		protected const string ElementNameDefaultConnectImageButton = "DefaultConnectImageButton";
		protected const string ElementNameDefaultDisconnectImageButton = "DefaultDisconnectImageButton";
		protected const string ElementNameOKButton = "OKButton";
		protected const string ElementNameCancelButton = "CancelButton";
		protected const string ElementNameScaledImageConnectDisplayName = "ScaledImageConnectDisplayName";
		protected const string ElementNameScaledImageDisconnectDisplayName = "ScaledImageDisconnectDisplayName";
		protected const string ElementNameScaledImageFiltersComboBox = "ScaledImageFiltersComboBox";
		/// <summary>
		/// Icon paths relative to the common app-data plugin folder; they already hold a backslash
		/// between the image folder and the file name.
		/// </summary>
		protected const string ICON_LIBRARY_PNG = "Image\\ico_ds_library.png";
		protected const string ICON_LIBRARY_OFF_PNG = "Image\\ico_ds_library_off.png";
		/// <summary>
		/// Set by GetCapability on every call and read by getGlossaryDicValue, so the dictionary
		/// from the most recent call is the one in use.
		/// </summary>
		private static ResourceDictionary s_glResourceDic;
		/// <summary>
		/// Same folder that CDtAccessInfo.GetCapability checks for the capability file, so the XML
		/// and the default icons are found under one root.
		/// </summary>
		protected const string PLUGIN_INFO = "Plugin\\iWDS";

		/// <summary>
		/// Converts a glossary id to its corresponding value from resource dictionary.
		/// </summary>
		/// <param name="i_glId">The i_g l id.</param><exception cref="System.ArgumentNullException">if the i_glId parameter is null.</exception>
		/// <returns>The translated value of the correspoinding glossary id.</returns>
		private static string getGlossaryDicValue(string i_glId)
		{
			// A null id is rejected with a CDtDMSException rather than being passed to the
			// dictionary indexer.
			if (i_glId == null)
			{
				throw CDtDMSException.NewInstance("getGlossaryDicValue:Argument parameter is null");
			}

			// The ResourceDictionary indexer returns null for a missing key. For example, an id
			// with no entry comes back unchanged and is shown as it stands.
			if (s_glResourceDic[i_glId] == null)
			{
				// If this glossary id not found, it returns this glossary id
				return i_glId;
			}
			else
			{
				// The `as string` cast gives null if the entry exists but is not a string.
				return s_glResourceDic[i_glId] as string;
			}
		}

		/// <summary>Prevents a default instance of the <see cref="CDtAccessInfoCapabilityManager"/> class from being created.</summary>
		private CDtAccessInfoCapabilityManager()
		{
		}

		/// <summary>Gets the capability.</summary>
		/// <param name="accessInfoCapabilityXml">Coordinates of the access information capability XML.</param>
		/// <param name="i_glResourceDic">I_gl resource dic.</param><exception cref="System.ArgumentNullException">if the i_glResourceDic argument parameter is null.</exception>
		/// <exception cref="System.ArgumentNullException">if the i_glResourceDic parameter is null.</exception>
		/// <exception cref="System.Xml.XmlException">If your load a xml file failed.</exception>
		/// <exception cref="System.Exception">If your load a xml file failed.</exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtItemNotFoundException">If your load a xml file failed.</exception>
		/// <returns>Returns the CDtAccessInfoCapability.</returns>
		internal static CDtAccessInfoCapability GetCapability(
			string accessInfoCapabilityXml,
			System.Windows.ResourceDictionary i_glResourceDic)
		{
			// Checked before storing because every later lookup reads the static dictionary.
			if (i_glResourceDic == null)
			{
				throw CDtDMSException.NewInstance("GetCapability:Argument parameter is null");
			}

			s_glResourceDic = i_glResourceDic;
			CDtAccessInfoCapability accessInfoCapability;

			FileStream fs;
			var xd = new XmlDocument();
			try
			{
				// FileShare.ReadWrite lets the file be read even while another process has it open
				// for writing. The using block closes the stream once Load finishes or fails.
				using (fs = File.Open(accessInfoCapabilityXml, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				{
					xd.Load(fs);
				}
			}
			catch (XmlException xmlException)
			{
				// Malformed XML is logged and rethrown unchanged; `throw;` keeps the original
				// stack trace. This catch must stay ahead of the general one below.
				Logging.CDtLogging.LogErrorException(xmlException);
				throw;
			}
			catch (System.Exception ex)
			{
				// Any other failure, such as a missing file or denied access, is logged and
				// wrapped in CDtItemNotFoundException, with the file path in the message and the
				// original as the inner exception.
				Logging.CDtLogging.LogErrorException(ex);
				throw CDtItemNotFoundException.NewInstance(
						string.Format(CultureInfo.InvariantCulture, "Error : Not Load {0}", accessInfoCapabilityXml),
						ex);
			}

			// An empty subclass created here and returned as the base CDtAccessInfoCapability.
			accessInfoCapability = new CDtAccessInfoCapabilityNewDM();

			// "DisplayName"
			XmlNode node = xd.GetElementsByTagName(ElementNameDisplayName)[0];
			// GetElementsByTagName searches the whole document, so nesting does not matter. Each
			// listed element must be present: with no match, index 0 yields null and reading
			// InnerXml throws.
			accessInfoCapability.DisplayName = getGlossaryDicValue(node.InnerXml);

			// "LibraryPathLabel"
			node = xd.GetElementsByTagName(ElementNameLibraryPathLabel)[0];
			accessInfoCapability.LibraryPathLabel = getGlossaryDicValue(node.InnerXml);

			// "TestConnectionButton"
			node = xd.GetElementsByTagName(ElementNameTestConnectionButton)[0];
			accessInfoCapability.TestConnectionButton = getGlossaryDicValue(node.InnerXml);

			// "LibraryNameLabel"
			node = xd.GetElementsByTagName(ElementNameLibraryNameLabel)[0];
			accessInfoCapability.LibraryNameLabel = getGlossaryDicValue(node.InnerXml);

			// Not read from the XML; it is left empty to go with DisplayBrowseButton being set to
			// false below.
			accessInfoCapability.BrowseButton = "";

			// "IconImageLabel"
			node = xd.GetElementsByTagName(ElementNameIconImageLabel)[0];
			accessInfoCapability.IconImageLabel = getGlossaryDicValue(node.InnerXml);

			// "ConnectImageLabel"
			node = xd.GetElementsByTagName(ElementNameConnectImageLabel)[0];
			accessInfoCapability.ConnectImageLabel = getGlossaryDicValue(node.InnerXml);

			// "ConnectImageImportButton"
			node = xd.GetElementsByTagName(ElementNameConnectImageImportButton)[0];
			accessInfoCapability.ConnectImageImportButton = getGlossaryDicValue(node.InnerXml);

			// "DisconnectImageLabel"
			node = xd.GetElementsByTagName(ElementNameDisconnectImageLabel)[0];
			accessInfoCapability.DisconnectImageLabel = getGlossaryDicValue(node.InnerXml);

			// "DisconnectImageImportButton"
			node = xd.GetElementsByTagName(ElementNameDisconnectImageImportButton)[0];
			accessInfoCapability.DisconnectImageImportButton = getGlossaryDicValue(node.InnerXml);

			// "DefaultConnectImageButton"
			node = xd.GetElementsByTagName(ElementNameDefaultConnectImageButton)[0];
			accessInfoCapability.DefaultConnectImageButton = getGlossaryDicValue(node.InnerXml);

			// "DefaultDisconnectImageButton"
			node = xd.GetElementsByTagName(ElementNameDefaultDisconnectImageButton)[0];
			accessInfoCapability.DefaultDisconnectImageButton = getGlossaryDicValue(node.InnerXml);

			// "OKButton"
			node = xd.GetElementsByTagName(ElementNameOKButton)[0];
			accessInfoCapability.OKButton = getGlossaryDicValue(node.InnerXml);

			// "CancelButton"
			node = xd.GetElementsByTagName(ElementNameCancelButton)[0];
			accessInfoCapability.CancelButton = getGlossaryDicValue(node.InnerXml);

			// "ScaledImageConnectDisplayName"
			node = xd.GetElementsByTagName(ElementNameScaledImageConnectDisplayName)[0];
			accessInfoCapability.ScaledImageConnectDisplayName = getGlossaryDicValue(node.InnerXml);

			// "ScaledImageDisconnectDisplayName"
			node = xd.GetElementsByTagName(ElementNameScaledImageDisconnectDisplayName)[0];
			accessInfoCapability.ScaledImageDisconnectDisplayName = getGlossaryDicValue(node.InnerXml);

			// "ScaledImageFiltersComboBox"
			node = xd.GetElementsByTagName(ElementNameScaledImageFiltersComboBox)[0];
			accessInfoCapability.ScaledImageFiltersComboBox = getGlossaryDicValue(node.InnerXml);

			// Set ON/OFF property
			accessInfoCapability.ChangeLibraryPath = true;
			// Fixed values that the XML cannot override.
			accessInfoCapability.ChangeLibraryName = true;
			accessInfoCapability.DisplayBrowseButton = false;
			accessInfoCapability.DisplayTestConnectionButton = true;
			accessInfoCapability.LibraryPathMaxLength = 0;

			// DisplayName max length is 255
			accessInfoCapability.LibraryNameMaxLength = 255;
			// Builds the default icon path from the app-data folder, a separator and the relative
			// image path, for example <folder>\Image\ico_ds_library.png.
			var commonAppDataPath = CIwAppEnvironment.GetCommonAppDataPath(PLUGIN_INFO, LocaleType.Neutral);
			var pathON = commonAppDataPath + Path.DirectorySeparatorChar + ICON_LIBRARY_PNG;
			accessInfoCapability.DefaultIconPath_ON = pathON;

			// Same folder lookup as above, repeated with the same arguments for the "off" icon.
			var commonAppDataPath2 = CIwAppEnvironment.GetCommonAppDataPath(PLUGIN_INFO, LocaleType.Neutral);
			var pathOFF = commonAppDataPath2 + Path.DirectorySeparatorChar + ICON_LIBRARY_OFF_PNG;
			accessInfoCapability.DefaultIconPath_OFF = pathOFF;

			// Every label property has been assigned by this point, either from the glossary or as
			// the raw id.
			return accessInfoCapability;
		}
	}

	/// <summary>
	/// AccessInfoCapabilityNewDM
	/// </summary>
	internal class CDtAccessInfoCapabilityNewDM : CDtAccessInfoCapability
	{
	}
}
