/*
 * Caches each installed printer's driver paper sizes, together with a list of custom-sized papers
 * gathered from all printers without name-and-size duplicates, and matches a paper name plus point
 * dimensions against them within a tolerance. Both caches are filled together by
 * cachePaperSizeList whenever the per-printer dictionary is empty, and every read, rebuild and
 * clear happens under s_lockObject. ClearPaperSizeInformation empties both, so the next lookup
 * enumerates the printers again. GetBinderPaperSize and IsExistCustomPaper convert the incoming
 * points and the tolerance limits to hundredths of an inch, the unit of PaperSize.Width and
 * Height, before comparing. IsUserPaperSize classifies an ID from enum definitions alone, without
 * touching the caches.
 */
using System;
using System.Collections.Generic;

using System.Drawing.Printing;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Common.PaperUtility;
using System.Linq;
using System.Reflection;

namespace Selnevel.elroVo.Binder.Common {
    using Convert = System.Convert;
    /// <summary>
    /// プリンタドライバの用紙サイズに関するユーティリティクラスです
    /// </summary>
    public static class CDtPaperUtility {

        #region 静的変数
        /// <summary>ドライバのユーザー紙候補一覧</summary>
        private static List<PaperSize> s_usableCustomPaperList = new List<PaperSize>();
        /// <summary>インストール済みプリンタの用紙サイズ一覧  </summary>
        private static Dictionary<String, PrinterSettings.PaperSizeCollection> s_paperSizeList = new Dictionary<String, PrinterSettings.PaperSizeCollection>();

        /// <summary>
        /// This one lock guards both caches; cachePaperSizeList takes no lock itself, and both of
        /// its callers hold this one.
        /// </summary>
        private static object s_lockObject = new object();
        #endregion

