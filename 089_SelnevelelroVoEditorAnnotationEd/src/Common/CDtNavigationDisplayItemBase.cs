/*
 * Wraps one required source object for a navigation list entry, together with an optional list of
 * child entries. The child list starts as null and nothing here fills it, so DetailItems returns
 * null and CanDetailExpand is false until a derived class assigns m_detailItems.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.CommonUI.MVVMToolKit;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    /// <summary>
    ///　ナビゲーションの表示アイテム用元データと子要素候補データと子要素表示フラグ
    /// </summary>
    /// <typeparam name="TSource">元データの型</typeparam>
    internal class CDtNavigationDisplayItemBase<TSource>
        : CDtViewModelBase
    {
        /// <summary>
        /// ナビゲーションのItem一覧
        /// </summary>
        protected IList<CDtNavigationDisplayItemBase<TSource>> m_detailItems;

        /// <summary>
        /// 元データへのアクセス
        /// </summary>
        public TSource SourceItem
        {
            get;
            private set;
        }

        /// <summary>
        /// ナビゲーションのItem一覧。無い場合はnullを返す
        /// </summary>
        public IEnumerable<CDtNavigationDisplayItemBase<TSource>> DetailItems
        {
            get
            {
                // The list itself is returned, typed as IEnumerable, so later changes a derived
                // class makes to it show through.
                return m_detailItems;
            }
        }

        /// <summary>
        /// 詳細ボタン表示制御に使用
        /// </summary>
        public Boolean CanDetailExpand
        {
            get
            {
                return m_detailItems != null;
            }
        }

        /// <summary>
        /// Item生成に必要な情報がない場合は作成をすることが無いようにdefaultコンストラクタを利用不可にする
        /// </summary>
        private CDtNavigationDisplayItemBase()
        { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_source">元データ</param>
        public CDtNavigationDisplayItemBase(TSource i_source)
        {
            // For a value-type TSource this check never fires; for reference types it rejects
            // null, and since SourceItem is set only here it is never null afterwards.
            if (i_source == null)
            {
                throw new ArgumentNullException("i_source");
            }
            SourceItem = i_source;
            m_detailItems = null;
        }
    }
}
