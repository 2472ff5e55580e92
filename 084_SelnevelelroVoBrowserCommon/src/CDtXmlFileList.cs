/*
 * Maps an XML file path to a numeric file id and classifies ids by range. GetXmlFileId picks a
 * group of enums based on which data folder the path contains. It returns the value of the first
 * enum in that group that has a member named like the file name without folder or extension.
 * IsUserXmlId and IsBrowserProgramDataXmlId then test such an id against fixed thresholds.
 */
using System;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Common
{
    public static class CDtXmlFileList
    {
        public static int GetXmlFileId(string i_xmlFileName)
        {
            if (i_xmlFileName == null)
            {
                // A null name is passed to CDtBrowserUtility.ValidateArgument, and its result
                // replaces the name.
                i_xmlFileName = CDtBrowserUtility.ValidateArgument<string>(i_xmlFileName, nameof(i_xmlFileName));
            }

            // Stays 0 when a path in the common localize folder names no DtCommonLocalizeXmlFileId
            // member.
            int xmlFileId = 0;

            // 拡張子、フォルダパスを除いたファイル名を取得する
            string xmlFileNameWithoutExtentionAndFolderPath = System.IO.Path.GetFileNameWithoutExtension(i_xmlFileName);

            // The folder tests use substring matching in this order, so a path containing the
            // neutral or localize folder is handled here even if it also contains the common
            // localize folder.
            if ((i_xmlFileName.Contains(CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH))
             || (i_xmlFileName.Contains(CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH)))
            {
                // Enum.IsDefined with a string matches member names only and is case-sensitive.
                // The enums are tried in order and the first one that defines the name wins; a
                // name found in both DtBrowserXmlTagId and DtNeutralXmlFileId gets the
                // DtBrowserXmlTagId value.
                if (Enum.IsDefined(typeof(DtBrowserStartUpXmlTagId), xmlFileNameWithoutExtentionAndFolderPath))
                {
                    xmlFileId = (int)Enum.Parse(typeof(DtBrowserStartUpXmlTagId), xmlFileNameWithoutExtentionAndFolderPath);
                }
                else if (Enum.IsDefined(typeof(DtBrowserDelayStartUpXmlTagId), xmlFileNameWithoutExtentionAndFolderPath))
                {
                    xmlFileId = (int)Enum.Parse(typeof(DtBrowserDelayStartUpXmlTagId), xmlFileNameWithoutExtentionAndFolderPath);
                }
                else if (Enum.IsDefined(typeof(DtBrowserCommonXmlTagId), xmlFileNameWithoutExtentionAndFolderPath))
                {
                    xmlFileId = (int)Enum.Parse(typeof(DtBrowserCommonXmlTagId), xmlFileNameWithoutExtentionAndFolderPath);
                }
                else if (Enum.IsDefined(typeof(DtBrowserXmlTagId), xmlFileNameWithoutExtentionAndFolderPath))
                {
                    xmlFileId = (int)Enum.Parse(typeof(DtBrowserXmlTagId), xmlFileNameWithoutExtentionAndFolderPath);
                }
                else if (Enum.IsDefined(typeof(DtNeutralXmlFileId), xmlFileNameWithoutExtentionAndFolderPath))
                {
                    xmlFileId = (int)Enum.Parse(typeof(DtNeutralXmlFileId), xmlFileNameWithoutExtentionAndFolderPath);
                }
                else
                {
                    xmlFileId = (int)DtNeutralXmlFileId.UnKnown;
                }
            }
            else if (i_xmlFileName.Contains(CDtBrowserDataFileConstants.COMMON_LOCALIZE_XML_DATA_FOLDER_PATH))
            {
                if (Enum.IsDefined(typeof(DtCommonLocalizeXmlFileId), xmlFileNameWithoutExtentionAndFolderPath))
                {
                    xmlFileId = (int)Enum.Parse(typeof(DtCommonLocalizeXmlFileId), xmlFileNameWithoutExtentionAndFolderPath);
                }
            }
            else
            {
                // Any path outside the three data folders is treated as a local user file.
                if (Enum.IsDefined(typeof(DtLocalUserXmlFileId), xmlFileNameWithoutExtentionAndFolderPath))
                {
                    xmlFileId = (int)Enum.Parse(typeof(DtLocalUserXmlFileId), xmlFileNameWithoutExtentionAndFolderPath);
                }
                else
                {
                    xmlFileId = (int)DtLocalUserXmlFileId.UnKnown;
                }
            }

            return xmlFileId;
        }

        /// <summary>
        ///  指定した xmlファイルIdがユーザ設定Xmlであるかどうかを判断する
        /// </summary>
        /// <param name="i_xmlId">対象xmlファイルId</param>
        /// <returns></returns>
        public static bool IsUserXmlId(int i_xmlId)
        {
            // Examples: 10000 and 12345 give true; 9999 gives false.
            if (i_xmlId >= 10000)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        ///  指定した xmlファイルIdがBrowserプログラム設定Xmlであるかどうかを判断する
        /// </summary>
        /// <param name="i_xmlId">対象xmlファイルId</param>
        /// <returns></returns>
        public static bool IsBrowserProgramDataXmlId(int i_xmlId)
        {
            // True only for ids below 2000 that are not defined DtNeutralXmlFileId values, and
            // negative ids qualify too. Example: 1999 gives true unless it is a DtNeutralXmlFileId
            // value, and 2000 gives false.
            if ((i_xmlId < 2000) && (!Enum.IsDefined(typeof(DtNeutralXmlFileId), i_xmlId)))
            {
                return true;
            }

            return false;
        }
    }
}