        /// <summary>用紙のキャッシュをクリアします</summary>
        public static void ClearPaperSizeInformation() {
            try {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // Emptying s_paperSizeList is what triggers the rebuild, because callers test its
                // Count rather than that of the custom list.
                lock (s_lockObject) {
                    s_usableCustomPaperList.Clear();
                    s_paperSizeList.Clear();
                }
            }
            finally {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// プリンター名とユーザ紙名から、バインダー出力用のPaperSizeを取得します。
        /// プリンターの紙名から取得できない場合はnullを返却します。
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        /// <param name="i_paperName">プリンターで指定した用紙名</param>
        /// <param name="i_ptPaperWidth">プリンターで指定したPS用紙サイズの幅</param>
        /// <param name="i_ptPaperHeight">プリンターで指定したPS用紙サイズの高さ</param>
        /// <returns>バインダー用紙サイズ検索結果</returns>
        public static DT_PAPERSIZE? GetBinderPaperSize(string i_printerName, string i_paperName, int i_ptPaperWidth, int i_ptPaperHeight) {
            DT_PAPERSIZE? paperSize = null;

            try {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_printerName,
                    i_paperName,
                    i_ptPaperWidth,
                    i_ptPaperHeight);

                // The optional rebuild and the whole search stay inside the lock, so
                // ClearPaperSizeInformation cannot empty the caches partway through a lookup.
                lock (s_lockObject) {
                    if (s_paperSizeList.Count == 0) {
                        cachePaperSizeList();
                    }

                    //プリンタ名一致チェック
                    bool isFinePrinterName = s_paperSizeList.ContainsKey(i_printerName);
                    // Printer names are looked up as dictionary keys with the default
                    // case-sensitive comparison; an unknown name leaves the result null.
                    if (isFinePrinterName == true) {
                        PrinterSettings.PaperSizeCollection paperSizeCollect = s_paperSizeList[i_printerName];

                        // Pt -> Inch 変換後少し余白を広めにしてチェックするようにする
                        double paperWidthBelow = CIwUnitConverter.PtToInch(CDtOutputPaperMatchingManager.PaperSizeBelowValue1st);
                        double paperWidthAbove = CIwUnitConverter.PtToInch(CDtOutputPaperMatchingManager.PaperSizeAboveValue1st);

                        // Multiplying by 100 and rounding with Convert.ToInt32 expresses the
                        // tolerances in hundredths of an inch. For example, if both limits come
                        // out as 5 and the driver paper is 850 wide, widths from 845 to 855 match.
                        int limitBelow = Convert.ToInt32(paperWidthBelow * 100);
                        int limitAbove = Convert.ToInt32(paperWidthAbove * 100);

                        //ユーザ紙 => Inch(x.xx) | 小数点第二位まで
                        int paperWid = Convert.ToInt32(CIwUnitConverter.PtToInch(i_ptPaperWidth) * 100);
                        int paperHei = Convert.ToInt32(CIwUnitConverter.PtToInch(i_ptPaperHeight) * 100);

                        foreach (PaperSize paper in paperSizeCollect) {

                            // Names must match exactly, case included, before sizes are compared;
                            // the first paper that matches by name and size ends the search.
                            if (!paper.PaperName.Equals(i_paperName)) {
                                continue;
                            }

                            //ユーザ紙名 まで一致

                            //--> Width
                            if ((paper.Width - limitBelow <= paperWid) && (paperWid <= paper.Width + limitAbove)) {
                                //--> Height
                                if ((paper.Height - limitBelow <= paperHei) && (paperHei <= paper.Height + limitAbove)) {
                                    //ユーザ紙名＋Width＋Heightの一致

                                    //Inch → Ptに変換
                                    int paperWidthPt = convertInchToFixedPt(paper.Width);
                                    int paperHeightPt = convertInchToFixedPt(paper.Height);

                                    // The result carries the driver's RawKind and the driver's own
                                    // dimensions snapped by convertInchToFixedPt, not the point
                                    // values the caller passed in.
                                    paperSize = new DT_PAPERSIZE(paper.RawKind, paperWidthPt, paperHeightPt, paper.PaperName);

                                    break;
                                }
                            }
                        }
                    }
                }
            }
            finally {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", paperSize);
            }

            return paperSize;
        }

        /// <summary>
        /// ユーザ定義紙かどうかを判定します。
        /// </summary>
        /// <param name="i_paperSizeId">用紙サイズ</param>
        /// <returns>true:ユーザ紙 false:標準定型紙</returns>
        public static bool IsUserPaperSize(int i_paperSizeId) {
            // Starts as true, and any of the three checks below turns it false, so only IDs
            // unknown to all three enums count as user paper.
            bool isUserPaper = true;

            try {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_paperSizeId);

                if (CDtMixedPaperInformation.IsMixedPaper(i_paperSizeId)) {
                    isUserPaper = false;
                }
                else if (Enum.IsDefined(typeof(PaperKind), i_paperSizeId)) {
                    isUserPaper = false;
                }
                else if (Enum.IsDefined(typeof(DtExtendedPaper), i_paperSizeId)) {
                    isUserPaper = false;
                }
            }
            finally {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", isUserPaper);
            }

            return isUserPaper;
        }
        /// <summary>
        /// ユーザー定義用紙名、用紙サイズが一致するユーザー紙候補があるか判定する
        /// </summary>
        /// <param name="i_customPagerName">ユーザー定義用紙名</param>
        /// <param name="i_ptPaperWidth">用紙サイズ幅</param>
        /// <param name="i_ptPaperHeight">用紙サイズ高さ</param>
        /// <returns>判定結果</returns>
        public static bool IsExistCustomPaper(string i_customPagerName, int i_ptPaperWidth, int i_ptPaperHeight) {
            bool result = false;
            try {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_customPagerName, i_ptPaperWidth, i_ptPaperHeight);

                lock (s_lockObject) {
                    if (s_paperSizeList.Count == 0) {
                        cachePaperSizeList();
                    }

                    // Pt -> Inch 変換後少し余白を広めにしてチェックするようにする
                    double paperWidthBelow = CIwUnitConverter.PtToInch(CDtOutputPaperMatchingManager.PaperSizeBelowValue1st);
                    double paperWidthAbove = CIwUnitConverter.PtToInch(CDtOutputPaperMatchingManager.PaperSizeAboveValue1st);

                    int limitBelow = Convert.ToInt32(paperWidthBelow * 100);
                    int limitAbove = Convert.ToInt32(paperWidthAbove * 100);

                    //ユーザ紙 => Inch(x.xx) | 小数点第二位まで
                    int paperWid = Convert.ToInt32(CIwUnitConverter.PtToInch(i_ptPaperWidth) * 100);
                    int paperHei = Convert.ToInt32(CIwUnitConverter.PtToInch(i_ptPaperHeight) * 100);

                    // The search runs over custom papers gathered from every printer, with no
                    // printer name, so a match offered by any installed printer returns true.
                    foreach (PaperSize paper in s_usableCustomPaperList) {

                        if (!paper.PaperName.Equals(i_customPagerName)) {
                            continue;
                        }

                        //ユーザ紙名 まで一致

                        //--> Width
                        if ((paper.Width - limitBelow <= paperWid) && (paperWid <= paper.Width + limitAbove)) {
                            //--> Height
                            if ((paper.Height - limitBelow <= paperHei) && (paperHei <= paper.Height + limitAbove)) {
                                //ユーザ紙名＋Width＋Heightの一致
                                result = true;
                                break;
                            }
                        }
                    }
                }
            }
            finally {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Return = {0}", result);
            }

