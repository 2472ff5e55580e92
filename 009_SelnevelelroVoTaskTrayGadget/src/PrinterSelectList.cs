/*
 * Keeps the two lists behind a printer picker, available and selected, for one driver kind: a Fax
 * instance lists only fax drivers, and any other instance lists every non-fax driver.
 * SetPrinterList fills the available list from the given data sets, skipping printers already
 * selected, and adopts the caller's selected collection as its own. AddPrinterItem and
 * RemovePrinterItem then move one entry between the lists. Printer names are compared
 * case-insensitively, so a name never ends up in the destination list twice.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// 共通プリンタ選択リストクラス
    /// </summary>
    internal class PrinterSelectList : INotifyPropertyChanged
    {
        #region メンバ変数
        ///<summary>ドライバー種別</summary>
        private DriverType m_type;
        ///<summary>追加対象アイテム</summary>
        private CDtPrinterData m_addTarget;
        ///<summary>削除対象アイテム</summary>
        private CDtPrinterData m_removeTarget;
        ///<summary>プリンタリスト</summary>
        private ObservableCollection<CDtPrinterData> m_printerList;
        ///<summary>選択済みプリンタリスト</summary>
        private ObservableCollection<CDtPrinterData> m_selectedPrinterList;
        #endregion

        #region プロパティ
        /// <summary>プリンタリスト</summary>
        public ObservableCollection<CDtPrinterData> PrinterList
        { get { return m_printerList; } }

        /// <summary>選択済みプリンタリスト</summary>
        public ObservableCollection<CDtPrinterData> SelectedPrinterList
        { get { return m_selectedPrinterList; } }

        /// <summary>追加対象アイテム</summary>
        public CDtPrinterData AddTarget
        {
            get { return m_addTarget; }
            set
            {
                m_addTarget = value;
                OnPropertyChanged("AddTarget");
            }
        }
        /// <summary>削除対象アイテム</summary>
        public CDtPrinterData RemoveTarget
        {
            get { return m_removeTarget; }
            set
            {
                m_removeTarget = value;
                OnPropertyChanged("RemoveTarget");
            }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        ///  コンストラクタ
        /// </summary>
        /// <param name="i_type">ドライバー種別</param>
        public PrinterSelectList(DriverType i_type)
        {
            // Only whether this is DriverType.Fax matters; it is read in SetPrinterList.
            m_type = i_type;

            m_printerList = new ObservableCollection<CDtPrinterData>();
            m_selectedPrinterList = new ObservableCollection<CDtPrinterData>();
        }

        #endregion

        #region メソッド
        /// <summary>
        /// プリンタリスト追加
        /// </summary>
        /// <param name="i_printData">追加するデータ</param>
        public void AddPrinterItem(CDtPrinterData i_printData)
        {
            if (null == i_printData)
            {
                return;
            }

            // The item leaves the available list before the duplicate check, so it is removed
            // there even when a printer with the same name is already selected.
            m_printerList.Remove(i_printData);
            OnPropertyChanged("PrinterList");

            // Entries with an empty or null name never match, so an item with an empty name is
            // always appended.
            var o_find = SelectedPrinterList.FirstOrDefault(x => !string.IsNullOrEmpty(x.PrinterName) && x.PrinterName.Equals(i_printData.PrinterName, StringComparison.OrdinalIgnoreCase));
            if (null != o_find)
            {
                // 選択済みプリンタに既にあるので無視する
                return;
            }

            m_selectedPrinterList.Add(i_printData);
            OnPropertyChanged("SelectedPrinterList");
        }

        /// <summary>
        /// プリンタリスト削除
        /// </summary>
        /// <param name="i_printData">削除するデータ</param>
        public void RemovePrinterItem(CDtPrinterData i_printData)
        {
            if (null == i_printData)
            {
                return;
            }
            // Mirrors AddPrinterItem: the item always leaves the selected list and returns to the
            // available list only if no entry there has the same name.
            m_selectedPrinterList.Remove(i_printData);
            OnPropertyChanged("SelectedPrinterList");

            var o_find = PrinterList.FirstOrDefault(x => !string.IsNullOrEmpty(x.PrinterName) && x.PrinterName.Equals(i_printData.PrinterName, StringComparison.OrdinalIgnoreCase));
            if (null != o_find)
            {
                // 選択前プリンタに既にあるので無視する
                return;
            }

            m_printerList.Add(i_printData);
            OnPropertyChanged("PrinterList");
        }

        /// <summary>
        /// プリンタリストを設定する
        /// </summary>
        /// <param name="i_printDataSetCollection">プリンタリスト</param>
        /// <param name="i_selectedPrinterList">選択済みプリンタリスト</param>
        public void SetPrinterList(System.Collections.Generic.IList<CDtPrinterDataSet> i_printDataSetCollection, ObservableCollection<CDtPrinterData> i_selectedPrinterList)
        {
            // A null or empty input returns before the selected list is replaced, so both lists
            // stay as they were.
            if (null == i_printDataSetCollection)
            {
                return;
            }

            if (0 == i_printDataSetCollection.Count)
            {
                return;
            }

            // Entries are appended to the existing available list; it is not cleared here.
            foreach (var o_data in i_printDataSetCollection)
            {
                foreach (var o_printerData in o_data.PrinterDataCollection)
                {
                    //　呼び出し元の機能の都合でドライバ種別
                    //　オーバーレイ から 共通プリンタの
                    //　種別 をまとめて取得している
                    //　型違いのドライバが選択されているはずなので
                    //　振り分け
                    var o_find = i_selectedPrinterList.FirstOrDefault(x => !string.IsNullOrEmpty(x.PrinterName) && x.PrinterName.Equals(o_printerData.PrinterName, StringComparison.OrdinalIgnoreCase));
                    // A printer whose name is already in the caller's selected list is left out of
                    // the available list.
                    if (i_selectedPrinterList.Count > 0 && null != o_find)
                    {
                        // 選択済みのプリンタは登録しない
                        continue;
                    }

                    // For example, a non-Fax instance given a printer driver and a Fax driver
                    // lists only the printer; a Fax instance given the same input lists only the
                    // Fax driver.
                    if (DriverType.Fax == m_type)
                    {
                        if (DriverType.Fax == o_printerData.DriverType)
                        {
                            m_printerList.Add(o_printerData);
                        }
                    }
                    else if (DriverType.Fax != o_printerData.DriverType)
                    {
                        m_printerList.Add(o_printerData);
                    }
                }
            }

            // The caller's collection instance is adopted, so later Add/Remove calls change that
            // same collection.
            m_selectedPrinterList = i_selectedPrinterList;
            OnPropertyChanged("PrinterList");
            OnPropertyChanged("SelectedPrinterList");
        }


        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string i_propertyName)
        {
            var SetPrinterList_EventListeners = PropertyChanged;
            if (null != SetPrinterList_EventListeners)
            {
                SetPrinterList_EventListeners(this, new PropertyChangedEventArgs(i_propertyName));
            }
        }
    }
}
