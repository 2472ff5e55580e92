using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Library.UI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Xml;

namespace Selnevel.elroVo.DMS.NewDM
{
	/// <summary>Library registration item</summary>
	internal class LibraryItem
	{
		internal LibraryItem(CDtLibraryAccessInfo libraryInfo)
		{
			Information = libraryInfo;
			IsSelected = false;
		}

		/// <summary>Selected library registration item</summary>
		public bool IsSelected { get; set; }

		/// <summary>Library registration information</summary>
		public CDtLibraryAccessInfo Information { get; set; }
	}

	internal static class CDtLibraryPathRestricts
	{
		/// <summary>
		/// Library registration path split regular expression
		/// </summary>
		internal static string SPLIT_REGULAR_EXPRESSION
		{
			get
			{
				var result = string.Format(
					CultureInfo.InvariantCulture,
					"^http[s]?://({0})(/[^/]*)*?(/[^/]*)$",
					s_hostNameRegularExpression);
				return result;
			}
		}

		/// <summary>
		/// Registration location for acquiring the restrictions site name
		/// </summary>
		internal static CDtStringRestrict SiteNameRestrict
		{
			get
			{
				return s_siteNameRestrict;
			}
		}

		private static Collection<string> getURLRejectChars()
		{
			// A new collection is built on each call. Through SiteNameRestrict, these characters
			// are rejected in the host and in the last path segment.
			return new Collection<string>(new[] { @"\", "~", "|", "*", "`", "^", ">", "<", ")", "(", "}", "{", "]", "[" });
		}

		internal static string s_hostNameRegularExpression = @"[^/]+";

		private static CDtStringRestrict s_siteNameRestrict =
					new CDtStringRestrict(
						false,
						null,
						null,
						getURLRejectChars(),
						null,
						null,
						63);
	}

	/// <summary>Validation for library names and paths</summary>
	public class CDtLibraryValidator
	{
		/// <summary>
		/// Gets or sets name restriction contains.
		/// </summary>
		internal IList<string> NameRestrict { get; set; }

		/// <summary>
		/// Check name of library.
		/// </summary>
		/// <param name="name">name of library or path.</param>
		/// <returns>
		/// true: Library name or path format is valid.<br/>
		/// false: Library name or path format is NG.
		/// </returns>
		internal static bool IsValidLibraryName(string name)
		{
			// Only null or empty is rejected; a name made only of spaces passes.
			if (string.IsNullOrEmpty(name))
			{
				// State that an required value hasn't been entered
				CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0025", "EDMS070001");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Check path of library.
		/// </summary>
		/// <param name="i_path">path of library.</param>
		/// <returns>
		/// true: Valid library path.<br/>
		/// false: Invalid library path.
		/// </returns>
		internal static bool IsValidLibraryPath(string i_path)
		{
			if (i_path == null)
			{
				return false;
			}

			// Check protocol name
			var protocolDatas = new[] { "http://", "https://" }.Where(x => i_path.StartsWith(x, StringComparison.OrdinalIgnoreCase));
			if (protocolDatas.Count() == 0)
			{
				return false;
			}

			try
			{
				// Validate by Uri instance.
				if (new Uri(i_path) == null)
				{
					return false;
				}
			}
			catch (UriFormatException)
			{
				return false;
			}

			Match matcher = null;

			// Analytical information registration library path in the regular expression 
			matcher = Regex.Match(i_path, CDtLibraryPathRestricts.SPLIT_REGULAR_EXPRESSION, RegexOptions.IgnoreCase);
			if (!matcher.Success)
			{
				// If this method has invalid parameter, it returns false.
				return false;
			}

			// result
			var names = new
			{
				Sites = matcher.Result("$1"),
				Cabinet = matcher.Result("$2"),
				Library = matcher.Result("$3"),
			};

			// Only the host ($1) and the last segment ($3) are checked for rejected characters;
			// the middle segments in $2 are not.
			if (!validateSite(names.Sites))
			{
				return false;
			}

			if (!validateSite(names.Library))
			{
				return false;
			}

			// Check length of library path
			if (!validatePathLength(i_path))
			{
				return false;
			}

			return true;
		}

		/// <summary>Locked folder name that validate. </summary>
		/// <param name="path">value which is checked whether it complies the restriction.</param><exception cref="System.ArgumentNullException">if the specified path parameter is null.</exception>
		/// <returns> true: validation is successful<para> false: validation failed</para></returns>
		internal bool IsValidFolderName(string path)
		{
			// Get the NG character
			var ngDiretory = "/";

			// Initialize
			var name = string.Empty;
			var reservedName = string.Empty;
			foreach (var reservedWord in NameRestrict)
			{
				// Reserved words match whole segments only, ignoring case. With NameRestrict
				// {"Forms"}, ".../s/Forms/x" and ".../s/forms" are rejected, but ".../s/FormsX"
				// passes. The first match shows its message and stops the loop. path must be
				// non-null.
				name = ngDiretory + reservedWord + ngDiretory;
				reservedName = ngDiretory + reservedWord;
				if ((path.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0) || path.EndsWith(reservedName, StringComparison.OrdinalIgnoreCase))
				{
					// 入力ライブラリパス名と「予約語」 [{0}]が被っています。 ライブラリを私してください。 （EDMS070006）
					CDtMessageBoxHelper.ShowMessageBox(
						false,
						"MG_FLV_0109",
						new object[] { reservedWord, "EDMS070006" });
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Check duplication of library path.
		/// </summary>
		/// <param name="i_libraryPath">library path.</param>
		/// <returns>
		/// true : path is duplicated.<br/>
		/// false: path isn't duplicated.
		/// </returns>
		[SuppressMessage(
			"Microsoft.Reliability",
			"CA2000:Dispose objects before losing scope",
			Justification = "Dispose by calling Dispose of Close")]
		internal static bool IsDuplicatedPath(string i_libraryPath)
		{
			try
			{
				// To open target XML File
				var path = 
					CIwAppEnvironment.GetLocalAppDataPath("DMS", LocaleType.Neutral) +
					Path.DirectorySeparatorChar + 
					"Cabinets" + 
					Path.DirectorySeparatorChar + 
					"Cabinets.xml" ; // "\\DMS\\Cabinets\\Cabinets.xml";
				MemoryStream ms = null;
				XmlTextReader xmlReader = null;
				try
				{
					// Avoid the access denyal host's install path
					var loadDoc = new System.Xml.XmlDocument();
					// The document is loaded into memory and read from a MemoryStream, so the
					// reader does not keep Cabinets.xml open.
					CIwFile.Load(ref loadDoc, path, false);
					ms = new MemoryStream();
					loadDoc.Save(ms);

					// It separates from a file and reads it.
					ms.Seek(0, SeekOrigin.Begin);
					xmlReader = new XmlTextReader(ms);
					// External resources such as DTDs are not resolved while reading.
					xmlReader.XmlResolver = null;
					xmlReader.ReadToDescendant("Cabinet");
					string wkLibraryRootPath = null;

					// Check to match with the registration library path
					while (xmlReader.LocalName.Equals("Cabinet", StringComparison.OrdinalIgnoreCase))
					{
						// The loop ends when ReadToFollowing finds no further Cabinet and leaves
						// the reader off a Cabinet element. Empty LibraryRootPath attributes are
						// skipped.
						wkLibraryRootPath = xmlReader.GetAttribute("LibraryRootPath");
						if ((!string.IsNullOrEmpty(wkLibraryRootPath)) && isDuplicatedPath(i_libraryPath, wkLibraryRootPath))
						{
							Logging.CDtLogging.LogComment("Input library path is duplicated.");

							// Duplicate registration library path [%s] [Bind message] Already [registered(EDMS070054)]
							CDtMessageBoxHelper.ShowMessageBox(
								false,
								"MG_FLV_0026",
								new object[] { i_libraryPath, "EDMS070054" });
							return true;
						}

						xmlReader.ReadToFollowing("Cabinet");
					}
				}
				finally
				{
					// Closing the reader is relied on to release the memory stream; ms is disposed
					// directly only if the reader was never created.
					if (xmlReader != null)
					{
						xmlReader.Close();
						ms = null;
					}

					if (ms != null)
					{
						ms.Dispose();
					}
				}
			}
			catch (DirectoryNotFoundException)
			{
				// A missing file or folder means nothing has been registered yet, so the path
				// counts as not duplicated.
				Logging.CDtLogging.LogComment("not found 'cabinets.xml'.");
			}
			catch (FileNotFoundException)
			{
				Logging.CDtLogging.LogComment("not found 'cabinets.xml'.");
			}
			catch (System.Exception)
			{
				Logging.CDtLogging.LogErrorComment(
					typeof(CDtAccessInfoRegisterDialog),
					"Cannot read cabinets.xml",
					1);

				// State that Duplication check process could not be completed [Bind message] Registration process cannot restart [Bind message after completing the check (EDMS070055]
				CDtMessageBoxHelper.ShowMessageBox(
					false,
					"MG_FLV_0019",
					"EDMS070055");
				// Any other failure counts as a duplicate, so registration stops until the file
				// can be read.
				return true;
			}

			return false;
		}

		private static bool validatePathLength(string i_path)
		{
			var regularExpression = @"^http[s]?://[^/]+/(.*)";
			var pathMatcher = Regex.Match(i_path, regularExpression, RegexOptions.IgnoreCase);
			var path = pathMatcher.Result("$1");
			return path.Length <= 256;
		}

		private static bool validateSite(string sites)
		{
			var data = CDtLibraryPathRestricts.SiteNameRestrict;
			return validateRule(sites, data);
		}

		private static bool validateRule(string target, CDtStringRestrict data)
		{
			// No restriction means the value is valid.
			if (data == null)
			{
				return true;
			}

			return !containsRule(target, data);
		}

		private static bool containsRule(string target, CDtStringRestrict data)
		{
			if (data.PartCheckStrings == null)
			{
				return false;
			}

			// A case-insensitive substring test on upper-invariant copies; a null PartCheckStrings
			// finds nothing.
			var targetUpper = target.ToUpperInvariant();

			foreach (var restrict in data.PartCheckStrings)
			{
				var restrictUpper = restrict.ToUpperInvariant();
				if (targetUpper.Contains(restrictUpper))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Check duplication of library path.
		/// </summary>
		/// <param name="i_libraryPath">Library path.</param>
		/// <param name="i_registeredLibraryPath">Registered library path.</param>
		/// <returns>
		/// true : path is duplicated.<br/>
		/// false: path isn't duplicated.
		/// </returns>
		private static bool isDuplicatedPath(string i_libraryPath, string i_registeredLibraryPath)
		{
			// A null on either side counts as a duplicate.
			if (i_libraryPath == null || i_registeredLibraryPath == null)
			{
				return true;
			}

			// Library path
			var libraryPath = i_libraryPath;
			var registeredLibraryPath = i_registeredLibraryPath;

			// When "http" or "https "is input, when it is shown this about this registration library path After "/" is not attached
			var over = "/";
			if (!libraryPath.EndsWith(over, StringComparison.OrdinalIgnoreCase))
			{
				libraryPath = libraryPath + over;
			}

			// When the registration library path ends, if after "/" is not attached Attach
			if (!registeredLibraryPath.EndsWith(over, StringComparison.OrdinalIgnoreCase))
			{
				registeredLibraryPath = registeredLibraryPath + over;
			}

			// Compare the two strings in a dictionary sort in which case is ignored. 
			if (libraryPath.Equals(registeredLibraryPath, StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}

			return false;
		}
	}
}
