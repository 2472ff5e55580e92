/*
 * Registers .NET add-in pipelines for installer custom actions. CA_Install makes sure the install
 * directory ends in a backslash. DoInstall then treats "<installDir>\<name>" as a pipeline root
 * for each plug-in folder name and builds or refreshes its AddIns.store and PipelineSegments.store
 * caches through System.AddIn's AddInStore. CA_Uninstall and CA_Rollback delete those same two
 * store files in each folder. The public entry points catch any exception from this work, log its
 * message and return 1 (ERROR_INVALID_FUNCTION) instead of throwing; otherwise they return 0.
 */
using System;
using System.AddIn.Hosting;
using System.Globalization;
using System.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CustomAction.Wrap;

namespace Selnevel.elroVo.CustomAction.AccessInfoStore
{
	public  class	CDtAccessInfoStore	:	Selnevel.elroVo.CustomAction.Wrap.LogBase
	{
        /// <summary>
        /// Each entry is a pipeline root folder directly under the install directory; install and
        /// uninstall both visit them in array order, so a name added here is covered by both.
        /// </summary>
        private string[]    plugInNames = 
        {
                "AccessInfo",               //0
				"Navi",                     //1
				"ConnectionManager",        //2
                "Preview",                  //3
                "ProtocolHandler",          //4
                "SWService",                //5
                "Output"                    //6
		};

        public CDtAccessInfoStore()
        {
        }

        /// <summary>
        /// LogBase creates this class's logger lazily from this category.
        /// </summary>
        protected override string LOG_CATEGORY
        {
            get { return "CA.AccessInfoStore"; }
        }

        //格納ファイル書き出し
        [System.CLSCompliant(false)] 
        public uint CA_Install(string i_installDir, string i_productName)
        {
            writeFunctionStart();
			// Example: "C:\App" becomes "C:\App\", and a path that already ends in a backslash is
			// unchanged; this runs before the try, so the catch below does not cover it.
			string	strInstallPath = adjustInstallPath(i_installDir);
			ErrorCodes returnValue = ErrorCodes.ERROR_SUCCESS;
			
			try
			{
				writeLogComment("AccessInfoStoreFileCreator::DoInstall({0},{1})", i_installDir, i_productName);
				DoInstall(strInstallPath);
				writeLogComment("AccessInfoStoreFileCreator::DoInstall(success)");
			}
			catch (Exception ex)
			{
				writeLogComment("AccessInfoStoreFileCreator::DoInstall({0})", ex.Message);
                // An exception in any plug-in folder yields 1; folders handled before the failure
                // keep their stores, and later folders are skipped.
                returnValue = ErrorCodes.ERROR_INVALID_FUNCTION;
            }

            writeFunctionEnd();

            // The enum is cast so the caller receives the raw numeric code, 0 or 1 here.
            return	(uint)returnValue;
        }

        //格納ファイル削除
		[System.CLSCompliant(false)] 
		public uint CA_Uninstall(string i_installDir, string i_productName)
        {
			writeFunctionStart();

			string	strInstallPath = adjustInstallPath(i_installDir);
			ErrorCodes returnValue = ErrorCodes.ERROR_SUCCESS;

            try
            {
                writeLogComment("AccessInfoStoreFileCreator::DoUninstall({0},{1})", i_installDir, i_productName);
                DoUninstall(strInstallPath);
                writeLogComment("AccessInfoStoreFileCreator::DoUninstall(success)");
            }
            catch (Exception ex)
            {
                writeLogComment("AccessInfoStoreFileCreator::DoInstall({0})", ex.Message);
                returnValue = ErrorCodes.ERROR_INVALID_FUNCTION;
            }

            writeFunctionEnd();

            return (uint)returnValue;
        }

		[System.CLSCompliant(false)] 
		public uint CA_Rollback(string i_installDir, string i_productName)
        {
            writeFunctionStart();

            // Rollback undoes an install by deleting the store files exactly as uninstall does,
            // and returns its code unchanged.
            uint	returnValue = CA_Uninstall(i_installDir, i_productName);

            writeFunctionEnd();

            return returnValue;
        }

