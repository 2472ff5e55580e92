/*
 * Declares enums shared by the facade utilities: the kind of resource an alternative item reads,
 * such as a name variant, tool tip or icon key, and a set of fixed print settings stored as bits.
 */
using System.Xml.Serialization;

namespace Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent.Facade.Utility
{
    /// <summary>
    /// 代替リソースの種別
    /// </summary>
    public enum DtAlternativeResourceKind
    {
        /// <summary>リソース情報が読み込まれていないことを表す種別</summary>
        None,
        /// <summary>通常の表示に使用するリソース情報（標準格納先）</summary>
        ResourceKey,
        /// <summary>短縮表記の表示に使用するリソース情報</summary>
        ShortNameResourceKey,
        /// <summary>詳細表記の表示に使用するリソース情報</summary>
        LongNameResourceKey,
        /// <summary>読み仮名の表示に使用するリソース情報</summary>
        ReadingResourceKey,
        /// <summary>ツール ヒントの表示に使用するリソース情報</summary>
        ToolTipResourceKey,
        /// <summary>アイコン画像の表示に使用するリソース情報（標準格納先）</summary>
        IconKey,
        /// <summary>アイコン画像の表示に使用するリソース情報</summary>
        SmallIconKey,
        /// <summary>アイコン画像の表示に使用するリソース情報</summary>
        LargeIconKey,
    }

    /// <summary>
    /// Each setting gets its own bit through shifts 0 to 5, so values combine with |; for example
    /// PaperOrient | PrintStyle is 5. Without a Flags attribute, ToString on such a combination
    /// returns the number "5".
    /// </summary>
    internal enum DtUseFixedPrintSettingsFlag
    {
        None = 0,//何もなし
        PaperOrient = 1 << 0,
        PageLayout = 1 << 1,
        PrintStyle = 1 << 2,
        Folding = 1 << 3,
        OutputOffset = 1 << 4,
        OutputRotate = 1 << 5,
    }
}
