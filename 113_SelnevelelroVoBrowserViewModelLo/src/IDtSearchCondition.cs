using System;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// 検索条件 (かんたん検索・しぼりこみ検索) のインターフェイス。
    /// <see cref="CDtSearchConditionFactory"/> が生成し、<see cref="CDtSearchPlugInManager"/> が検索に使う。
    /// </summary>
    [CLSCompliant(false)]
    public interface IDtSearchCondition
    {
        /// <summary>
        /// 検索するキャビネット
        /// </summary>
        CDtCabinet Cabinet { get; }

        /// <summary>
        /// ID
        /// </summary>
        string ID { get; }

        /// <summary>
        /// 検索条件名
        /// </summary>
        string SearchConditionName { get; }

        /// <summary>
        /// 検索対象ライブラリアドレス情報
        /// </summary>
        string Location { get; }

        /// <summary>
        /// 検索条件を作成したアドレスパス
        /// </summary>
        string AddressBar { get; }

        /// <summary>
        /// 更新日時
        /// </summary>
        DateTime LastDateTime { get; }

        /// <summary>
        /// 文書管理の検索メソッドに渡す検索条件に変換します。
        /// </summary>
        /// <returns>検索条件</returns>
        Selnevel.elroVo.Common.Data.CDtSearchCondition ToSearchData();

        /// <summary>
        /// 検索条件をログ用の文字列にします。
        /// </summary>
        /// <returns>検索条件の文字列</returns>
        string ToDumpString();
    }
}