        //格納ファイル書き出し
        private void DoInstall(string i_installPath)
        {
            writeFunctionStart();
			string innerInstallPath = i_installPath;
			// Ensures a trailing backslash so each plug-in name can be appended directly.
			if (innerInstallPath.Substring(innerInstallPath.Length - 1).Equals("\\") == false)
			{
				innerInstallPath += "\\";
			}
			foreach (string	plugInName in plugInNames)
			{
				writeLogComment(string.Format(CultureInfo.CurrentCulture, "---------- working with {0}.", plugInName));
				// Example: "C:\App\" and "Navi" give the pipeline root "C:\App\Navi".
				DirectoryInfo  pipelineRootDirectory = new DirectoryInfo(innerInstallPath + plugInName);
				PlugInInstall(pipelineRootDirectory);
            }

            writeFunctionEnd();
        }

        /// <summary>
        /// 指定されたパイプラインに存在するすべてのアドインをアドイン一覧に登録します。
        /// </summary>
        /// <param name="pipelineRootDirectory">パイプラインのディレクトリ</param>
        void PlugInInstall(DirectoryInfo pipelineRootDirectory)
        {
			writeFunctionStart();

			//AddIn格納Store作成
			if (!File.Exists(pipelineRootDirectory.FullName + @"\" + @"AddIns\AddIns.store"))
			{
				// No add-in cache exists yet under "<root>\AddIns", so it is built from scratch;
				// the warnings array RebuildAddIns returns is discarded.
				AddInStore.RebuildAddIns(pipelineRootDirectory.FullName + @"\AddIns");
			}
			else
			{
				// The cache file already exists, so UpdateAddIns refreshes it instead of
				// rebuilding it.
				AddInStore.UpdateAddIns(pipelineRootDirectory.FullName + @"\AddIns");
			}

			// PipelineSegments格納Store作成
			UpdateAddInStore(pipelineRootDirectory);

			writeFunctionEnd();
		}

        /// <summary>
        /// 指定されたパイプラインに存在するすべてのアドインをアドイン一覧に登録します。
        /// </summary>
        /// <param name="pipelineRootDirectory">パイプラインのディレクトリ</param>
        void UpdateAddInStore(DirectoryInfo pipelineRootDirectory)
        {
			writeFunctionStart();
			// The same rebuild-or-update choice is made for the pipeline segment cache, which sits
			// directly in the root, e.g. "C:\App\Navi\PipelineSegments.store".
			if (!File.Exists(pipelineRootDirectory.FullName + @"\" + @"PipelineSegments.store"))
			{
				AddInStore.Rebuild(pipelineRootDirectory.FullName);
			}
			else
			{
				AddInStore.Update(pipelineRootDirectory.FullName);
			}

			writeFunctionEnd();
		}

		//格納ファイル削除
		private void DoUninstall(string i_installPath)
        {
            writeFunctionStart();

			string innerInstallPath = i_installPath;
			if (innerInstallPath.Substring(innerInstallPath.Length - 1).Equals("\\") == false)
			{
				innerInstallPath += "\\";
			}
			//  AddIns
			for (int index = 0; index < plugInNames.Length; ++index )
            {

	            // Example: "C:\App\" and "Output" give "C:\App\Output\AddIns\AddIns.store" and
	            // "C:\App\Output\PipelineSegments.store".
	            string	pathAddin = innerInstallPath + @plugInNames[index] + @"\AddIns\AddIns.store";
    	        string  pathPipeline = innerInstallPath + @plugInNames[index] + @"\PipelineSegments.store";
		        // The existence checks let uninstall pass over folders that were never installed
		        // or are already cleaned, so rollback after a partial install finds nothing to
		        // fail on.
		        if (File.Exists(pathAddin))
		        {
		            File.Delete(pathAddin);
		        }
		        if (File.Exists(pathPipeline))
		        {
		            File.Delete(pathPipeline);
		        }
            }

            writeFunctionEnd();
        }

		private static string	adjustInstallPath(string i_installDir)
		{
			string	strInstallPath = i_installDir;
			// Comparing a lone backslash while ignoring case behaves the same as a plain ordinal
			// check.
			if (strInstallPath.EndsWith(@"\", StringComparison.OrdinalIgnoreCase) == false)
			{
				strInstallPath += @"\";
			}
			return	strInstallPath;
		}
    }
}
