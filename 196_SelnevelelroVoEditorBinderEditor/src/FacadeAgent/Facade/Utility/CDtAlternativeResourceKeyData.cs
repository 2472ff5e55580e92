/*
 * Holds one row of alternative resource key data: an alternative kind, an optional attribute
 * value, the paper and print conditions the row applies to, and resource keys for the short name,
 * long name, reading, tooltip and three icon sizes. Instances can only be created through the full
 * constructor, because the parameterless one is private; after that, every property has a public
 * setter. The five condition properties are typed as System.Enum, so the enum values passed to the
 * constructor are boxed.
 */
using System;
using System.Linq;
using System.Text;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent.Facade.Utility
{
    /// <summary> 代替リソースキー取得元データクラス </summary>
    public class CDtAlternativeResourceKeyData
    {
        /// <summary>
        /// ログ出力用クラス名称
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtAlternativeResourceKeyData";

        /// <summary>
        ///     コンストラクタ（禁止）
        ///         - このクラスのデフォルトコンストラクタの使用は禁止です．
        /// </summary>
        private CDtAlternativeResourceKeyData()
        {
        }
        
        /// <summary>
        ///     コンストラクタ
        /// </summary>
        /// <param name="i_alternativeKind">代替種類指定値</param>
        /// <param name="i_attributeValue">属性値指定値</param>
        /// <param name="i_paperOrient">用紙綴じ位置指定値</param>
        /// <param name="i_pageLayout">ページ印刷指定値</param>
        /// <param name="i_folding">折丁指定値</param>
        /// <param name="i_outputOffset">出力オフセット</param>
        /// <param name="i_outputRotate">出力回転</param>
        /// <param name="i_resourceKey">リソースキー設定値</param>
        /// <param name="i_shortNameResourceKey">略称リソースキー設定値</param>
        /// <param name="i_longNameResourceKey">正式名称リソースキー設定値</param>
        /// <param name="i_readingResourceKey">読み仮名リソースキー設定値</param>
        /// <param name="i_toolTipResourceKey">ツールチップリソースキー設定値</param>
        /// <param name="i_iconKey">アイコンリソースキー設定値</param>
        /// <param name="i_smallIconKey">小アイコンリソースキー設定値</param>
        /// <param name="i_largeIconKey">大アイコンリソースキー設定値</param>
        public CDtAlternativeResourceKeyData(DtAlternativeKind i_alternativeKind, int? i_attributeValue,
                                             DtPaperOrient i_paperOrient, DtPageLayout i_pageLayout, DtFolding i_folding, DtOutputOffset i_outputOffset, DtOutputRotate i_outputRotate,
                                             string i_resourceKey, string i_shortNameResourceKey, string i_longNameResourceKey, string i_readingResourceKey, string i_toolTipResourceKey, 
                                             string i_iconKey, string i_smallIconKey, string i_largeIconKey)
        {
            // Stores every argument as given with no check, so null strings and a null attribute
            // value are kept. Unlike CDtAlternativeResourceConvertCondition, there is no print
            // style parameter.
            this.AlternativeKind = i_alternativeKind;
            this.AttributeValue = i_attributeValue;
            // Storing into an Enum-typed property boxes the value. Comparing it with == against
            // another enum value then compares references, so matching a condition needs Equals.
            this.PaperOrient = i_paperOrient;
            this.PageLayout = i_pageLayout;
            this.Folding = i_folding;
            this.OutputOffset = i_outputOffset;
            this.OutputRotate = i_outputRotate;
            // The eight key strings may be null or empty; nothing here substitutes a default.
            this.ResourceKey = i_resourceKey;
            this.ShortNameResourceKey = i_shortNameResourceKey;
            this.LongNameResourceKey = i_longNameResourceKey;
            this.ReadingResourceKey = i_readingResourceKey;
            this.ToolTipResourceKey = i_toolTipResourceKey;
            this.IconKey = i_iconKey;
            this.SmallIconKey = i_smallIconKey;
            this.LargeIconKey = i_largeIconKey;
        }

        /// <summary>
        /// 代替種類指定値取得処理/設定処理
        /// </summary>
        /// <value>代替種類指定値</value>
        public DtAlternativeKind AlternativeKind
        {
            get;
            set;
        }

        /// <summary>
        /// 属性値指定値取得処理/設定処理
        /// </summary>
        /// <value>属性値指定値</value>
        public int? AttributeValue
        {
            // Nullable, so null is kept as a state of its own, separate from 0.
            get;
            set;
        }
        
        /// <summary>
        /// 用紙綴じ位置指定値取得処理/設定処理
        /// </summary>
        /// <value>用紙綴じ位置指定値</value>
        public Enum PaperOrient
        {
            // Declared as Enum, so the setter accepts a value of any enum type, not only
            // DtPaperOrient. The same holds for the four condition properties that follow.
            get;
            set;
        }

        /// <summary>
        /// ページ印刷指定値取得処理/設定処理
        /// </summary>
        /// <value>ページ印刷指定値</value>
        public Enum PageLayout
        {
            get;
            set;
        }

        /// <summary>
        /// 折丁指定値取得処理/設定処理
        /// </summary>
        /// <value>折丁指定値</value>
        public Enum Folding
        {
            get;
            set;
        }

        /// <summary>
        /// 出力オフセット取得処理/設定処理
        /// </summary>
        /// <value>出力オフセット</value>
        public Enum OutputOffset
        {
            get;
            set;
        }

        /// <summary>
        /// 出力回転取得処理/設定処理
        /// </summary>
        /// <value>出力回転</value>
        public Enum OutputRotate
        {
            get;
            set;
        }

        /// <summary>
        /// リソースキー設定値取得処理/設定処理
        /// </summary>
        /// <value>リソースキー設定値</value>
        public string ResourceKey
        {
            // A plain string with a public setter. No value is required, and null stays null.
            get;
            set;
        }

        /// <summary>
        /// 略称リソースキー設定値取得処理/設定処理
        /// </summary>
        /// <value>略称リソースキー設定値</value>
        public string ShortNameResourceKey
        {
            get;
            set;
        }

        /// <summary>
        /// 正式名称リソースキー設定値取得処理/設定処理
        /// </summary>
        /// <value>正式名称リソースキー設定値</value>
        public string LongNameResourceKey
        {
            get;
            set;
        }

        /// <summary>
        /// 読み仮名リソースキー設定値取得処理/設定処理
        /// </summary>
        /// <value>読み仮名リソースキー設定値</value>
        public string ReadingResourceKey
        {
            get;
            set;
        }

        /// <summary>
        /// ツールチップリソースキー設定値取得処理、設定処理
        /// </summary>
        /// <value>ツールチップリソースキー設定値</value>
        public string ToolTipResourceKey
        {
            get;
            set;
        }

        /// <summary>
        /// アイコンリソースキー設定値取得処理、設定処理
        /// </summary>
        /// <value>アイコンリソースキー設定値</value>
        public string IconKey
        {
            get;
            set;
        }

        /// <summary>
        /// 小アイコンリソースキー設定値取得処理、設定処理
        /// </summary>
        /// <value>小アイコンリソースキー設定値</value>
        public string SmallIconKey
        {
            get;
            set;
        }

        /// <summary>
        /// 大アイコンリソースキー設定値取得処理、設定処理
        /// </summary>
        /// <value>大アコンリソースキー設定値</value>
        public string LargeIconKey
        {
            get;
            set;
        }

        /// <summary>
        /// デバッグ向け文字列情報取得処理
        /// </summary>
        /// <returns>文字列情報</returns>
        public override string ToString()
        {
            // A space precedes each label. Null strings and a null AttributeValue append nothing,
            // so the next label follows directly.
            StringBuilder buffer = new System.Text.StringBuilder();
            // base.ToString() is object.ToString here, which yields the full type name.
            buffer.Append("Base: ").Append(base.ToString());
            buffer.Append(" AlternativeKind: ").Append(this.AlternativeKind);
            // AttributeValue converts to object for Append, so a null value adds no text and a set
            // value adds its number.
            buffer.Append(" AttributeValue: ").Append(this.AttributeValue);
            // The boxed enum's ToString gives the member name, for example None or OneUp, rather
            // than the underlying number.
            buffer.Append(" PaperOrient: ").Append(this.PaperOrient);
            buffer.Append(" PageLayout: ").Append(this.PageLayout);
            buffer.Append(" Folding: ").Append(this.Folding);
            buffer.Append(" OutputOffset: ").Append(this.OutputOffset);
            buffer.Append(" OutputRotate: ").Append(this.OutputRotate);
            buffer.Append(" ResourceKey: ").Append(this.ResourceKey);
            buffer.Append(" ShortNameResourceKey: ").Append(this.ShortNameResourceKey);
            buffer.Append(" LongNameResourceKey: ").Append(this.LongNameResourceKey);
            buffer.Append(" ReadingResourceKey: ").Append(this.ReadingResourceKey);
            buffer.Append(" ToolTipResourceKey: ").Append(this.ToolTipResourceKey);
            buffer.Append(" IconKey: ").Append(this.IconKey);
            buffer.Append(" SmallIconKey: ").Append(this.SmallIconKey);
            buffer.Append(" LargeIconKey: ").Append(this.LargeIconKey);

            // One line of text; nothing in this method throws for null properties.
            return buffer.ToString();
        }
    }
}
