/*
 * An ObservableCollection that mutes CollectionChanged while a shared
 * CDtPropertyChangedEventController has FirePropertyChangeFlag false. Changes are still applied to
 * the items during that time, and each one is recorded. Flag changes arrive through
 * ReceiveWeakEvent from PropertyChangedEventManager. When the flag turns false, the current items
 * are snapshotted into _stockList. When it turns true and operations were recorded, the items are
 * rebuilt from the snapshot with notifications blocked, and the recorded operations are replayed
 * with notifications enabled, so listeners receive the same sequence of changes afterwards. Only
 * OnCollectionChanged is filtered; PropertyChanged for Count and the indexer is not.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// 見積テーブル一括コントロール用にObservableCollectionを拡張
    /// </summary>
    /// <typeparam name="T">要素の型</typeparam>
    public class CDtObservableCollection<T> : ObservableCollection<T>, IWeakEventListener
    {
        #region 格納データ判定フラグ

        /// <summary>
        /// 格納データ判定フラグ
        /// </summary>
        private Boolean _blockFireCollectionChangedNotify = false;

        #endregion

        #region 格納データ判定時の格納データ制御クラス

        /// <summary>
        /// 格納データ判定時の格納データ制御クラス
        /// </summary>
        private class Data
        {
            /// <summary>
            /// インスタンスを初期化する
            /// </summary>
            public Data(CDtObservableCollection<T>.Function i_function, Int32 i_old, Int32 i_new)
            {
                // One recorded operation: Function says which base method to replay, and Old and
                // New are the indices it uses. Item is set only by the constructor that takes one
                // and keeps its default otherwise.
                Function = i_function;
                Old = i_old;
                New = i_new;
            }

            /// <summary>
            /// インスタンスを初期化する
            /// </summary>
            public Data(CDtObservableCollection<T>.Function i_function, Int32 i_old, Int32 i_new, T i_item)
            {
                Function = i_function;
                Old = i_old;
                New = i_new;
                Item = i_item;
            }

            /// <summary>
            /// 関数種別
            /// </summary>
            public CDtObservableCollection<T>.Function Function { get; set; }

            /// <summary>
            /// 古いインデックス
            /// </summary>
            public Int32 Old { get; set; }

            /// <summary>            
            /// 新しいインデックス
            /// </summary>
            public Int32 New { get; set; }

            /// <summary>
            /// 追加項目
            /// </summary>
            public T Item { get; set; }
        }

        #endregion

        #region 格納データ判定時の格納する実行関数種別

        /// <summary>
        /// 格納データ判定時の格納する実行関数種別
        /// </summary>
        private enum Function
        {
            /// <summary>
            /// なし
            /// </summary>
            None,

            /// <summary>
            /// インデックスの位置にある項目が、指定された項目に置き換わる
            /// </summary>
            SetItem,

            /// <summary>
            /// 項目は、指定されたインデックスの位置に挿入
            /// </summary>
            InsertItem,

            /// <summary>
            /// 項目を、指定されたインデックスの位置で削除
            /// </summary>
            RemoveItem,

            /// <summary>
            /// 明示的に項目を移動
            /// </summary>
            MoveItem,

            /// <summary>
            /// すべての項目を削除し、カスタム処理を実行して、再設定
            /// </summary>
            ClearItems,
        }

        #endregion

        #region 格納データ判定時の格納データリスト

        /// <summary>
        /// 格納データ判定時の格納データリスト
        /// </summary>
        private List<CDtObservableCollection<T>.Data> _nonFireData = new List<CDtObservableCollection<T>.Data>();

        #endregion

        #region コントローラ

        /// <summary>
        /// プロパティ変更可能推移フラグで、CollectionChangedをコントロールするコントローラ
        /// </summary>
        private CDtPropertyChangedEventController _controller;

        #endregion

        #region 格納対象データ

        /// <summary>
        /// 格納対象データ
        /// </summary>
        private IList<T> _stockList = new List<T>();

        #endregion

        #region コンストラクタ

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtObservableCollection()
            : base()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_controller">変更制御コントローラ</param>
        /// <param name="i_list">初期状態から入っているデータリスト</param>
        public CDtObservableCollection(CDtPropertyChangedEventController i_controller, IList<T> i_list)
            : base(i_list)
        {
            // A null controller is rejected because every override reads its
            // FirePropertyChangeFlag.
            if (i_controller == null)
            {
                throw new ArgumentNullException("i_controller");
            }
            // _stockList holds a copy of the caller's list until suppression starts and replaces it
            // with a fresh snapshot, so the Clear after a replay leaves the caller's list intact.
            this._stockList = new List<T>(i_list);
            // The _stockList copy means the Clear after a replay does not touch the caller's list.
            this._controller = i_controller;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_controller">変更制御コントローラ</param>
        public CDtObservableCollection(CDtPropertyChangedEventController i_controller)
            : base()
        {
            if (i_controller == null)
            {
                throw new ArgumentNullException("i_controller");
            }
            this._controller = i_controller;
        }

        #endregion

        #region プロパティ変更可能推移フラグ反映時処理

        /// <summary>
        /// プロパティ変更可能推移フラグ反映時の処理
        /// </summary>
        /// <param name="i_firePropertyChangeFlag">プロパティ変更可能推移フラグ</param>
        private void setFirePropertyChangeEvent(Boolean i_firePropertyChangeFlag)
        {
            // Example: items [A,B], flag goes false, and the snapshot is [A,B]. Then
            // InsertItem(1,C) is applied without notification and recorded, giving [A,C,B]. When
            // the flag goes true, the items are cleared and refilled to [A,B] with events blocked.
            // The replayed InsertItem(1,C) then fires one Add event, ending at [A,C,B].
            if (i_firePropertyChangeFlag)
            {
                // With nothing recorded, the items already match and no rebuild happens.
                if (this._nonFireData.Count > 0)
                {
                    // リストをクリアし、格納対象データをリストに格納
                    this._blockFireCollectionChangedNotify = true;
                    // The base methods are called directly, so these rebuild steps are not
                    // recorded again; _blockFireCollectionChangedNotify hides their events.
                    base.ClearItems();

                    for (int index = 0; index < this._stockList.Count; index++)
                    {
                        base.InsertItem(index, this._stockList[index]);
                    }
                    this._blockFireCollectionChangedNotify = false;
                }

                // 格納したデータの実行
                foreach (Data data in this._nonFireData)
                {
                    switch (data.Function)
                    {
                        case Function.SetItem:
                            base.SetItem(data.New, data.Item);
                            break;
                        case Function.InsertItem:
                            base.InsertItem(data.New, data.Item);
                            break;
                        case Function.MoveItem:
                            base.MoveItem(data.Old, data.New);
                            break;
                        case Function.ClearItems:
                            base.ClearItems();
                            break;
                        case Function.RemoveItem:
                            base.RemoveItem(data.Old);
                            break;
                    }
                }

                this._stockList.Clear();
            }
            else
            {
                // 格納対象データを現在のリストから取得
                this._stockList = new List<T>(this);
            }
            // Recorded operations are discarded in both branches: after a replay, and when
            // suppression starts, so each suppression period begins with an empty log.
            this._nonFireData.Clear();
        }

        #endregion

        #region オーバーライドメソッド

        #region CollectionChanged

        /// <summary>
        /// コレクションが変更された場合に CollectionChanged イベントを発生させる
        /// </summary>
        /// <param name="e">NotifyCollectionChangedEventArgs.CollectionChanged イベント（イベント）に関連付けられているデータ</param>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Events pass only when no silent rebuild is in progress and the controller currently
            // allows notifications.
            if (!_blockFireCollectionChangedNotify && this._controller.FirePropertyChangeFlag)
            {
                base.OnCollectionChanged(e);
            }
        }

        #endregion

        #region イベント解除に使用される受信メソッドを実装

        /// <summary>
        /// イベント解除に使用される受信メソッドを実装
        /// </summary>
        /// <param name="managerType">中継者の型</param>
        /// <param name="sender">受信側</param>
        /// <param name="e">イベントの情報</param>
        /// <returns>true, その他の場合は false</returns>
        public Boolean ReceiveWeakEvent(Type managerType, Object sender, EventArgs e)
        {
            Boolean recived = false;
            // プロパティの変更
            if (managerType == typeof(PropertyChangedEventManager))
            {
                CDtPropertyChangedEventController stack = sender as CDtPropertyChangedEventController;
                this.setFirePropertyChangeEvent(stack.FirePropertyChangeFlag);
                recived = true;
            }

            return recived;
        }

        #endregion

        #region SetItem

        /// <summary>
        /// インデックスの位置にある項目を、指定した項目で置き換える
        /// </summary>
        /// <param name="index">置換項目を格納するインデックス</param>
        /// <param name="item">置換する値</param>
        protected override void SetItem(Int32 index, T item)
        {
            // Recorded only while muted, with the target index in New. The change is applied
            // immediately either way, so readers see the new contents at once.
            if (!this._controller.FirePropertyChangeFlag)
            {
                this._nonFireData.Add(
                    new Data(CDtObservableCollection<T>.Function.SetItem, 0, index, item));
            }
            base.SetItem(index, item);
        }

        #endregion

        #region InsertItem

        /// <summary>
        /// 項目を、コレクション内の指定したインデックスの位置に挿入
        /// </summary>
        /// <param name="index">項目を挿入する位置</param>
        /// <param name="item">挿入する項目</param>
        protected override void InsertItem(Int32 index, T item)
        {
            if (!this._controller.FirePropertyChangeFlag)
            {
                this._nonFireData.Add(
                    new Data(CDtObservableCollection<T>.Function.InsertItem, 0, index, item));
            }
            base.InsertItem(index, item);
        }

        #endregion

        #region RemoveItem

        /// <summary>
        /// 項目をコレクション内の指定したインデックスの位置から削除
        /// </summary>
        /// <param name="index">削除する項目のインデックス</param>
        protected override void RemoveItem(Int32 index)
        {
            // RemoveItem stores its index in Old, and the replay reads it from there.
            if (!this._controller.FirePropertyChangeFlag)
            {
                this._nonFireData.Add(
                    new Data(CDtObservableCollection<T>.Function.RemoveItem, index, 0));
            }
            base.RemoveItem(index);
        }

        #endregion

        #region MoveItem

        /// <summary>
        /// 明示的に項目を移動する
        /// </summary>
        /// <param name="oldIndex">移動する項目の古いインデックス</param>
        /// <param name="newIndex">項目の新しいインデックス</param>
        protected override void MoveItem(Int32 oldIndex, Int32 newIndex)
        {
            // Both indices are kept so the replay moves the same positions.
            if (!this._controller.FirePropertyChangeFlag)
            {
                this._nonFireData.Add(
                    new Data(CDtObservableCollection<T>.Function.MoveItem, oldIndex, newIndex));
            }
            base.MoveItem(oldIndex, newIndex);
        }

        #endregion

        #region ClearItems

        /// <summary>
        /// すべての要素を削除する
        /// </summary>
        protected override void ClearItems()
        {
            if (!this._controller.FirePropertyChangeFlag)
            {
                // A recorded clear replays as a base clear, so operations recorded after it
                // rebuild from empty.
                this._nonFireData.Add(
                    new Data(CDtObservableCollection<T>.Function.ClearItems, 0, 0));
            }
            base.ClearItems();
        }

        #endregion

        #endregion
    }
}
