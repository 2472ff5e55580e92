/*
 * Static entry point for the fax destination history. Each call creates a new
 * CDtFaxDestinationList, whose constructor makes sure the file exists, and then loads the file.
 * GetDestinationList returns the loaded entries. SetDestination adds the given entries, sorts
 * everything newest first, drops the oldest entries beyond 500 and saves the result. No state is
 * kept between calls; all shared state is the XML file.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// CDtFaxDestinationListを操作する為の静的クラス
    /// </summary>
    public static class CDtFaxDestinationManager
    {
        #region - Public Constants -

        /// <summary>送信リスト上限件数</summary>
        private const int MAX_FAX_SEND_LIST = 500;

        /// <summary>モジュールID</summary>
        public const string s_moduleId = "FDM";

        #endregion

        #region - Private Fields -

        /// <summary>ロガー</summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger(CDtFaxDestinationManager.s_moduleId);

        #endregion


        #region //////// - Public Methods - ////////

        /// <summary>
        /// 送信先リストをリストを取得します。
        /// </summary>
        /// <returns>送信先リスト</returns>
        public static IList<CDtFaxDestinationInfo> GetDestinationList()
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // On first use the constructor writes an empty file, so this returns an empty list
                // instead of failing.
                CDtFaxDestinationList faxDestinationList = new CDtFaxDestinationList();
                // Load failures reach the caller as CDtXmlLoadFailedException.
                return faxDestinationList.ReadFaxList().FaxDestinationLists;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 送信先リストををセットします。
        /// </summary>
        /// <param name="i_destinationList">送信先リスト</param>
        public static void SetDestination(IList<CDtFaxDestinationInfo> i_destinationList)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // A null or empty argument is logged and rejected, so the file is never rewritten
                // without new entries.
                if (i_destinationList == null || i_destinationList.Count == 0)
                {
                    s_logger.LogError("i_destinationList={0}", i_destinationList);
                    throw new ArgumentException("Argument nullORempty has specified. :i_destinationList");
                }

                CDtFaxDestinationList readFaxList = new CDtFaxDestinationList();
                // ReadFaxList returns the same instance, now filled from the file.
                readFaxList = readFaxList.ReadFaxList();

                // 送信リストに追加
                foreach (var entry in i_destinationList)
                {
                    // Entries are appended as given, so a destination sent again appears once more
                    // with its own SendTime.
                    readFaxList.Add(entry);
                }

                // 送信日時順で並び変え
                readFaxList.SortByDateTimeAscending();

                // 500件を超えていた場合削減
                if (readFaxList.FaxDestinationLists.Count > CDtFaxDestinationManager.MAX_FAX_SEND_LIST)
                {
                    // With 498 stored and 5 new entries the count is 503, so 3 are removed.
                    int removeCount = readFaxList.FaxDestinationLists.Count - CDtFaxDestinationManager.MAX_FAX_SEND_LIST;
                    for (int i = 0; i < removeCount; i++)
                    {
                        // After the newest-first sort the last element is the oldest, so trimming
                        // from the end keeps the 500 most recent.
                        readFaxList.Remove(readFaxList.FaxDestinationLists[readFaxList.FaxDestinationLists.Count - 1]);
                    }
                }
                readFaxList.SaveFaxLists();
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
 
        #endregion

    }
}
