namespace Selnevel.elroVo.DMS.DMConvert
{
    using System;
    using System.IO;
    using System.ServiceProcess;
    using System.Windows;
	using System.Linq;
	using Selnevel.elroVo.DMS.Utility;
	using Selnevel.elroVo.Common.Data;
	using Selnevel.elroVo.DMS.Exception;

	/// <summary>
	/// This class is Utility Function in Converter-Plugin.
	/// </summary>
	internal static class CDtAccessInfoUtility
	{
		/// <summary>
		/// glossary file name.
		/// </summary>
		private const string GLOSSARY_RESOURCE_NAME = "gl_elrovo_plugin_convert.xaml";

		/// <summary>
		/// Define the glossary resource dictonary.
		/// </summary>
		private static ResourceDictionary s_glossaryResourceDic = null;

		/// <summary>
		/// The object for lock.
		/// </summary>
		private static object s_glLoadLock = new object();

		/// <summary>
		/// Check the state of Indexing
		/// </summary>
		/// <param name="i_path">target check path</param>
		/// <returns>
		/// status of indexing
		/// </returns>
		internal static DtIndexingStatus CheckIndexing(string i_path)
		{
			try
			{
				using (ServiceController searchService = new ServiceController("WSearch"))
				{
					// Check Indexing.
					CDtSearchManagerClass manager = new CDtSearchManagerClass();
					CDtSearchCrawlScopeManager csmanager = manager.GetCatalog("SystemIndex").GetCrawlScopeManager();
					// An indexer version below 4 is reported as not ready, before the path is even
					// looked up.
					if (manager.GetIndexerVersion() < 4)
					{
						return DtIndexingStatus.ServiceUnready;
					}

					// The crawl scope is queried with the cabinet id form of the path, not the
					// local path.
					if (!csmanager.IncludedInCrawlScope(CDtCommonFunctions.ConvertFromLocalPathToCabinetId(i_path)))
					{
						return DtIndexingStatus.NotIndexingLocation;
					}
				}

				// OK is returned only when both the version check and the scope check pass.
				return DtIndexingStatus.OK;
			}
			catch (ArgumentNullException)
			{
				// i_pathが存在しない場合が該当。
				return DtIndexingStatus.ServiceUnready;
			}
			catch (InvalidOperationException)
			{
				// サービスが見つからない（インデックス構築サービス未サポート環境）場合が該当。
				return DtIndexingStatus.NotIndexingLocation;
			}
            catch (System.Runtime.InteropServices.COMException)
            {
                // インデクシング対象外の場合が該当。
                // インデクシングサービスが起動していない場合もこの例外が発生する。
                return DtIndexingStatus.NotIndexingLocation;
            }
            catch (Exception e)
			{
				// Any other failure is logged and mapped to ServiceUnready, so callers receive a
				// status instead of an exception.
				CDtLogging.LogErrorException(e);
				return DtIndexingStatus.ServiceUnready;
			}
		}
		
		/// <summary>
		/// Check the exists of IWU file in parent directory.
		/// </summary>
		/// <param name="target">target check path</param>
		/// <exception cref="CDtLibraryIncludingException">Exceptions occurred when parent directory IWU files registered</exception>
		internal static void CheckExistsIwuInParent(string target)
		{
			// If the target path is root, there is no verification.
			DirectoryInfo parent = Directory.GetParent(target);
			// GetParent returns null at a drive root, which ends the upward recursion.
			if (parent == null)
			{
				return;
			}

			// The first pass looks at the files directly in the target itself, so a marker file in
			// the target counts the same as one in an ancestor.
			FileInfo[] files = new DirectoryInfo(target).GetFiles();

			// Names are matched with ordinal, case-sensitive Equals. dt.iwu is checked before
			// dtFax.iwu, and the first match found stops the walk.
			if (files.Where(x => x.Name.Equals("dt.iwu")).Count() > 0)
			{
				CDtLibraryIncludingException e = CDtLibraryIncludingException.NewInstance("dt.iwu exists in parent.");
				e.IncludingFolderPath = target;
				// An id missing from the glossary is shown as the raw id.
				e.RegisteringPluginName = getGlossaryDicValue("GL_FLV_0017_0016"); // upper side plugin name
				e.RegisteredPluginName = getGlossaryDicValue("GL_FLV_0018_0009"); // under side plugin name
                // Higher means the library being registered sits above an existing one.
                e.RegisteringLibraryPosition = DtIncludingPosition.Inside;
                throw e;
			}

			if (files.Where(x => x.Name.Equals("dtFax.iwu")).Count() > 0)
			{
				CDtLibraryIncludingException e = CDtLibraryIncludingException.NewInstance("dtFax.iwu exists in parent.");
				e.IncludingFolderPath = target;
				e.RegisteringPluginName = getGlossaryDicValue("GL_FLV_0017_0016"); // upper side plugin name
				e.RegisteredPluginName = getGlossaryDicValue("GL_FLV_0018_0020"); // under side plugin name
                e.RegisteringLibraryPosition = DtIncludingPosition.Inside;
                throw e;
			}

			// Check the parent path
			CheckExistsIwuInParent(parent.FullName);
		}