            return result;
        }

        #region 内部処理
        /// <summary>
        /// Inchからint値に変換します
        /// int値を再変換しても元のInch値には戻らないことに注意が必要です
        /// </summary>
        /// <param name="i_inchSize"></param>
        /// <returns></returns>
        private static int convertInchToFixedPt(double i_inchSize) {
            // i_inchSize is in hundredths of an inch as stored in PaperSize; it is divided by 100
            // before the conversion to points.
            int result = 0;

            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                    i_inchSize);

                //--- Inch -> Pt 変換
                int ptW = CIwUnitConverter.InchToPt(Convert.ToDouble(i_inchSize) / 100);

                //--- Pt -> Mm 変換( mm -> 小数点第一位までにする ->ptに変換 )
                double mmW = CIwUnitConverter.PtToMm(ptW);
                // Scaling by 10 and rounding to Int16 keeps one decimal place of millimetres
                // before MmToPt converts back to points, so every driver size lands on a 0.1 mm
                // grid and always yields the same point value.
                Int16 mmShortW = Convert.ToInt16(mmW * 10);
                result = CIwUnitConverter.MmToPt(Convert.ToDouble(mmShortW) / 10);
            }
            finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Return = {0}",
                    result);
            }

            return result;
        }

        /// <summary>用紙のキャッシュを作成します</summary>
        private static void cachePaperSizeList() {
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // Clearing both caches first means a rebuild never mixes entries from an earlier
                // enumeration with new ones.
                s_usableCustomPaperList.Clear();
                s_paperSizeList.Clear();

                //バインダーで用紙を判定する方法が用紙サイズしかないので定型紙判定に必要な
                //ドライバ定型紙のサイズをキャッシュしておく
                using (PrintDocument doc = new PrintDocument()) {
                    // A single PrintDocument is reused; assigning PrinterName switches its
                    // PrinterSettings to each printer before PaperSizes is read.
                    PrinterSettings.StringCollection printers = PrinterSettings.InstalledPrinters;

                    foreach (String printerName in printers) {
                        doc.PrinterSettings.PrinterName = printerName;
                        PrinterSettings.PaperSizeCollection paperSizes = doc.PrinterSettings.PaperSizes;

                        // The whole collection is stored under the printer's name, and
                        // GetBinderPaperSize later searches it by paper name.
                        s_paperSizeList.Add(printerName, paperSizes);

                        foreach (PaperSize paperSize in paperSizes) {
                            //カスタムサイズのみをユーザー紙候補とする
                            if (PaperKind.Custom.Equals(paperSize.Kind)) {
                                //拡張定型紙は除外する
                                bool isExtendedPaper = Enum.IsDefined(typeof(DtExtendedPaper), paperSize.RawKind);
                                // Papers reported with Kind Custom are dropped here when their
                                // RawKind is declared in DtExtendedPaper, so extended standard
                                // papers never become custom candidates.
                                if (!isExtendedPaper) {
                                    // The duplicate test compares name, width and height, so one
                                    // custom paper offered by several printers is stored once,
                                    // while one name with different sizes is kept once per size.
                                    var paper = s_usableCustomPaperList.Where(p => p.PaperName.Equals(paperSize.PaperName) && p.Width == paperSize.Width && p.Height == paperSize.Height);

                                    // The stored entries are new PaperSize objects whose RawKind
                                    // is set to int.MinValue, so they carry no driver-specific ID.
                                    if (paper.Count() == 0) {
                                        //名前とサイズが重複しないものだけ追加する
                                        s_usableCustomPaperList.Add(new PaperSize(paperSize.PaperName, paperSize.Width, paperSize.Height) { RawKind = int.MinValue });
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
