/*
 * Orders crawl-exclude folder rows for the crawl-scope dialog list: first by display path, then by
 * display name, both case-insensitive in the current culture. Objects that are not
 * CDtCrawlExcludeFolderData sort before real entries.
 */
using System;
using System.Collections;
using Selnevel.elroVo.Browser.Common;

using Selnevel.elroVo.Browser.ViewModel.Logic;


namespace Selnevel.elroVo.Browser.Command.Cabinet {
    // ------------------------------------------------------------
    // DB Managerクロールスコープ設定ダイアログ一覧表示用コンパレータ
    // ------------------------------------------------------------
    public class CDtCrawlExcludeFolderListViewComparer : IComparer {
        // --------------------------------------------------------
        // コンストラクタ
        // --------------------------------------------------------
        public CDtCrawlExcludeFolderListViewComparer() {
        }
        // --------------------------------------------------------
        // 比較メソッド
        // --------------------------------------------------------
        public int Compare(object x, object y) {
            int result = 0;
            CDtCrawlExcludeFolderData crawlExcludeFolder1 = x as CDtCrawlExcludeFolderData;
            CDtCrawlExcludeFolderData crawlExcludeFolder2 = y as CDtCrawlExcludeFolderData;

            // For example, paths "Docs" and "docs" compare equal, so the names "a.txt" and "B.txt"
            // decide and the first sorts earlier.
            if (crawlExcludeFolder1 != null && crawlExcludeFolder2 != null) {
                result = String.Compare(crawlExcludeFolder1.DisplayCrawlExcludeFolderPath, crawlExcludeFolder2.DisplayCrawlExcludeFolderPath, StringComparison.CurrentCultureIgnoreCase);
                if (result == 0) {
                    result = String.Compare(crawlExcludeFolder1.DisplayCrawlExcludeFolderName, crawlExcludeFolder2.DisplayCrawlExcludeFolderName, StringComparison.CurrentCultureIgnoreCase);
                }
            }
            else if (crawlExcludeFolder1 == null) {
                // Reached whenever x is not a folder entry, whatever y is.
                result = -1;
            }
            else if (crawlExcludeFolder2 == null) {
                // Here only y is not a folder entry, so the entry x sorts after it.
                result = 1;
            }

            return result;
        }
    }
}