		/// <summary>
		/// Check the exists of IWU file in child directory.
		/// </summary>
		/// <param name="target">target check path</param>
		/// <exception cref="CDtLibraryIncludingException">Exceptions occurred when child directory IWU files registered</exception>
		internal static void CheckExistsIwuInChildren(string target)
		{
			// Get sub folder list.
			CDtDirectoryInfo directory = new CDtDirectoryInfo(target);

			// Only subfolders are examined, depth first. The first marker found throws and ends
			// the whole walk.
			foreach (CDtDirectoryInfo childDirectory in directory.GetDirectories())
			{
				// If UnauthorizedAccessException occures when acceses to the subfolder, skip checking in that subfolder.
				try
				{
					// An access-denied error while reading this folder or anything below it skips
					// only that branch. CDtLibraryIncludingException and other exceptions are not
					// caught here and propagate out.
					CDtFileInfo[] childFiles = childDirectory.GetFiles();
					if (childFiles.Where(x => x.Name.Equals("dt.iwu")).Count() > 0)
					{
						CDtLibraryIncludingException e = CDtLibraryIncludingException.NewInstance("dt.iwu exists in parent.");
						e.IncludingFolderPath = childDirectory.FullName;
						e.RegisteringPluginName = getGlossaryDicValue("GL_FLV_0017_0016"); // upper side plugin name
						e.RegisteredPluginName = getGlossaryDicValue("GL_FLV_0018_0009"); // under side plugin name
                        // Lower means the library being registered sits below an existing one.
                        e.RegisteringLibraryPosition = DtIncludingPosition.Outside;
                        throw e;
					}

					if (childFiles.Where(x => x.Name.Equals("dtFax.iwu")).Count() > 0)
					{
						CDtLibraryIncludingException e = CDtLibraryIncludingException.NewInstance("dtFax.iwu exists in parent.");
						e.IncludingFolderPath = childDirectory.FullName;
						e.RegisteringPluginName = getGlossaryDicValue("GL_FLV_0017_0016"); // upper side plugin name
						e.RegisteredPluginName = getGlossaryDicValue("GL_FLV_0018_0020"); // under side plugin name
                        e.RegisteringLibraryPosition = DtIncludingPosition.Outside;
                        throw e;
					}

					// Check the subfolder
					CheckExistsIwuInChildren(childDirectory.FullName);
				}
				catch (UnauthorizedAccessException)
				{
					// skip checking when access denied
				}
			}
		}

		/// <summary>
		/// Gets glossary resource dictionary.
		/// </summary>
		/// <value>
		/// resource dictionary
		/// </value>
		private static ResourceDictionary GlossaryResourceDic
		{
			get
			{
				//// if member value hasn't been set yet, get glossary resource dictionary and set it.
				if (null == s_glossaryResourceDic)
				{
					// Double-checked locking loads the glossary at most once across threads. A
					// null result leaves the field unset, so the next access tries to load again.
					lock (s_glLoadLock)
					{
						if (null == s_glossaryResourceDic)
						{
							s_glossaryResourceDic = CDtPluginGlossary.Instance.GetGlossaryResource(GLOSSARY_RESOURCE_NAME);
						}
					}
				}

				return s_glossaryResourceDic;
			}
		}

		/// <summary>
		/// Get a value from glossary resource dictionary.
		/// </summary>
		/// <param name="i_glId">glossary id.</param>
		/// <returns>glossary value. if glossary id is not defined in dictionary, return a glossary id.</returns>
		private static string getGlossaryDicValue(string i_glId)
		{
			// An id missing from the dictionary is returned as is, so a caption never comes back
			// null for a missing key.
			if (GlossaryResourceDic[i_glId] == null)
			{
				return i_glId;
			}
			else
			{
				return GlossaryResourceDic[i_glId] as string;
			}
		}

