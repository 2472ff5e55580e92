using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Common.Configuration.Import;

namespace Selnevel.elroVo.Common.SettingImportExportLib.Common
{
    /// <summary>
    /// 設定インポート用ユーティリティクラス
    /// </summary>
    public static class CDtSettingImportUtility
    {
        #region メソッド

        /// <summary>
        /// 全ユーザデータのエクスポートファイル（.iwdtst）かどうかを判定する
        /// </summary>
        /// <param name="i_filePath">判定対象ファイルパス</param>
        /// <returns>.iwdtstファイルの場合はtrue</returns>
        public static bool IsIWDTST(string i_filePath)
        {
            if (string.IsNullOrEmpty(i_filePath))
            {
                return false;
            }

            return Path.GetExtension(i_filePath).Equals(CDtImportDefines.EXPORTED_FILE_EXTENSION, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 配布されたツール用エクスポートファイル（.iwdtst）のうち最新のファイルパスを取得する
        /// </summary>
        /// <returns>最新のファイルパス。存在しない場合はnull</returns>
        public static string GetLatestExportedFilePath()
        {
            IList<string> exportedFiles = getExportedFiles(CDtImportDefines.EXPORTED_FILE_EXTENSION);

            return (exportedFiles.Count > 0) ? exportedFiles[0] : null;
        }

        /// <summary>
        /// 配布されたアプリケーション用エクスポートファイル（.iwdtsa）のパス一覧を取得する
        /// </summary>
        /// <returns>ファイルパス一覧（新しい順）</returns>
        public static IList<string> GetExportedAppFilePathList()
        {
            return getExportedFiles(CDtImportDefines.EXPORTED_FILE_COMPONENT_EXTENSION);
        }

        /// <summary>
        /// 入力フォルダ内の指定拡張子のファイルを作成日時の新しい順に取得する
        /// </summary>
        /// <param name="i_fileExtension">拡張子</param>
        /// <returns>ファイルパス一覧</returns>
        private static IList<string> getExportedFiles(string i_fileExtension)
        {
            List<string> exportedFiles = new List<string>();
            try
            {
                CDtSettingLibDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, CDtSettingLibDefines.FUNCSTART_ARGUMENT_1, i_fileExtension);

                string importFolderPath = CIwAppEnvironment.GetCommonAppDataPath(CDtSettingLibDefines.IMPORT_FOLDERNAME);
                if (Directory.Exists(importFolderPath))
                {
                    List<FileInfo> fileInfoList = new List<FileInfo>();
                    foreach (FileInfo fileInfo in new DirectoryInfo(importFolderPath).GetFiles())
                    {
                        if (fileInfo.Extension.Equals(i_fileExtension, StringComparison.OrdinalIgnoreCase))
                        {
                            fileInfoList.Add(fileInfo);
                        }
                    }

                    // 作成日時の新しい順
                    fileInfoList.Sort((x, y) => y.CreationTime.CompareTo(x.CreationTime));
                    foreach (FileInfo fileInfo in fileInfoList)
                    {
                        exportedFiles.Add(fileInfo.FullName);
                    }
                }
            }
            finally
            {
                CDtSettingLibDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, CDtSettingLibDefines.FUNCEND_RETURN, exportedFiles.Count);
            }

            return exportedFiles;
        }

        #endregion
    }
}
