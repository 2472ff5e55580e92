/*
 * Static helpers for print settings. They convert between alternative kinds and attribute IDs
 * through a fixed table and its inverse, convert between settings objects and sorted lists, and
 * load the default settings. They also hold the rules for applying a print template:
 * CanApplyTemplateSettings combines the ignore list and the skip list to decide whether conflict
 * resolution changed any attribute that counts. The remaining helpers round reversed page layout
 * orders, copy setting values, and compare values with line endings ignored. The class has no
 * mutable state; its tables are built once by the type initializer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.Binder.Common.PrintSettings
{
    /// <summary>
    /// 印刷設定値を扱うユーティリティクラス
    /// </summary>
    public static class CDtPrintSettingsUtility
    {
        #region 選択肢種別と属性IDの対応

        /// <summary>
        /// 選択肢種別と属性IDの対応(選択肢を印刷設定ライブラリから取得する属性項目)
        /// </summary>
        private static readonly Dictionary<DtAlternativeKind, DtAttribute> s_attributeByAlternativeKind = new Dictionary<DtAlternativeKind, DtAttribute>
        {
            { DtAlternativeKind.PaperSize, DtAttribute.PaperSize },
            { DtAlternativeKind.PaperOrient, DtAttribute.PaperOrient },
            { DtAlternativeKind.PageLayout, DtAttribute.PageLayout },
            { DtAlternativeKind.PageLayoutOrder, DtAttribute.PageLayoutOrder },
            { DtAlternativeKind.ChapterEnd, DtAttribute.ChapterEnd },
            { DtAlternativeKind.ColorMode, DtAttribute.ColorMode },
            { DtAlternativeKind.TwoToneColorCombinations, DtAttribute.TwoToneColorCombinations },
            { DtAlternativeKind.PrintStyle, DtAttribute.PrintStyle },
            { DtAlternativeKind.BindingLocation, DtAttribute.BindingLocation },
            { DtAlternativeKind.Staple, DtAttribute.Staple },
            { DtAlternativeKind.StaplePosition, DtAttribute.StaplePosition },
            { DtAlternativeKind.HolePunch, DtAttribute.HolePunch },
            { DtAlternativeKind.Folding, DtAttribute.Folding },
            { DtAlternativeKind.FoldPattern, DtAttribute.FoldPattern },
            { DtAlternativeKind.BookletType, DtAttribute.BookletType },
            { DtAlternativeKind.BookOpening, DtAttribute.BookOpening },
            { DtAlternativeKind.PaperSource, DtAttribute.PaperSource },
            { DtAlternativeKind.FrontCoverSource, DtAttribute.FrontCoverSource },
            { DtAlternativeKind.InsertedSheetSource, DtAttribute.InsertedSheetSource },
            { DtAlternativeKind.BackCoverSource, DtAttribute.BackCoverSource },
            { DtAlternativeKind.OutputMethod, DtAttribute.OutputMethod },
            { DtAlternativeKind.OutputBin, DtAttribute.OutputBin },
            { DtAlternativeKind.FaceUpDown, DtAttribute.FaceUpDown },
            { DtAlternativeKind.Borderline, DtAttribute.Borderline },
            { DtAlternativeKind.ManuscriptArrange, DtAttribute.ManuscriptArrange },
            { DtAlternativeKind.Stamp, DtAttribute.Stamp },
        };

        /// <summary>
        /// 属性IDと選択肢種別の対応(上の表の逆引き)
        /// </summary>
        private static readonly Dictionary<DtAttribute, DtAlternativeKind> s_alternativeKindByAttribute = s_attributeByAlternativeKind.ToDictionary(pair => pair.Value, pair => pair.Key);

        #endregion

        #region 反転型ページレイアウト順序の対応

        /// <summary>
        /// 反転型のページレイアウト順序と、丸め後のページレイアウト順序の対応
        /// </summary>
        /// <remarks>
        /// 反転型左上から右方向(右上から左方向) → 左上から右方向、
        /// 反転型左下から右方向(右下から左方向) → 左下から右方向。
        /// </remarks>
        private static readonly Dictionary<DtPageLayoutOrder, DtPageLayoutOrder> s_optimizedPageLayoutOrderByReversedOrder = new Dictionary<DtPageLayoutOrder, DtPageLayoutOrder>
        {
            { DtPageLayoutOrder.AcrossFromUpperRight, DtPageLayoutOrder.AcrossFromUpperLeft },
            { DtPageLayoutOrder.LeftFromLowerRight, DtPageLayoutOrder.RightFromLowerLeft },
        };

        #endregion

        /// <summary>
        /// 選択肢種別を属性IDに変換できるかを判定する
        /// </summary>
        /// <param name="i_kind">選択肢種別</param>
        /// <returns>true:変換できる false:変換できない(ライブラリにない属性項目)</returns>
        public static bool CanCanvertToAttributeIDFromAlternativeKind(DtAlternativeKind i_kind)
        {
            // Kinds missing from the table have no matching attribute;
            // ConvertToAttributeIDFromAlternativeKind throws for them.
            return s_attributeByAlternativeKind.ContainsKey(i_kind);
        }

        /// <summary>
        /// 選択肢種別を属性IDに変換する
        /// </summary>
        /// <param name="i_kind">選択肢種別</param>
        /// <returns>属性ID</returns>
        /// <exception cref="ArgumentException">属性IDに変換できない選択肢種別の場合</exception>
        public static DtAttribute ConvertToAttributeIDFromAlternativeKind(DtAlternativeKind i_kind)
        {
            DtAttribute attribute;
            if (!s_attributeByAlternativeKind.TryGetValue(i_kind, out attribute))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "属性IDに変換できない選択肢種別です: {0}", i_kind), "i_kind");
            }
            return attribute;
        }

        /// <summary>
        /// 属性IDを選択肢種別に変換できるかを判定する
        /// </summary>
        /// <param name="i_attribute">属性ID</param>
        /// <returns>true:変換できる false:変換できない</returns>
        public static bool CanConvertToAlternativeKindFromAttributeID(DtAttribute i_attribute)
        {
            // The inverse table is built from the forward one with ToDictionary, so each attribute
            // may appear only once in the forward table, or the type initializer throws. An
            // attribute converts only if some kind maps to it.
            return s_alternativeKindByAttribute.ContainsKey(i_attribute);
        }

        /// <summary>
        /// 属性IDを選択肢種別に変換する
        /// </summary>
        /// <param name="i_attribute">属性ID</param>
        /// <returns>選択肢種別</returns>
        /// <exception cref="ArgumentException">選択肢種別に変換できない属性IDの場合</exception>
        public static DtAlternativeKind ConvertToAlternativeKindFromAttributeID(DtAttribute i_attribute)
        {
            DtAlternativeKind kind;
            if (!s_alternativeKindByAttribute.TryGetValue(i_attribute, out kind))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "選択肢種別に変換できない属性IDです: {0}", i_attribute), "i_attribute");
            }
            return kind;
        }

        /// <summary>
        /// 印刷設定を属性IDごとの値の一覧に変換する
        /// </summary>
        /// <param name="i_printSettings">印刷設定</param>
        /// <returns>属性IDをキーとした設定値の一覧</returns>
        public static SortedList<DtAttribute, object> ConvertPrintSettingsToSortedList(IDtPrintSettings i_printSettings)
        {
            if (i_printSettings == null)
            {
                throw new ArgumentNullException("i_printSettings");
            }

            var result = new SortedList<DtAttribute, object>();
            // The list is ordered by attribute value. An attribute reported twice by
            // GetAttributeList would make Add throw.
            foreach (DtAttribute attribute in i_printSettings.GetAttributeList())
            {
                // Values are added as GetValue returns them, without passing through CopyValue.
                result.Add(attribute, i_printSettings.GetValue(attribute));
            }
            return result;
        }

        /// <summary>
        /// 属性IDの値(int)をキーとした設定値の一覧を印刷設定に変換する
        /// </summary>
        /// <remarks>
        /// 印刷テンプレートが保持する印刷設定(SortedList)を印刷設定クラスにする。値は複製される。
        /// </remarks>
        /// <param name="i_printSettings">属性IDの値をキーとした設定値の一覧</param>
        /// <returns>印刷設定</returns>
        public static CDtPrintSettings ConvertSortedListToPrintSettings(SortedList<int, object> i_printSettings)
        {
            // The int keys are attribute values as stored by templates; reading them is left to
            // the CDtPrintSettings constructor.
            return new CDtPrintSettings(i_printSettings);
        }

        /// <summary>
        /// デフォルトの印刷設定を読み込む
        /// </summary>
        /// <remarks>
        /// BinderLib の共通アプリケーションデータフォルダにある DefaultPrintSettings.xml を読み込む
        /// (印刷テンプレートの補完と同じファイル)。呼び出しごとに新しいインスタンスを返す。
        /// </remarks>
        /// <returns>デフォルトの印刷設定</returns>
        public static CDtPrintSettings ReadDefaultPrintSettings()
        {
            string filePath = CIwAppEnvironment.GetCommonAppDataPath("BinderLib", LocaleType.Neutral) + "\\DefaultPrintSettings.xml";

            // Errors from a missing or unreadable file come from FromXmlFile; nothing here catches
            // them.
            return CDtPrintSettingsConverter.FromXmlFile(filePath);
        }

        /// <summary>
        /// 印刷テンプレート適用時に設定しないスキップ項目を取得する
        /// </summary>
        /// <remarks>
        /// 見開き印刷(製本)ではない印刷テンプレートは見開き印刷の設定を登録していないため、
        /// 製本印刷でのみ有効な属性はスキップ項目とし、文書の元々の設定を引き継ぐ。
        /// </remarks>
        /// <param name="i_printSettings">印刷テンプレートの印刷設定</param>
        /// <returns>スキップ項目の属性ID</returns>
        public static ReadOnlyCollection<DtAttribute> GetSkipTemplateSettings(IDtPrintSettings i_printSettings)
        {
            if (i_printSettings == null)
            {
                throw new ArgumentNullException("i_printSettings");
            }

            var result = new List<DtAttribute>();
            // A template without a PrintStyle value is treated like a non-booklet one, so all
            // booklet-only attributes are skipped.
            object printStyle = i_printSettings.GetValue(DtAttribute.PrintStyle);
            // The stored value is unboxed as DtPrintStyle, so it must be boxed as that enum or its
            // underlying integer type.
            if (printStyle == null || (DtPrintStyle)printStyle != DtPrintStyle.Booklet)
            {
                foreach (DtAttribute attribute in i_printSettings.GetAttributeList())
                {
                    DtAttributeProperty property;
                    // Properties are looked up for the document target, and an attribute without
                    // an entry is not skipped. The bit test needs ValidBooklet to be set; other
                    // flags may be set as well.
                    if (CDtAttributeInformation.TryGetAttributeProperty(DtAttributeTarget.Document, attribute, out property)
                        && (property & DtAttributeProperty.ValidBooklet) == DtAttributeProperty.ValidBooklet)
                    {
                        result.Add(attribute);
                    }
                }
            }
            // For a booklet template the list is empty, so no attribute is skipped.
            return result.AsReadOnly();
        }

        /// <summary>
        /// 印刷テンプレートの印刷設定比較処理対象外の属性を取得する
        /// </summary>
        /// <remarks>
        /// プリセット印刷テンプレート、または用紙サイズのカテゴリIDが0の印刷テンプレートは、
        /// 適用後に用紙方向を最適化し直すため、用紙方向を比較しない。
        /// </remarks>
        /// <param name="i_templatePrintSettings">印刷テンプレートの印刷設定</param>
        /// <param name="i_isPresetTemplate">プリセット印刷テンプレートであることを示すフラグ</param>
        /// <returns>比較処理対象外の属性ID</returns>
        public static ReadOnlyCollection<DtAttribute> GetIgnoreCompareTemplateSettings(IDtPrintSettings i_templatePrintSettings, bool i_isPresetTemplate)
        {
            if (i_templatePrintSettings == null)
            {
                throw new ArgumentNullException("i_templatePrintSettings");
            }

            var result = new List<DtAttribute>();
            object paperSize = i_templatePrintSettings.GetValue(DtAttribute.PaperSize);
            // The preset flag alone is enough. Otherwise the paper size must be present and unbox
            // to the int 0: a user template with paper size 0 ignores orientation, while one with
            // any other size compares it.
            if (i_isPresetTemplate || (paperSize != null && (int)paperSize == 0))
            {
                result.Add(DtAttribute.PaperOrient);
            }
            return result.AsReadOnly();
        }

        /// <summary>
        /// 印刷テンプレートの印刷設定を適用できるかを判定する
        /// </summary>
        /// <remarks>
        /// 比較処理対象外・スキップ項目以外の属性で、競合解消により値が変わったものが無ければ適用できる。
        /// </remarks>
        /// <param name="i_templatePrintSettings">印刷テンプレートの印刷設定</param>
        /// <param name="i_conflictResult">印刷テンプレートの競合解消結果</param>
        /// <param name="i_isPresetTemplate">プリセット印刷テンプレートであることを示すフラグ</param>
        /// <returns>true:適用できる false:適用できない設定がある</returns>
        public static bool CanApplyTemplateSettings(IDtPrintSettings i_templatePrintSettings, CDtConflictResultSet.CDtPrintSettingsConflictResult i_conflictResult, bool i_isPresetTemplate)
        {
            // Only the conflict result is checked here; a null template makes the helper calls
            // below throw.
            if (i_conflictResult == null)
            {
                throw new ArgumentNullException("i_conflictResult");
            }

            ReadOnlyCollection<DtAttribute> ignoreAttributes = GetIgnoreCompareTemplateSettings(i_templatePrintSettings, i_isPresetTemplate);
            ReadOnlyCollection<DtAttribute> skipAttributes = GetSkipTemplateSettings(i_templatePrintSettings);
            // For example, a non-booklet template whose only changed attribute is booklet-only
            // still returns true, as does a preset whose only change is PaperOrient. An empty
            // result set also returns true.
            foreach (CDtConflictResultSet.CDtAttributeConflictResult attributeResult in i_conflictResult.ConflictResultSet)
            {
                if (!ignoreAttributes.Contains(attributeResult.AttributeID)
                    && !skipAttributes.Contains(attributeResult.AttributeID)
                    && attributeResult.IsChangedValue)
                {
                    // Returns at the first changed attribute that counts; later results are not
                    // examined.
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// ページレイアウト順序を丸める
        /// </summary>
        /// <remarks>
        /// ページレイアウトが行(列指定)、用紙方向が縦または横、印刷スタイルが片面または見開き(製本)の場合、
        /// 反転型左上から右方向を左上から右方向に、反転型左下から右方向を左下から右方向に変換する。
        /// </remarks>
        /// <param name="i_paperOrient">用紙方向</param>
        /// <param name="i_printStyle">印刷スタイル</param>
        /// <param name="i_pageLayout">ページレイアウト</param>
        /// <param name="i_pageLayoutOrder">ページレイアウト順序</param>
        /// <returns>丸めたページレイアウト順序。変換しない場合は null</returns>
        public static DtPageLayoutOrder? OptimizePageLayoutOrder(DtPaperOrient i_paperOrient, DtPrintStyle i_printStyle, DtPageLayout i_pageLayout, DtPageLayoutOrder i_pageLayoutOrder)
        {
            DtPageLayoutOrder optimizedOrder;
            // All four conditions must hold. For example, RowColumn, Portrait and OneSide with
            // AcrossFromUpperRight return AcrossFromUpperLeft, while the same inputs with any
            // print style other than OneSide or Booklet return null.
            if (i_pageLayout == DtPageLayout.RowColumn
                && (i_paperOrient == DtPaperOrient.Portrait || i_paperOrient == DtPaperOrient.Landscape)
                && (i_printStyle == DtPrintStyle.OneSide || i_printStyle == DtPrintStyle.Booklet)
                && s_optimizedPageLayoutOrderByReversedOrder.TryGetValue(i_pageLayoutOrder, out optimizedOrder))
            {
                return optimizedOrder;
            }
            // Null tells the caller to keep its order, which also happens when the order is
            // already non-reversed.
            return null;
        }

        /// <summary>
        /// 印刷設定値の複製を作成する
        /// </summary>
        /// <remarks>
        /// ICloneable、または公開の引数なし Clone メソッドを持つ値(スタンプ、ヘッダー・フッター等の設定クラス)は複製を返す。
        /// 列挙・数値・文字列・構造体などの値はそのまま返す(変更されないため共有してよい)。
        /// </remarks>
        /// <param name="i_value">印刷設定値</param>
        /// <returns>複製した印刷設定値</returns>
        public static object CopyValue(object i_value)
        {
            if (i_value == null)
            {
                return null;
            }

            // The ICloneable test comes before the value-type test, so a struct that implements
            // ICloneable is cloned as well.
            var cloneable = i_value as ICloneable;
            // Strings implement ICloneable but are kept out of this branch.
            if (cloneable != null && !(i_value is string))
            {
                return cloneable.Clone();
            }

            Type type = i_value.GetType();
            if (type.IsValueType)
            {
                // Boxed enums, numbers and other structs are returned as the same box.
                return i_value;
            }

            // Only a public instance Clone with no parameters qualifies. Without one, the original
            // reference is returned and stays shared with the source.
            MethodInfo clone = type.GetMethod("Clone", BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
            return (clone != null) ? clone.Invoke(i_value, null) : i_value;
        }

        /// <summary>
        /// 印刷設定値が等しいかを判定する
        /// </summary>
        /// <remarks>
        /// 文字列は改行コード(CRLF/CR/LF)の違いを無視して比較する。
        /// </remarks>
        /// <param name="i_value1">印刷設定値1</param>
        /// <param name="i_value2">印刷設定値2</param>
        /// <returns>true:等しい false:等しくない</returns>
        public static bool AttributeValueEquals(object i_value1, object i_value2)
        {
            string text1 = i_value1 as string;
            string text2 = i_value2 as string;
            // The newline rule applies only when both values are strings. A string compared with
            // null or with a non-string falls through to object.Equals.
            if (text1 != null && text2 != null)
            {
                return string.Equals(normalizeNewLine(text1), normalizeNewLine(text2), StringComparison.Ordinal);
            }
            // object.Equals treats two nulls as equal and otherwise uses the first value's Equals.
            // A boxed enum and a boxed int with the same number are therefore not equal.
            return object.Equals(i_value1, i_value2);
        }

        /// <summary>
        /// 改行コードを LF にそろえる
        /// </summary>
        private static string normalizeNewLine(string i_text)
        {
            // CRLF must be replaced first; replacing single CRs first would turn "\r\n" into two
            // LFs. For example, "a\r\nb", "a\rb" and "a\nb" all become "a\nb".
            return i_text.Replace("\r\n", "\n").Replace('\r', '\n');
        }
    }
}
