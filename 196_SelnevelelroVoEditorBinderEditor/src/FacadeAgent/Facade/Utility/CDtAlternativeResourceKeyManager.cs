/*
 * Maps an alternative kind, an integer attribute value and up to five optional enum conditions to
 * a row of resource keys: name, short name, long name, reading, tooltip and three icon sizes.
 * Every public getter calls findResourceKeyData with the conditions it does not take set to null,
 * then reads one property of the returned row. A row is created on the first request for its
 * arguments and cached per manager instance in a dictionary keyed by the composed key body, so
 * later calls with the same arguments return the same object. All getters share this cache, and
 * one lock guards it, so concurrent callers get one row per key body.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent.Facade.Utility
{
    /// <summary>
    /// 代替情報（印刷設定・ヘッダ/フッタ・スタンプなどの選択肢）の名称とアイコンのリソースキーを管理するクラス
    /// <para>
    /// 代替種類と属性値（必要に応じて用紙綴じ位置・ページ印刷・折丁・出力オフセット・出力回転）の組から
    /// <see cref="CDtAlternativeResourceKeyData"/> の行を引く。最初に一致した行のキーを返す。
    /// 一致する行が無い組は、代替種類・属性値・条件からキーを組み立てた行を追加して、以後はその行を返す。
    /// キーのリソースが辞書に無ければ、名称はデバイスから取得した名称が使われる（CDtAlternativeResourceConvertor）。
    /// </para>
    /// </summary>
    public class CDtAlternativeResourceKeyManager
    {
        #region 定数

        /// <summary>ログ出力用クラス名称</summary>
        private const string LOG_CLASS_NAME = "CDtAlternativeResourceKeyManager";

        /// <summary>キーの接頭辞</summary>
        private const string KEY_PREFIX = "BND_ALT_";

        /// <summary>略称キーの接尾辞</summary>
        private const string SHORT_NAME_SUFFIX = "_SHORT";

        /// <summary>正式名称キーの接尾辞</summary>
        private const string LONG_NAME_SUFFIX = "_LONG";

        /// <summary>読み仮名キーの接尾辞</summary>
        private const string READING_SUFFIX = "_READING";

        /// <summary>ツールチップキーの接尾辞</summary>
        private const string TOOLTIP_SUFFIX = "_TOOLTIP";

        /// <summary>アイコンキーの接尾辞</summary>
        private const string ICON_SUFFIX = "_ICON";

        /// <summary>小アイコン(16×16)キーの接尾辞</summary>
        private const string SMALL_ICON_SUFFIX = "_ICON16";

        /// <summary>大アイコン(32×32)キーの接尾辞</summary>
        private const string LARGE_ICON_SUFFIX = "_ICON32";

        #endregion

        #region フィールド

        /// <summary>リソースキーの行（キーの本体ごと）</summary>
        private readonly Dictionary<string, CDtAlternativeResourceKeyData> m_resourceKeyDataTable = new Dictionary<string, CDtAlternativeResourceKeyData>();

        /// <summary>行リストの排他用オブジェクト</summary>
        private readonly object m_lockObject = new object();

        #endregion

        #region 名称リソースキー

        /// <summary>名称リソースキーを取得します。</summary>
        public string GetResourceKey(DtAlternativeKind i_alternativeKind, int i_attributeValue)
        {
            // With no conditions the key body is only prefix, kind and value. For example, kind
            // PaperSize with value 3 gives BND_ALT_PaperSize_3. That row is separate from any row
            // built for the same pair with a condition.
            return this.findResourceKeyData(i_alternativeKind, i_attributeValue, null, null, null, null, null).ResourceKey;
        }

        /// <summary>用紙綴じ位置を条件に名称リソースキーを取得します。</summary>
        public string GetResourceKey(DtAlternativeKind i_alternativeKind, int i_attributeValue, DtPaperOrient i_paperOrient)
        {
            // The orientation name is appended after the value. For example, PaperSize, 3 and
            // Portrait give BND_ALT_PaperSize_3_Portrait.
            return this.findResourceKeyData(i_alternativeKind, i_attributeValue, i_paperOrient, null, null, null, null).ResourceKey;
        }

        /// <summary>ページ印刷を条件に名称リソースキーを取得します。</summary>
        public string GetResourceKey(DtAlternativeKind i_alternativeKind, int i_attributeValue, DtPageLayout i_pageLayout)
        {
            // Only the page layout slot is filled, so its name is the single suffix after the
            // value.
            return this.findResourceKeyData(i_alternativeKind, i_attributeValue, null, i_pageLayout, null, null, null).ResourceKey;
        }

        /// <summary>用紙綴じ位置と折丁を条件に名称リソースキーを取得します。</summary>
        public string GetResourceKey(DtAlternativeKind i_alternativeKind, int i_attributeValue, DtPaperOrient i_paperOrient, DtFolding i_folding)
        {
            // Orientation is placed before folding in the key body, giving
            // BND_ALT_kind_value_orientation_folding.
            return this.findResourceKeyData(i_alternativeKind, i_attributeValue, i_paperOrient, null, i_folding, null, null).ResourceKey;
        }

        /// <summary>出力オフセットと出力回転を条件に名称リソースキーを取得します。</summary>
        public string GetResourceKey(DtAlternativeKind i_alternativeKind, int i_attributeValue, DtOutputOffset i_outputOffset, DtOutputRotate i_outputRotate)
        {
            // Output offset precedes output rotation in the key body. A row built here never
            // matches a row built by the orientation overloads for the same kind and value.
            return this.findResourceKeyData(i_alternativeKind, i_attributeValue, null, null, null, i_outputOffset, i_outputRotate).ResourceKey;
        }

        #endregion

        #region 略称リソースキー

        /// <summary>略称リソースキーを取得します。</summary>
        public string GetShortNameResourceKey(DtAlternativeKind i_alternativeKind, int i_attributeValue)
        {
            // Reads the short-name key from the same cached row that GetResourceKey returns for
            // identical arguments. Asking for several keys of one alternative creates the row only
            // once.
            return this.findResourceKeyData(i_alternativeKind, i_attributeValue, null, null, null, null, null).ShortNameResourceKey;
        }

        /// <summary>用紙綴じ位置を条件に略称リソースキーを取得します。</summary>
        public string GetShortNameResourceKey(DtAlternativeKind i_alternativeKind, int i_attributeValue, DtPaperOrient i_paperOrient)
        {
            return this.findResourceKeyData(i_alternativeKind, i_attributeValue, i_paperOrient, null, null, null, null).ShortNameResourceKey;
        }

        /// <summary>ページ印刷を条件に略称リソースキーを取得します。</summary>
        public string GetShortNameResourceKey(DtAlternativeKind i_alternativeKind, int i_attributeValue, DtPageLayout i_pageLayout)
        {
            return this.findResourceKeyData(i_alternativeKind, i_attributeValue, null, i_pageLayout, null, null, null).ShortNameResourceKey;
        }

        /// <summary>用紙綴じ位置と折丁を条件に略称リソースキーを取得します。</summary>
        public string GetShortNameResourceKey(DtAlternativeKind i_alternativeKind, int i_attributeValue, DtPaperOrient i_paperOrient, DtFolding i_folding)
        {
            return this.findResourceKeyData(i_alternativeKind, i_attributeValue, i_paperOrient, null, i_folding, null, null).ShortNameResourceKey;
        }

        /// <summary>出力オフセットと出力回転を条件に略称リソースキーを取得します。</summary>
        public string GetShortNameResourceKey(DtAlternativeKind i_alternativeKind, int i_attributeValue, DtOutputOffset i_outputOffset, DtOutputRotate i_outputRotate)
        {
            return this.findResourceKeyData(i_alternativeKind, i_attributeValue, null, null, null, i_outputOffset, i_outputRotate).ShortNameResourceKey;
        }

        #endregion

        #region 正式名称リソースキー

        /// <summary>正式名称リソースキーを取得します。</summary>
        public string GetLongNameResourceKey(DtAlternativeKind i_alternativeKind, int i_attributeValue)
        {
            // Same row as the name and short-name getters; only the property that is read differs.
            return this.findResourceKeyData(i_alternativeKind, i_attributeValue, null, null, null, null, null).LongNameResourceKey;
        }

        /// <summary>用紙綴じ位置を条件に正式名称リソースキーを取得します。</summary>
        public string GetLongNameResourceKey(DtAlternativeKind i_alternativeKind, int i_attributeValue, DtPaperOrient i_paperOrient)
        {
            return this.findResourceKeyData(i_alternativeKind, i_attributeValue, i_paperOrient, null, null, null, null).LongNameResourceKey;
        }

        /// <summary>ページ印刷を条件に正式名称リソースキーを取得します。</summary>
        public string GetLongNameResourceKey(DtAlternativeKind i_alternativeKind, int i_attributeValue, DtPageLayout i_pageLayout)
        {
            return this.findResourceKeyData(i_alternativeKind, i_attributeValue, null, i_pageLayout, null, null, null).LongNameResourceKey;
        }

        /// <summary>用紙綴じ位置と折丁を条件に正式名称リソースキーを取得します。</summary>
        public string GetLongNameResourceKey(DtAlternativeKind i_alternativeKind, int i_attributeValue, DtPaperOrient i_paperOrient, DtFolding i_folding)
        {
            return this.findResourceKeyData(i_alternativeKind, i_attributeValue, i_paperOrient, null, i_folding, null, null).LongNameResourceKey;
        }

        /// <summary>出力オフセットと出力回転を条件に正式名称リソースキーを取得します。</summary>
        public string GetLongNameResourceKey(DtAlternativeKind i_alternativeKind, int i_attributeValue, DtOutputOffset i_outputOffset, DtOutputRotate i_outputRotate)
        {
            return this.findResourceKeyData(i_alternativeKind, i_attributeValue, null, null, null, i_outputOffset, i_outputRotate).LongNameResourceKey;
        }

        #endregion

        #region アイコンリソースキー

        /// <summary>アイコンリソースキーを取得します。</summary>
        public string GetIconKey(DtAlternativeKind i_alternativeKind, int i_attributeValue)
        {
            // The icon getters share rows with the name getters, so the name keys and icon keys of
            // one alternative come from a single key body.
            return this.findResourceKeyData(i_alternativeKind, i_attributeValue, null, null, null, null, null).IconKey;
        }

        /// <summary>用紙綴じ位置を条件にアイコンリソースキーを取得します。</summary>
        public string GetIconKey(DtAlternativeKind i_alternativeKind, int i_attributeValue, DtPaperOrient i_paperOrient)
        {
            return this.findResourceKeyData(i_alternativeKind, i_attributeValue, i_paperOrient, null, null, null, null).IconKey;
        }

        /// <summary>ページ印刷を条件にアイコンリソースキーを取得します。</summary>
        public string GetIconKey(DtAlternativeKind i_alternativeKind, int i_attributeValue, DtPageLayout i_pageLayout)
        {
            return this.findResourceKeyData(i_alternativeKind, i_attributeValue, null, i_pageLayout, null, null, null).IconKey;
        }

        /// <summary>用紙綴じ位置と折丁を条件にアイコンリソースキーを取得します。</summary>
        public string GetIconKey(DtAlternativeKind i_alternativeKind, int i_attributeValue, DtPaperOrient i_paperOrient, DtFolding i_folding)
        {
            return this.findResourceKeyData(i_alternativeKind, i_attributeValue, i_paperOrient, null, i_folding, null, null).IconKey;
        }

        /// <summary>出力オフセットと出力回転を条件にアイコンリソースキーを取得します。</summary>
        public string GetIconKey(DtAlternativeKind i_alternativeKind, int i_attributeValue, DtOutputOffset i_outputOffset, DtOutputRotate i_outputRotate)
        {
            return this.findResourceKeyData(i_alternativeKind, i_attributeValue, null, null, null, i_outputOffset, i_outputRotate).IconKey;
        }

        /// <summary>小アイコン(16×16)リソースキーを取得します。</summary>
        public string GetSmallIconKey(DtAlternativeKind i_alternativeKind, int i_attributeValue)
        {
            // The small-icon key is stored separately from the generic icon key, although both are
            // built from the same body.
            return this.findResourceKeyData(i_alternativeKind, i_attributeValue, null, null, null, null, null).SmallIconKey;
        }

        /// <summary>用紙綴じ位置を条件に小アイコン(16×16)リソースキーを取得します。</summary>
        public string GetSmallIconKey(DtAlternativeKind i_alternativeKind, int i_attributeValue, DtPaperOrient i_paperOrient)
        {
            return this.findResourceKeyData(i_alternativeKind, i_attributeValue, i_paperOrient, null, null, null, null).SmallIconKey;
        }

        /// <summary>ページ印刷を条件に小アイコン(16×16)リソースキーを取得します。</summary>
        public string GetSmallIconKey(DtAlternativeKind i_alternativeKind, int i_attributeValue, DtPageLayout i_pageLayout)
        {
            return this.findResourceKeyData(i_alternativeKind, i_attributeValue, null, i_pageLayout, null, null, null).SmallIconKey;
        }

        /// <summary>用紙綴じ位置と折丁を条件に小アイコン(16×16)リソースキーを取得します。</summary>
        public string GetSmallIconKey(DtAlternativeKind i_alternativeKind, int i_attributeValue, DtPaperOrient i_paperOrient, DtFolding i_folding)
        {
            return this.findResourceKeyData(i_alternativeKind, i_attributeValue, i_paperOrient, null, i_folding, null, null).SmallIconKey;
        }

        /// <summary>出力オフセットと出力回転を条件に小アイコン(16×16)リソースキーを取得します。</summary>
        public string GetSmallIconKey(DtAlternativeKind i_alternativeKind, int i_attributeValue, DtOutputOffset i_outputOffset, DtOutputRotate i_outputRotate)
        {
            return this.findResourceKeyData(i_alternativeKind, i_attributeValue, null, null, null, i_outputOffset, i_outputRotate).SmallIconKey;
        }

        /// <summary>大アイコン(32×32)リソースキーを取得します。</summary>
        public string GetLargeIconKey(DtAlternativeKind i_alternativeKind, int i_attributeValue)
        {
            // As with the other getters, the conditions a given overload passes decide which
            // cached row is used.
            return this.findResourceKeyData(i_alternativeKind, i_attributeValue, null, null, null, null, null).LargeIconKey;
        }

        /// <summary>用紙綴じ位置を条件に大アイコン(32×32)リソースキーを取得します。</summary>
        public string GetLargeIconKey(DtAlternativeKind i_alternativeKind, int i_attributeValue, DtPaperOrient i_paperOrient)
        {
            return this.findResourceKeyData(i_alternativeKind, i_attributeValue, i_paperOrient, null, null, null, null).LargeIconKey;
        }

        /// <summary>ページ印刷を条件に大アイコン(32×32)リソースキーを取得します。</summary>
        public string GetLargeIconKey(DtAlternativeKind i_alternativeKind, int i_attributeValue, DtPageLayout i_pageLayout)
        {
            return this.findResourceKeyData(i_alternativeKind, i_attributeValue, null, i_pageLayout, null, null, null).LargeIconKey;
        }

        /// <summary>用紙綴じ位置と折丁を条件に大アイコン(32×32)リソースキーを取得します。</summary>
        public string GetLargeIconKey(DtAlternativeKind i_alternativeKind, int i_attributeValue, DtPaperOrient i_paperOrient, DtFolding i_folding)
        {
            return this.findResourceKeyData(i_alternativeKind, i_attributeValue, i_paperOrient, null, i_folding, null, null).LargeIconKey;
        }

        /// <summary>出力オフセットと出力回転を条件に大アイコン(32×32)リソースキーを取得します。</summary>
        public string GetLargeIconKey(DtAlternativeKind i_alternativeKind, int i_attributeValue, DtOutputOffset i_outputOffset, DtOutputRotate i_outputRotate)
        {
            return this.findResourceKeyData(i_alternativeKind, i_attributeValue, null, null, null, i_outputOffset, i_outputRotate).LargeIconKey;
        }

        #endregion

        #region Private メソッド

        /// <summary>
        /// 代替種類・属性値・条件に一致する行を取得します。無ければキーを組み立てた行を追加して返します。
        /// 条件に null を渡した項目はキーに含めません（行の側も null）。
        /// </summary>
        private CDtAlternativeResourceKeyData findResourceKeyData(DtAlternativeKind i_alternativeKind, int i_attributeValue,
            Enum i_paperOrient, Enum i_pageLayout, Enum i_folding, Enum i_outputOffset, Enum i_outputRotate)
        {
            // 代替種類_属性値[_条件...] をキーの本体にする（行のキーはすべてこの本体から作る）
            string baseKey = string.Format(CultureInfo.InvariantCulture, "{0}{1}_{2}", KEY_PREFIX, i_alternativeKind, i_attributeValue);
            // Conditions are appended in a fixed order: orientation, page layout, folding, output
            // offset, output rotation. The order does not depend on which public overload supplied
            // them.
            foreach (Enum condition in new Enum[] { i_paperOrient, i_pageLayout, i_folding, i_outputOffset, i_outputRotate })
            {
                // A null slot adds nothing. An overload without conditions therefore yields a
                // shorter key body and its own cached row.
                if (condition != null)
                {
                    // Enum.ToString gives the member name, or the number for a value that is not a
                    // defined member. An undefined value still contributes a suffix.
                    baseKey += "_" + condition.ToString();
                }
            }

            // Lookup and insertion run under one lock, so two callers asking for a new key at the
            // same time cannot both add it. Dictionary.Add would throw on the second.
            lock (this.m_lockObject)
            {
                CDtAlternativeResourceKeyData keyData;
                if (this.m_resourceKeyDataTable.TryGetValue(baseKey, out keyData))
                {
                    // Callers receive the cached instance itself on every hit, not a new row.
                    return keyData;
                }

                // The constructor receives default enum values for the conditions, and the
                // property assignments below replace them with the actual, possibly null,
                // arguments. All eight keys derive from the one body; for example, body
                // BND_ALT_PaperSize_3 gives BND_ALT_PaperSize_3_SHORT and
                // BND_ALT_PaperSize_3_ICON16.
                CDtAlternativeResourceKeyData newKeyData = new CDtAlternativeResourceKeyData(i_alternativeKind, i_attributeValue,
                    default(DtPaperOrient), default(DtPageLayout), default(DtFolding), default(DtOutputOffset), default(DtOutputRotate),
                    baseKey, baseKey + SHORT_NAME_SUFFIX, baseKey + LONG_NAME_SUFFIX, baseKey + READING_SUFFIX, baseKey + TOOLTIP_SUFFIX,
                    baseKey + ICON_SUFFIX, baseKey + SMALL_ICON_SUFFIX, baseKey + LARGE_ICON_SUFFIX);
                // 条件に指定されなかった項目は null のまま持つ
                newKeyData.PaperOrient = i_paperOrient;
                newKeyData.PageLayout = i_pageLayout;
                newKeyData.Folding = i_folding;
                newKeyData.OutputOffset = i_outputOffset;
                newKeyData.OutputRotate = i_outputRotate;

                // This log line is written only when a row is first created, so each key body
                // appears once per manager instance.
                CDtDefines.Logger.LogInformation(LOG_CLASS_NAME + ".findResourceKeyData : {0}", newKeyData);
                // Add cannot find an existing key here, because the lookup above failed inside the
                // same lock.
                this.m_resourceKeyDataTable.Add(baseKey, newKeyData);
                return newKeyData;
            }
        }

        #endregion
    }
}