        /// <summary>
        /// Check the owner of converter library.
        /// </summary>
        /// <param name="i_localPath">target converter library path.</param>
        /// <param name="i_force">force flag.</param>
        /// <exception cref="CDtLibraryUsedException">If library is used by other user.</exception>
        internal static void CheckLibraryOwner(string i_localPath, bool i_force)
        {
            // The owner is read from dtConverter.iwu in the library folder. A missing property
            // yields an empty string.
            string author = getItemPropertyValue(i_localPath, "Selnevel.elroVo.Author");
            string domainAndUseName = Environment.UserDomainName + @"\" + Environment.UserName;

            // The comparison is ordinal and case-insensitive. When the current user already owns
            // the library, nothing is written.
            if (string.Compare(domainAndUseName, author, StringComparison.OrdinalIgnoreCase) != 0)
            {
                // With force set, ownership is taken over whoever holds it now.
                if (i_force)
                {
                    // This user
                    updateAuthorName(i_localPath, domainAndUseName);
                    return;
                }
                else
                {
                    // An empty owner is claimed without force; only a named other owner is
                    // refused.
                    if (string.IsNullOrEmpty(author))
                    {
                        CDtLogging.LogComment("author is empty. update author by this user.");
                        updateAuthorName(i_localPath, domainAndUseName);
                        return;
                    }
                    else
                    {
                        // Other user
                        CDtLibraryUsedException e = CDtLibraryUsedException.NewInstance("This library owned other user");
                        // The exception carries the current owner so the caller can report who
                        // holds the library.
                        e.LibraryUser = author;
                        throw e;
                    }
                }
            }
        }

        /// <summary>
        /// Get iwu item property value.
        /// </summary>
        /// <param name="target">Converter library path.</param>
        /// <param name="itemDefine">item name.</param>
        /// <returns>item value.</returns>
        private static string getItemPropertyValue(string target, string itemDefine)
        {
            // The trailing separator is trimmed so it is not doubled. For example "C:\Lib\"
            // becomes "C:\Lib\dtConverter.iwu".
            string targetIwuDir = target.TrimEnd(Path.DirectorySeparatorChar);

            CDtCabinetIwz cabinet = new CDtCabinetIwz(targetIwuDir + Path.DirectorySeparatorChar + "dtConverter.iwu");
            try
            {
                cabinet.OpenFile(Utility.IwzToolkit.DtIwzFileOpenMode.Read);
                cabinet.LoadToMemory();

                CDtItemProperty property = cabinet.GetCabinetProperty(itemDefine);
                if (property == null || property.Value == null)
                {
                    return string.Empty;
                }
                else
                {
                    return property.Value.ToString();
                }
            }
            finally
            {
                // The file is closed even when opening, loading or reading the property throws.
                cabinet.CloseFile();
            }
        }
        
        /// <summary>
        /// update iwu's user name and scan setting.
        /// </summary>
        /// <param name="target">converter library path.</param>
        /// <param name="userName">user name.</param>
        private static void updateAuthorName(string target, string userName)
        {
            string targetIwuDir = target.TrimEnd(Path.DirectorySeparatorChar);

            CDtCabinetIwz cabinet = new CDtCabinetIwz(targetIwuDir + Path.DirectorySeparatorChar + "dtConverter.iwu");
            try
            {
                cabinet.OpenFile(Utility.IwzToolkit.DtIwzFileOpenMode.Read);
                cabinet.LoadToMemory();
                cabinet.CloseFile();

                System.Collections.Generic.IList<CDtItemProperty> properties = new System.Collections.Generic.List<CDtItemProperty>();

                CDtItemProperty author = cabinet.GetCabinetProperty("Selnevel.elroVo.Author");
                // When the property is absent, a new string user property is created under the
                // same name.
                if (author == null)
                {
                    author = new CDtItemProperty("Selnevel.elroVo.Author", typeof(string), null, "Selnevel.elroVo.Author", "Selnevel.elroVo.Author", false, false, DtItemProprtyType.EXTENSION_ITEM_PROPERTY, false, false, false);
                }

                author.Value = userName;
                properties.Add(author);

                // Only the author property is passed to SetCabinetProperty.
                cabinet.SetCabinetProperty(properties);
            }
            catch (CDtUnauthorizedAccessException ue)
            {
                // The access failure is rewrapped with the library folder as Location, so the
                // caller knows which folder could not be updated.
                CDtUnauthorizedLocationException ule = CDtUnauthorizedLocationException.NewInstance("iwu cannot update.", ue);
                ule.Location = target;
                throw ule;
            }
            finally
            {
                cabinet.CloseFile();
            }
        }
	}
}
