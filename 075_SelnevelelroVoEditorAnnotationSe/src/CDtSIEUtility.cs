/*
 * Decides whether an imported stamp or electronic seal is already present in a target list. Image
 * entries match on their ID alone, while text entries must first match field by field and are then
 * checked by name. When a text entry matches an item's content but its name is already taken in
 * the list, the code builds suffixed names one at a time. For each one it checks, through a
 * recursive call whose flag forbids further renaming, whether an item with identical content
 * already carries that name. The stamp and seal paths mirror each other, and no method keeps any
 * state.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.Common;

namespace Selnevel.elroVo.Editor.Annotation.SettingsImportExport
{
    /// <summary>
    /// 設定項目インポートユーティリティ
    /// </summary>
    /// <remarks>QA-67616 ユーティリティクラスの導入</remarks>
    internal static class CDtSIEUtility
    {
        #region Static Method

        #region Method QA-67624

        /// <summary>
        /// スタンプの名称を変更する必要があるかチェックする
        /// </summary>
        public static bool ContainsSameStamp(CDtStampData i_stampData, IList<CDtStampData> i_targetList)
        {
            var ret = false;
            // Image stamps use a plain linear search on StampID; names play no part and no renamed
            // candidates are tried.
            if (i_stampData.StampType == StampTypes.ImageStamp) //イメージ？
            {
                foreach (var item in i_targetList)
                {
                    if (compareImageStamp(i_stampData, item))
                    {
                        ret = true;
                        break;
                    }
                }
            }
            else
            {
                // Text stamps go through the name-aware search, and false marks this as the
                // top-level call so renamed candidates may be tried.
                ret = containsSameTextStamp(i_stampData, i_targetList, false);
            }

            // An empty target list yields false on either branch.
            return ret;
        }

        /// <summary>
        /// 電子印鑑の名称を変更する必要があるかチェックする
        /// </summary>
        public static bool ContainsSameESeal(CDtESealData i_esealData, IList<CDtESealData> i_targetList)
        {
            bool ret = false;
            // Same split as for stamps: image seals match on ESealID alone, while text seals take
            // the name-aware search.
            if (i_esealData.ESealType == ESealTypes.ImageESeal) //イメージ？
            {
                foreach (var item in i_targetList)
                {
                    if (compareImageESeal(i_esealData, item))
                    {
                        ret = true;
                        break;
                    }
                }
            }
            else
            {
                // false marks the top-level call, which allows the suffixed-name search.
                ret = containsSameTextESeal(i_esealData, i_targetList, false);
            }

            return ret;
        }

        /// <summary>
        /// テキストスタンプ名称変更チェック（再帰処理）
        /// </summary>
        /// <returns>true：すでに同一データが存在する</returns>
        private static bool containsSameTextStamp(CDtStampData i_stampData, IList<CDtStampData> i_targetList, bool i_recurrence)
        {
            bool ret = false;

            // Every item is visited, but only items whose content equals the incoming stamp can
            // make the result true.
            foreach (var item in i_targetList)
            {
                //比較用スタンプデータとの比較
                if (compareTextStampData(i_stampData, item))
                {

                    // Same content and same name means the stamp is already present exactly as it
                    // is.
                    if (string.Equals(i_stampData.Name, item.Name))
                    {
                        //同一名称データの場合
                        ret = true;
                    }
                    else if (i_recurrence == false && isUniqueStampName(i_stampData.Name, i_targetList) == false)
                    {
                        //比較データも含めて固有の名称に存在しない場合
                        int addNumber = 1;
                        // Reached only at the top level and only when some item in the list
                        // already uses the incoming name. A clone is renamed so the caller's
                        // object keeps its own name.
                        CDtStampData renameData = i_stampData.Clone() as CDtStampData;
                        // The first candidate carries suffix number 1; the suffix format and the
                        // meaning of the remaining arguments belong to AppendSuffixNumberToName.
                        renameData.Name = CDtFileControlCommon.AppendSuffixNumberToName(renameData.Name, addNumber,
                            31, DtAppendSuffixType.None);
                        //一見重複しない名称になるまで探索をする
                        while (isUniqueStampName(renameData.Name, i_targetList) == false)
                        {
                            //付与する名称が入れ替わるため、再帰呼び出しをおこなう
                            ret = containsSameTextStamp(renameData, i_targetList, true);
                            // With i_recurrence true, the call only looks for an item whose
                            // content and name both equal the candidate and never renames again,
                            // so recursion goes one level deep. Example: importing text stamp Red
                            // with content C into a list holding Red with content D and the
                            // suffix-1 name of Red with content C. The second item matches on
                            // content, Red is taken, the suffix-1 candidate is also taken, and the
                            // recursive call finds content C under that name, so the result is
                            // true.
                            if (ret)　//同じスタンプ名称を見つけた場合
                            {
                                break; //loopを抜け禁なさい
                            }
                            else
                            {
                                // No identical item holds this candidate, so the next number is
                                // tried. The loop ends when a candidate name is free, leaving ret
                                // false, or when an identical item holds it, making ret true.
                                addNumber += 1;
                                renameData.Name = CDtFileControlCommon.AppendSuffixNumberToName(renameData.Name, addNumber,
                            31, DtAppendSuffixType.None);
                            }
                        }

                    }
                    // Stops at the first confirmed duplicate. When the rename search ends on a
                    // free name, ret is false and the scan moves on to later items.
                    if (ret)
                    {
                        //同一名称を見つけた場合loopから抜ける
                        break;
                    }

                }
            }

            return ret;
        }

        /// <summary>
        /// スタンプ名称チェック（一意なスタンプか）
        /// </summary>
        /// <returns>true:一意なスタンプ</returns>
        private static bool isUniqueStampName(string i_stampName, IList<CDtStampData> i_targetList)
        {
            // An empty list counts as unique; the comparison is exact and case-sensitive.
            bool ret = true;

            foreach (var item in i_targetList)
            {
                //同じ名称が見つかったら一意性なし
                if (string.Equals(i_stampName, item.Name))
                {
                    ret = false;
                    break;
                }
            }


            return ret;
        }

        /// <summary>
        /// テキストスタンプのデータ比較処理
        /// </summary>
        /// <returns>true:同一データ</returns>
        private static bool compareTextStampData(CDtStampData i_stampLeft, CDtStampData i_stampRight)
        {
            const bool RET_DEFAULT = true;

            bool ret = RET_DEFAULT;

            //スタンプ比較
            if (ret && i_stampLeft.StampBlockData.Count.Equals(i_stampRight.StampBlockData.Count) == false)
            {
                ////スタンプの数が異なる
                ret = false;
            }

            // Block counts were already compared, so the index below is valid for both lists.
            if (ret)
            {
                // Each block is compared on its details and then on its font; the first difference
                // ends the comparison.
                for (int index = 0; index < i_stampLeft.StampBlockData.Count; index++)
                {
                    //スタンプ内容比較
                    if (i_stampLeft.StampBlockData[index].CheckDetailEquality(i_stampRight.StampBlockData[index]) == false)
                    {
                        ret = false;
                        break;
                    }

                    //スタンプフォント比較
                    if (i_stampLeft.StampBlockData[index].FontData.CheckDetailEquality(i_stampRight.StampBlockData[index].FontData) == false)
                    {
                        ret = false;
                        break;
                    }
                }
            }

            //図形スタンプ比較
            if (ret && i_stampLeft.StampShapeData.CheckDetailEquality(i_stampRight.StampShapeData) == false)
            {
                ret = false;
            }

            //不透明度比較
            if (ret && string.Equals(i_stampLeft.OpacityString, i_stampRight.OpacityString) == false)
            {
                ret = false;
            }

            //日付スタンプ比較
            if (ret && i_stampLeft.DateData.IsComparable(i_stampRight.DateData) == false)
            {
                // Date settings are checked with IsComparable instead of plain equality; what
                // counts as comparable is decided by the date data type.
                ret = false;
            }

            // Every check is skipped once ret turns false, so the first mismatch decides. Names
            // are not compared here, which leaves the name question to the caller.
            return ret;
        }

        /// <summary>
        /// イメージスタンプ比較（イメージスタンプは名称が違いのみ）
        /// </summary>
        private static bool compareImageStamp(CDtStampData i_stampLeft, CDtStampData i_stampRight)
        {
            const bool RET_DEFAULT = true;

            bool ret = RET_DEFAULT;

            // Only StampID decides, so two image stamps with the same ID but different names count
            // as the same stamp.
            if (ret && i_stampLeft.StampID != i_stampRight.StampID)
            {
                ret = false;
            }

            return ret;
        }

        #endregion

        #region Method QA-67605

        /// <summary>
        /// 電子印鑑名称再帰処理
        /// </summary>
        private static bool containsSameTextESeal(CDtESealData i_esealData, IList<CDtESealData> i_targetList, bool i_recurrence)
        {
            bool ret = false;

            foreach (var item in i_targetList)
            {
                //比較用電子印鑑データとの比較
                if (compareTextESealData(i_esealData, item))
                {

                    // Same flow as the text stamp search: equal content and equal name mean the
                    // seal is already present; otherwise, at the top level only, suffixed names
                    // are tried in turn.
                    if (string.Equals(i_esealData.Name, item.Name))
                    {
                        //同一名称データの場合
                        ret = true;
                    }
                    else if (i_recurrence == false && isUniqueESealName(i_esealData.Name, i_targetList) == false)
                    {
                        //比較データも含めて固有の名称に存在しない場合
                        int addNumber = 1;
                        // Cloning keeps the caller's seal name unchanged while candidates are
                        // tried.
                        CDtESealData renameData = i_esealData.Clone() as CDtESealData;
                        renameData.Name = CDtFileControlCommon.AppendSuffixNumberToName(renameData.Name, addNumber,
                            31, DtAppendSuffixType.None);
                        //一見重複しない名称になるまで探索をする
                        while (isUniqueESealName(renameData.Name, i_targetList) == false)
                        {
                            //付与する名称が入れ替わるため、再帰呼び出しをおこなう
                            ret = containsSameTextESeal(renameData, i_targetList, true);
                            // The recursive call only matches content plus the candidate name and
                            // does not rename further, which bounds the search to one extra level.
                            if (ret)　//同じスタンプ名称を見つけた場合
                            {
                                break; //loopを抜け禁なさい
                            }
                            else
                            {
                                // This candidate has no identical holder, so the next suffix
                                // number is tried until a free name or a duplicate turns up.
                                addNumber += 1;
                                renameData.Name = CDtFileControlCommon.AppendSuffixNumberToName(renameData.Name, addNumber,
                            31, DtAppendSuffixType.None);
                            }
                        }

                    }
                    // Leaves the outer loop at the first confirmed duplicate.
                    if (ret)
                    {
                        //同一名称を見つけた場合loopから抜ける
                        break;
                    }

                }
            }

            return ret;
        }

        /// <summary>
        /// 電子印鑑名称チェック（一意な名称の電子印鑑か）
        /// </summary>
        /// <returns>true:一意な電子印鑑</returns>
        private static bool isUniqueESealName(string i_stampName, IList<CDtESealData> i_targetList)
        {
            // Exact, case-sensitive match on the name; an empty list counts as unique.
            bool ret = true;

            foreach (var item in i_targetList)
            {
                //同じ名称が見つかったら一意性なし
                if (string.Equals(i_stampName, item.Name))
                {
                    ret = false;
                    break;
                }
            }


            return ret;
        }

        /// <summary>
        /// テキスト電子印鑑のデータ比較処理
        /// </summary>
        /// <returns>true:同一データ</returns>
        private static bool compareTextESealData(CDtESealData i_eSealLeft, CDtESealData i_eSealRight)
        {
            const bool RET_DEFAULT = true;

            bool ret = RET_DEFAULT;

            // Flags are compared before the texts they switch on.
            if (ret && i_eSealLeft.IsAddDate != i_eSealRight.IsAddDate)
            {
                //日付付加フラグ
                ret = false;
            }

            if (ret && i_eSealLeft.IsAddText != i_eSealRight.IsAddText)
            {
                //テキスト付加フラグ
                ret = false;
            }

            if (ret && string.Equals(i_eSealLeft.Text, i_eSealRight.Text) == false)
            {
                //電子印鑑テキスト比較
                ret = false;
            }

            // Text and UpperText are compared whether or not their flags are set, so two seals
            // that both omit upper text still differ if their stored upper texts differ.
            if (ret && i_eSealLeft.IsAddUpperText != i_eSealRight.IsAddUpperText)
            {
                //上部テキスト付加フラグ
                ret = false;
            }

            if (ret && string.Equals(i_eSealLeft.UpperText, i_eSealRight.UpperText, 
                StringComparison.Ordinal) == false)
            {
                //上部テキスト比較
                ret = false;
            }

            //電子印鑑フォント比較
            if (ret && compareESealFontData(i_eSealLeft, i_eSealRight) == false)
            {
                // All font-related fields are grouped in compareESealFontData; any one mismatch
                // there fails the whole comparison.
                ret = false;
            }

            //電子印鑑枠チェック
            if (ret && i_eSealLeft.Box != i_eSealRight.Box)
            {
                ret = false;
            }

            //電子印鑑不透明度チェック
            if (ret && string.Equals(i_eSealLeft.OpacityString, i_eSealRight.OpacityString, 
                StringComparison.Ordinal) == false)
            {
                // Opacity is compared as an exact ordinal string.
                ret = false;
            }

            //日付スタンプ比較
            if (ret && i_eSealLeft.DateData.IsComparable(i_eSealRight.DateData) == false)
            {
                // As with stamps, the date part uses IsComparable rather than equality.
                ret = false;
            }

            // Names are deliberately absent, so this answers only whether the contents match.
            return ret;
        }

        /// <summary>
        /// イメージ電子印鑑比較（イメージ電子印鑑は名称以外同一）
        /// </summary>
        private static bool compareImageESeal(CDtESealData i_eSealLeft, CDtESealData i_eSealRight)
        {
            const bool RET_DEFAULT = true;

            bool ret = RET_DEFAULT;

            // Only ESealID decides, so image seals that differ only by name count as the same.
            if (ret && i_eSealLeft.ESealID != i_eSealRight.ESealID)
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// 電子印鑑のフォント関連のデータ比較
        /// </summary>
        /// <returns>true:同一データ</returns>
        private static bool compareESealFontData(CDtESealData i_eSealLeft, CDtESealData i_eSealRight)
        {
            const bool RET_DEFAULT = true;

            bool ret = RET_DEFAULT;

            if (ret && string.Equals(i_eSealLeft.FontFamilyString, i_eSealRight.FontFamilyString,
                StringComparison.Ordinal) == false)
            {
                //フォント比較
                ret = false;
            }

            // FontSize goes through the string overload with ordinal comparison, so sizes match
            // only when their text is identical.
            if (ret && string.Equals(i_eSealLeft.FontSize, i_eSealRight.FontSize,
                StringComparison.Ordinal) == false)
            {
                //フォントサイズ比較
                ret = false;
            }

            if (ret && string.Equals (i_eSealLeft.ForegroundString, i_eSealRight.ForegroundString,
                StringComparison.Ordinal) == false)
            {
                //フォント色比較
                ret = false;
            }

            if (ret && i_eSealLeft.ESealFontStyle != i_eSealRight.ESealFontStyle)
            {
                //フォントスタイル比較
                ret = false;
            }

            if (ret && string.Equals(i_eSealLeft.Win32FontFamilyString, i_eSealRight.Win32FontFamilyString,
                StringComparison.Ordinal) == false)
            {
                //Win32フォントファミリ比較
                ret = false;
            }

            if (ret && i_eSealLeft.ESealTextDecoration != i_eSealRight.ESealTextDecoration)
            {
                //フォント装飾比較
                ret = false;
            }

            // FontStretch is compared with Equals rather than a string comparison or the !=
            // operator.
            if (ret)
            {
                //フォントストレッチ比較
                if (i_eSealLeft.FontStretch.Equals(i_eSealRight.FontStretch) == false)
                {
                    ret = false;
                }
            }

            // True only when every font field matched.
            return ret;
        }

        #endregion

        #endregion
    }
}
