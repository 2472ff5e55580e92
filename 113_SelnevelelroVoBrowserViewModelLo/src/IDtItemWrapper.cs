namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using System;
    using System.Collections.Generic;
    using Selnevel.elroVo.Common.Data;

    /// <summary>
    /// ライブラリのアイテム (ファイル・フォルダ) を包む表示アイテム
    /// </summary>
    public interface IDtItemWrapper
    {
        /// <summary>
        /// アイテム
        /// </summary>
        CDtItem Item { get; }

        /// <summary>
        /// 作成者
        /// </summary>
        string Author { get; }

        /// <summary>
        /// 作成日時
        /// </summary>
        DateTime Created { get; }

        /// <summary>
        /// 更新者
        /// </summary>
        string Editor { get; }

        /// <summary>
        /// 更新日時
        /// </summary>
        DateTime Modified { get; }

        /// <summary>
        /// バージョン
        /// </summary>
        string Version { get; }

        /// <summary>
        /// 拡張プロパティ
        /// </summary>
        IList<CDtItemProperty> ExtendProperties { get; }

        /// <summary>
        /// Therefore のアイテムか否か
        /// </summary>
        bool IsThereforeItem { get; }

        /// <summary>
        /// 拡張プロパティを更新する。
        /// </summary>
        /// <param name="data">拡張プロパティを取得したアイテム</param>
        void UpdateExtendProperties(CDtItem data);
    }
}
