/*
 * Classifies a page as the small or large member of a two-size mixed paper setting, and maps each
 * mixed paper ID to its component standard paper IDs, their sizes and a binding edge.
 * GetComponentMixedPaper validates the ID with IsMixedPaper and passes the page size to
 * judgeCategoryDesignatedPaper, which compares it with a threshold from a table filled on first
 * use. GetFixedPaperSize turns a mixed ID and a chosen component into a PaperKind value through
 * GetFixedPaperSizeID, then reads its size from a dictionary that createPaperSizeList builds on
 * the first call. TryParseMixedPaperID runs that mapping in reverse, and
 * GetMixedPaperBindingLocation combines GetBindLocationPattern with the page orientation. All
 * public methods except GetMixedPaperBindingLocation log entry and exit in finally blocks, and log
 * any exception before rethrowing it unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;

namespace Selnevel.elroVo.Binder.Common {
    public static class CDtMixedPaperInformation {
        private const string LOG_CLASS_NAME = "CDtMixedPaperInformation";

        /// <summary>A4+A3等の混載用紙のしきい値。この値以上の用紙は大分類の間紙、それ以下の用紙は小分類の間紙となる</summary>
        private static readonly Size s_paperThresholdValueB4 = new Size(47218688, 67096412);
        /// <summary>Letter+Legal混載用紙のしきい値。この値以上の用紙は大分類の間紙、それ以下の用紙は小分類の間紙となる</summary>
        private static readonly Size s_paperThresholdValueLegal = new Size(39583744, 65536000);

        /// <summary>
        /// A4 A3 Letter Legal B4 などの用紙の横、縦値をcreatePaperSizeListで作成し格納する
        /// </summary>
        private static Dictionary<PaperKind, Size> s_paperSizeList = new Dictionary<PaperKind, Size>();

        /// <summary> A4+A3など用紙のしきい値を取得するハッシュテーブル </summary>
        private static Hashtable s_mixedPaperThresholdValueTable = null;
        /// <summary> 排他制御用オブジェクト </summary>
        private static Object s_lockObject = new Object();

        /// <summary>
        /// Reports whether i_paperID is one of the declared mixed paper IDs; the other public
        /// methods here call it, directly or indirectly, to reject ordinary paper IDs.
        /// </summary>
        public static bool IsMixedPaper(int i_paperID) {
            bool isMixedPaper = false;

            try {
                CDtDefines.LOGGER.LogFunctionStart("CDtMixedPaperInformation.IsMixedPaper",
                    "Argument1 = {0}"
                    , i_paperID
                    );

                // Enum.GetValues lists every declared DtMixedPaper member, so the result is true
                // only for an int equal to one of them; a plain PaperKind ID such as 9 returns
                // false unless DtMixedPaper declares the same number.
                IEnumerator enumerator = Enum.GetValues(typeof(DtMixedPaper)).GetEnumerator();
                while (enumerator.MoveNext()) {
                    if (i_paperID == (int)enumerator.Current) {
                        isMixedPaper = true;
                        break;
                    }
                }
            }
            catch (Exception e) {
                CDtDefines.LOGGER.LogErrorException(e);
                // A bare throw keeps the original stack trace after the exception has been logged;
                // the same log-and-rethrow pattern is used by the other public methods of this
                // class.
                throw;
            }
            finally {
                CDtDefines.LOGGER.LogFunctionEnd("CDtMixedPaperInformation.IsMixedPaper"
                    , "Return = {0}"
                    , isMixedPaper
                    );
            }
            return isMixedPaper;
        }

        /// <summary>
        /// Decides whether a page of size i_originalSize counts as the small or the large member of
        /// the mixed paper i_paperID.
        /// </summary>
        public static DtComponentMixedPaper GetComponentMixedPaper(
            int i_paperID
            , Size i_originalSize
        ) {
            // SmallPaper is only what the finally block logs if validation throws; on success the
            // threshold judgement replaces it.
            DtComponentMixedPaper componentMixedPaper = DtComponentMixedPaper.SmallPaper;

            try {
                CDtDefines.LOGGER.LogFunctionStart("CDtMixedPaperInformation.GetComponentMixedPaper",
                    "Argument1 = {0} : Argument2 = {1}"
                    , i_paperID
                    , i_originalSize
                    );
                // Rejecting IDs outside DtMixedPaper here keeps judgeCategoryDesignatedPaper from
                // casting an arbitrary int and looking it up in the threshold table, where a
                // missing key yields null.
                if ( ! IsMixedPaper(i_paperID) ) {
                    throw new ArgumentException("引数不正", "i_paperID");
                }
                componentMixedPaper = judgeCategoryDesignatedPaper((DtMixedPaper)i_paperID, i_originalSize);

            }
            catch (Exception e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally {
                CDtDefines.LOGGER.LogFunctionEnd("CDtMixedPaperInformation.GetComponentMixedPaper"
                    , "Return = {0}"
                    , componentMixedPaper
                    );
            }

            return componentMixedPaper;
        }

        public static DtBindLocationPattern GetBindLocationPattern(int i_paperID) {
            DtBindLocationPattern metBindLocationPattern = DtBindLocationPattern.DifferentEdge;

            try {
                CDtDefines.LOGGER.LogFunctionStart("CDtMixedPaperInformation.GetBindLocationPattern",
                    "Argument1 = {0}"
                    , i_paperID
                    );

                // LTRLGL is the only mix whose two sizes bind on the same edge. Every other value,
                // including non-mixed IDs, throws instead of returning the DifferentEdge default.
                switch (i_paperID) {
                    case (int)DtMixedPaper.MixedPaperLTR1117:
                    case (int)DtMixedPaper.MixedPaperB5B4:
                    case (int)DtMixedPaper.MixedPaperA4A3:
                        metBindLocationPattern = DtBindLocationPattern.DifferentEdge;
                        break;
                    case (int)DtMixedPaper.MixedPaperLTRLGL:
                        metBindLocationPattern = DtBindLocationPattern.SameEdge;
                        break;
                    default:
                        throw new ArgumentException("引数不正", "i_paperID");
                }
            }
            catch (Exception e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally {
                CDtDefines.LOGGER.LogFunctionEnd("CDtMixedPaperInformation.GetBindLocationPattern"
                    , "Return = {0}"
                    , metBindLocationPattern
                    );
            }

            return metBindLocationPattern;
        }

        /// <summary>
        /// 混載用紙と構成する用紙から定型用紙サイズのIDを求める
        /// </summary>
        /// <param name="i_paperID">選んだ混載用紙サイズ</param>
        /// <param name="i_componentMixedPaper">構成する用紙</param>
        /// <returns>用紙サイズID</returns>
        public static int GetFixedPaperSizeID(int i_paperID, DtComponentMixedPaper i_componentMixedPaper) {
            // Paper IDs in this method are System.Drawing.Printing.PaperKind numbers, because
            // GetFixedPaperSize casts the result straight to PaperKind. The initial 9 survives
            // only when the component is neither SmallPaper nor LargePaper.
            int paperSize = 9/*A4*/;

            try {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}"
                    , i_paperID
                    , i_componentMixedPaper
                    );

                // Without this check None would fall through both branches of every case, so even
                // the B5B4 or Letter mixes would return the A4 default.
                if (i_componentMixedPaper == DtComponentMixedPaper.None) {
                    throw new ArgumentException("引数不正", "i_componentMixedPaper");
                }

                // Unlike GetFixedPaperSize, this overload does not call IsMixedPaper; the default
                // branch alone rejects unknown IDs. For example, MixedPaperB5B4 gives 12 (B4) with
                // LargePaper and 13 (B5) with SmallPaper.
                switch (i_paperID) {
                    case (int)DtMixedPaper.MixedPaperA4A3:
                        if (i_componentMixedPaper == DtComponentMixedPaper.SmallPaper) {
                            paperSize = 9/*A4*/;
                        }
                        else if (i_componentMixedPaper == DtComponentMixedPaper.LargePaper) {
                            paperSize = 8/*A3*/;
                        }
                        break;
                    case (int)DtMixedPaper.MixedPaperB5B4:
                        if (i_componentMixedPaper == DtComponentMixedPaper.SmallPaper) {
                            paperSize = 13/*B5*/;
                        }
                        else if (i_componentMixedPaper == DtComponentMixedPaper.LargePaper) {
                            paperSize = 12/*B4*/;
                        }
                        break;
                    // In this overload the large member of the 11x17 mix is always Ledger (4). The
                    // three-argument overload can return Tabloid or Standard11x17 instead,
                    // depending on the printer's paper list.
                    case (int)DtMixedPaper.MixedPaperLTR1117:
                        if (i_componentMixedPaper == DtComponentMixedPaper.SmallPaper) {
                            paperSize = 1/*Letter*/;
                        }
                        else if (i_componentMixedPaper == DtComponentMixedPaper.LargePaper) {
                            paperSize = 4/*Ledger*/;
                        }
                        break;
                    case (int)DtMixedPaper.MixedPaperLTRLGL:
                        if (i_componentMixedPaper == DtComponentMixedPaper.SmallPaper) {
                            paperSize = 1/*Letter*/;
                        }
                        else if (i_componentMixedPaper == DtComponentMixedPaper.LargePaper) {
                            paperSize = 5/*Legal*/;
                        }
                        break;

                    default:
                        throw new ArgumentException("引数不正", "i_paperID");
                }

            }
            catch (Exception e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                     "Return = {0}"
                     , paperSize
                     );
            }

            return paperSize;
        }

        /// <summary>
        /// Returns the size of the standard paper that the given component of a mixed paper stands
        /// for, in the units stored by createPaperSizeList.
        /// </summary>
        public static Size GetFixedPaperSize(int i_paperID, DtComponentMixedPaper i_componentMixedPaper) {
            Size size = new Size();

            try {
                CDtDefines.LOGGER.LogFunctionStart("CDtMixedPaperInformation.GetFixedPaperSize",
                    "Argument1 = {0} : Argument2 = {1}"
                    , i_paperID
                    , i_componentMixedPaper
                    );

                bool isMixedPaper = IsMixedPaper(i_paperID);
                if (!isMixedPaper) {
                    throw new ArgumentException("引数不正", "i_paperID");
                }
                if (i_componentMixedPaper == DtComponentMixedPaper.None) {
                    throw new ArgumentException("引数不正", "i_componentMixedPaper");
                }

                // Every ID this overload can return (1, 4, 5, 8, 9, 12 and 13) has an entry in
                // createPaperSizeList, so the dictionary lookup below finds a key for any pair
                // that passed validation.
                int fixedPaperSize = GetFixedPaperSizeID(i_paperID, i_componentMixedPaper);

                // An empty dictionary marks the cache as not yet built; the first call replaces it
                // with the full list from createPaperSizeList.
                lock (s_paperSizeList) {
                    if (s_paperSizeList.Count == 0) {
                        s_paperSizeList = createPaperSizeList();
                    }
                    // The ID is a PaperKind number, so the cast selects the matching key. For
                    // example, MixedPaperA4A3 with LargePaper gives 8, which is PaperKind.A3, and
                    // the method returns 55155510 x 78042539.
                    PaperKind kind = (PaperKind)fixedPaperSize;
                    size = s_paperSizeList[kind];
                }
            }
            catch (Exception e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally {
                CDtDefines.LOGGER.LogFunctionEnd("CDtMixedPaperInformation.GetFixedPaperSize",
                     "Return = {0}"
                     , size
                     );
            }

            return size;
        }

        /// <summary>
        /// 混載用紙と構成する用紙から定型用紙サイズのIDを求める
        /// </summary>
        /// <param name="i_paperID">選んだ混載用紙サイズ</param>
        /// <param name="i_componentMixedPaper">構成する用紙</param>
        /// <param name="i_outputPaperSizeIdList">出力プリンタの用紙一覧</param>
        /// <returns>用紙サイズID</returns>
        public static int GetFixedPaperSizeID(int i_paperID, DtComponentMixedPaper i_componentMixedPaper, System.Collections.ObjectModel.ReadOnlyCollection<DT_PAPERSIZE> i_outputPaperSizeIdList) {
            int paperSize = 9/*A4*/;

            try {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}"
                    , i_paperID
                    , i_componentMixedPaper
                    , i_outputPaperSizeIdList
                    );

                if (i_componentMixedPaper == DtComponentMixedPaper.None) {
                    throw new ArgumentException("引数不正", "i_componentMixedPaper");
                }

                // For LTRLGL, B5B4 and A4A3 the printer list is ignored, and the result equals
                // that of the two-argument overload.
                switch (i_paperID) {
                    case (int)DtMixedPaper.MixedPaperLTRLGL:
                    case (int)DtMixedPaper.MixedPaperB5B4:
                    case (int)DtMixedPaper.MixedPaperA4A3:
                        paperSize = GetFixedPaperSizeID(i_paperID, i_componentMixedPaper);
                        break;
                    case (int)DtMixedPaper.MixedPaperLTR1117:
                        if (i_componentMixedPaper == DtComponentMixedPaper.SmallPaper) {
                            paperSize = 1/*Letter*/;
                        }
                        else if (i_componentMixedPaper == DtComponentMixedPaper.LargePaper) {
                            // The printer's list is scanned in its own order and the first entry
                            // with ID 3, 4 or 17 wins, so a printer that lists Tabloid before
                            // Ledger gets Tabloid. createPaperSizeList gives all three IDs the
                            // same size.
                            bool findFlag = false;
                            if (i_outputPaperSizeIdList != null) {
                                foreach (DT_PAPERSIZE papersize in i_outputPaperSizeIdList) {
                                    switch (papersize.PaperSizeID) {
                                        case 3/*Tabloid*/:
                                            paperSize = 3/*Tabloid*/;
                                            findFlag = true;
                                            break;
                                        case 4/*Ledger*/:
                                            paperSize = 4/*Ledger*/;
                                            findFlag = true;
                                            break;
                                        case 17/*Standard11x17*/:
                                            paperSize = 17/*Standard11x17*/;
                                            findFlag = true;
                                            break;
                                    }

                                    if (findFlag) {
                                        break;
                                    }
                                }
                            }
                            // A null list, or a list that contains none of those three IDs, ends
                            // in ArgumentException instead of the Ledger mapping used by the
                            // two-argument overload.
                            if (!findFlag) {
                                throw new ArgumentException("構成する用紙が存在しない混載用紙が指定されました。", "i_paperID");
                            }
                        }
                        break;
                    default:
                        throw new ArgumentException("引数不正", "i_paperID");
                }
            }
            catch (Exception e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                     "Return = {0}"
                     , paperSize
                     );
            }

            return paperSize;
        }

        /// <summary>
        /// Finds a mixed paper that has i_paperSizeId as its small or large member, and returns it
        /// through o_mixedPaperId.
        /// </summary>
        public static bool TryParseMixedPaperID(int i_paperSizeId, out int o_mixedPaperId) {
            // int.MinValue is what the out value holds when the method returns false.
            o_mixedPaperId = int.MinValue;

            bool result = false;

            try {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_paperSizeId );

                // Enum.GetValues returns the DtPaperSize members sorted by value, and the loop
                // walks them from the end. When a fixed ID belongs to several mixes, the
                // highest-valued mix wins; Letter (1), for example, is the small member of both
                // MixedPaperLTR1117 and MixedPaperLTRLGL.
                Array papersizeEnums = Enum.GetValues(typeof(DtPaperSize));
                for (int index = papersizeEnums.Length - 1; 0 <= index; index--) {
                    int papersizeEnum = (int)papersizeEnums.GetValue(index);

                    // Non-mixed members are skipped before GetFixedPaperSizeID is called, because
                    // that method throws for any ID outside its switch.
                    if (!CDtMixedPaperInformation.IsMixedPaper(papersizeEnum)) continue;

                    //構成される定型サイズを取得
                    int small = CDtMixedPaperInformation.GetFixedPaperSizeID(papersizeEnum, DtComponentMixedPaper.SmallPaper);
                    int large = CDtMixedPaperInformation.GetFixedPaperSizeID(papersizeEnum, DtComponentMixedPaper.LargePaper);

                    //構成される定型サイズと同じかチェック
                    if (i_paperSizeId == small || i_paperSizeId == large) {
                        // Matching either member maps the fixed ID back to this mix; for the A4A3
                        // mix, an input of 8 or 9 matches.
                        o_mixedPaperId = papersizeEnum;
                        result = true;
                        break;
                    }
                }
            }
            catch (Exception e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Return = {0} : Result1 = {1}", result, o_mixedPaperId);
            }

            return result;
        }

        /// <summary>
        /// Reports whether both members of a mix are laid out in the same orientation.
        /// </summary>
        public static bool IsSamePaperOrient(int i_mixedPaperID) {
            bool result = false;
            try {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                            "Argument1 = {0}", i_mixedPaperID);

                // A non-mixed ID raises ArgumentOutOfRangeException carrying the rejected value,
                // unlike the ArgumentException used elsewhere in this class.
                if (!CDtMixedPaperInformation.IsMixedPaper(i_mixedPaperID)) {
                    throw new ArgumentOutOfRangeException("i_mixedPaperID", i_mixedPaperID, "混載IDを指定してください。");
                }

                // Only MixedPaperLTRLGL returns true, which is the same mix that
                // GetBindLocationPattern maps to SameEdge; every other mixed ID keeps false.
                switch ((DtPaperSize)i_mixedPaperID) {
                    case DtPaperSize.MixedPaperLTRLGL:
                        result = true;
                        break;
                }
            }
            catch (Exception e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                            "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// This method neither logs nor catches, so the ArgumentException that
        /// GetBindLocationPattern throws for a non-mixed ID reaches the caller directly.
        /// </summary>
        public static DtBindingLocation GetMixedPaperBindingLocation(int i_paperSizeId, DtPaperOrient i_paperOrient) {
            DtBindingLocation result = DtBindingLocation.Left;
            try {
                DtBindLocationPattern pattern = CDtMixedPaperInformation.GetBindLocationPattern(i_paperSizeId);

                // Same-edge mixes bind at the top in portrait and at the left in landscape;
                // different-edge mixes do the opposite. Any other orientation value keeps the Left
                // default.
                if (pattern == DtBindLocationPattern.SameEdge) {
                    if (i_paperOrient == DtPaperOrient.Portrait) {
                        result = DtBindingLocation.Up;
                    }
                    else if (i_paperOrient == DtPaperOrient.Landscape) {
                        result = DtBindingLocation.Left;
                    }
                }
                else {
                    if (i_paperOrient == DtPaperOrient.Portrait) {
                        result = DtBindingLocation.Left;
                    }
                    else if (i_paperOrient == DtPaperOrient.Landscape) {
                        result = DtBindingLocation.Up;
                    }
                }
            }
            finally {}

            return result;
        }

        /// <summary>
        /// 判定に必要な用紙サイズの一覧を作成する
        /// </summary>
        private static Dictionary<PaperKind, Size> createPaperSizeList() {

            var paperSizeList = new Dictionary<PaperKind, Size>();

            try {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtMixedPaperInformation.createPaperSizeList");

                // 混載用紙を構成する定型用紙のサイズを格納する
                paperSizeList.Add(PaperKind.Letter, new System.Drawing.Size(40108032, 51904512));
                paperSizeList.Add(PaperKind.Legal, new System.Drawing.Size(40108032, 66060288));
                paperSizeList.Add(PaperKind.A3, new System.Drawing.Size(55155510, 78042539));
                paperSizeList.Add(PaperKind.A4, new System.Drawing.Size(39030558, 55155510));
                paperSizeList.Add(PaperKind.B4, new System.Drawing.Size(47743234, 67620767));
                paperSizeList.Add(PaperKind.B5, new System.Drawing.Size(33828960, 47743234));
                // Ledger, Tabloid and Standard11x17 share one size, so whichever of them the
                // three-argument GetFixedPaperSizeID picks, the dimensions are the same.
                paperSizeList.Add(PaperKind.Ledger, new System.Drawing.Size(51904512, 80216064));
                paperSizeList.Add(PaperKind.Tabloid, new System.Drawing.Size(51904512, 80216064));
                paperSizeList.Add(PaperKind.Standard11x17, new System.Drawing.Size(51904512, 80216064));
            }
            finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtMixedPaperInformation.createPaperSizeList"
                    , "Return = {0}"
                    , paperSizeList
                    );
            }
            // GetFixedPaperSize stores the returned dictionary in s_paperSizeList, and nothing in
            // this class modifies it afterwards.
            return paperSizeList;
        }

        /// <summary>
        /// Normalises the page so that its shorter side is the width. It returns LargePaper only
        /// when both sides reach the mix's threshold, and SmallPaper otherwise; None is returned
        /// only if an exception escapes.
        /// </summary>
        private static DtComponentMixedPaper judgeCategoryDesignatedPaper(DtMixedPaper i_mixedPaperID, Size i_originalSize) {
            DtComponentMixedPaper mixedPaper = DtComponentMixedPaper.None;

            try {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtMixedPaperInformation.judgeCategoryDesignatedPaper",
                    "Argument1 = {0} : Argument2 = {1}"
                    , i_mixedPaperID
                    , i_originalSize
                    );

                // The threshold table is created and filled on the first call. The Count == 0 test
                // prevents a second fill, which Hashtable.Add would reject as a duplicate key.
                lock (s_lockObject) {

                    if (s_mixedPaperThresholdValueTable == null) {
                        s_mixedPaperThresholdValueTable = new Hashtable();
                    }
                    if (s_mixedPaperThresholdValueTable.Count == 0) {
                        // A4A3, B5B4 and LTR1117 share the B4 threshold; only LTRLGL uses the
                        // Legal threshold.
                        s_mixedPaperThresholdValueTable.Add(DtMixedPaper.MixedPaperA4A3, s_paperThresholdValueB4);
                        s_mixedPaperThresholdValueTable.Add(DtMixedPaper.MixedPaperB5B4, s_paperThresholdValueB4);
                        s_mixedPaperThresholdValueTable.Add(DtMixedPaper.MixedPaperLTR1117, s_paperThresholdValueB4);
                        s_mixedPaperThresholdValueTable.Add(DtMixedPaper.MixedPaperLTRLGL, s_paperThresholdValueLegal);
                    }
                }

                int width = 0;
                int height = 0;
                // Swapping makes portrait and landscape pages of the same paper compare alike. For
                // example, 78042539 x 55155510 becomes width 55155510 and height 78042539.
                if (i_originalSize.Width > i_originalSize.Height) {
                    width = i_originalSize.Height;
                    height = i_originalSize.Width;
                }
                else {
                    width = i_originalSize.Width;
                    height = i_originalSize.Height;
                }

                Size targetSizeThresholdValue = (Size)s_mixedPaperThresholdValueTable[i_mixedPaperID];
                // A3 (55155510 x 78042539) clears both B4 threshold values (47218688, 67096412),
                // giving LargePaper, while A4 (39030558 x 55155510) falls below both, giving
                // SmallPaper. For LTRLGL, Legal (40108032 x 66060288) clears (39583744, 65536000),
                // but Letter's height 51904512 does not.
                if (height >= targetSizeThresholdValue.Height && width >= targetSizeThresholdValue.Width) {
                    mixedPaper = DtComponentMixedPaper.LargePaper;
                }
                else {
                    mixedPaper = DtComponentMixedPaper.SmallPaper;
                }
            }
            finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtMixedPaperInformation.judgeCategoryDesignatedPaper"
                    , "Return = {0}"
                    , mixedPaper
                    );
            }
            return mixedPaper;
        }
    }
}
