/*
 * Holds the state behind the fax send settings dialog: the window size, pushed to bindings through
 * PropertyChanged, the XML settings document, and two column maps that link each list view
 * header's text to a stored field name and to the header object. LoadWindowSettingFileWindowSize
 * must run first, because it creates the XML document that every later method reads.
 * LoadWindowSettingFile then builds the column maps and applies the saved column order and widths,
 * and InitializeSort replays the saved sort on each list. SaveFaxSendSetDialogSettingFile reads
 * back the size, the column layout and the sort, adds the cover page and send options, and writes
 * everything to the settings file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using System.IO;
using System.Reflection;
using Selnevel.elroVo.TaskTray.Utility;

using CCTC = System.Windows.Controls;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// 送信設定ダイアログのデータクラス
    /// </summary>
    public class CDtFaxSendSetDialogData : INotifyPropertyChanged
    {
        #region コンストラクタ
        /// <summary>
        /// FAX送信設定ダイアログのデータクラスのコンストラクタ
        /// </summary>
        /// <param name="i_faxSendSetDialog">FAX送信設定ダイアログ</param>
        public CDtFaxSendSetDialogData(CDtFaxSendSetDialog i_faxSendSetDialog)
        {
            // Only the reference is kept here; the dialog's list views and column headers are read
            // later through it, so its headers must exist by the time LoadWindowSettingFile runs.
            m_faxSendSetDialog = i_faxSendSetDialog;
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 送信設定ダイアログの幅プロパティ
        /// </summary>
        public double WindowWidth
        {
            set
            {
                m_windowWidth = value;
                // Every set raises PropertyChanged, even when the value is unchanged, so bound
                // window size follows each assignment.
                this.OnPropertyChanged("WindowWidth");
            }
            get
            {
                return m_windowWidth;
            }
        }

        /// <summary>
        /// 送信設定ダイアログの高さプロパティ
        /// </summary>
        public double WindowHeight
        {
            set
            {
                m_windowHeight = value;
                this.OnPropertyChanged("WindowHeight");
            }
            get
            {
                return m_windowHeight;
            }
        }

        /// <summary>
        /// 送信設定ダイアログのXMLプロパティ
        /// </summary>
        public CDtFaxSendSetDialogXmlDocument FaxSendSetDialogXmlDocument
        {
            set
            {
                m_faxSendSetDialogXmlDocument = value;
            }
            get
            {
                return m_faxSendSetDialogXmlDocument;
            }
        }
        #endregion

        #region private メンバ変数

        /// <summary>
        /// FAX送信設定ダイアログ
        /// </summary>
        private CDtFaxSendSetDialog m_faxSendSetDialog;

        /// <summary>
        /// 送信設定ダイアログの幅
        /// </summary>
        private double m_windowWidth;

        /// <summary>
        /// 送信設定ダイアログの高さ
        /// </summary>
        private double m_windowHeight;

        /// <summary>
        /// 送信設定ダイアログのXMLドキュメント
        /// </summary>
        private CDtFaxSendSetDialogXmlDocument m_faxSendSetDialogXmlDocument = null;

        /// <summary>
        /// リストビューと用語集のカラム情報マップ
        /// </summary>
        private List<DT_COLUMN_INFO> m_addressColumnInfo = new List<DT_COLUMN_INFO>();

        /// <summary>
        /// リストビューと用語集のカラム情報マップ
        /// </summary>
        private List<DT_COLUMN_INFO> m_recipientColumnInfo = new List<DT_COLUMN_INFO>();

        /// <summary>
        /// カラムヘッダー文字列から除去する型名の接頭辞
        /// </summary>
        private static string COLUMN_HEADER_WORD = "System.Windows.Controls.GridViewColumnHeader: ";
        #endregion

        #region メソッド
        /// <summary>
        /// ウィンドウ設定ファイルからウィンドウサイズを読込む
        /// </summary>
        internal void LoadWindowSettingFileWindowSize()
        {
            string faxSendPath = CDtFaxSendDialogConstants.FAX_SEND_SET_FILE_PATH;
            // A new document replaces any earlier one on each call; FaxSendSetDialogXmlDocument
            // stays null until this runs, so load, sort and save all depend on it.
            m_faxSendSetDialogXmlDocument = new CDtFaxSendSetDialogXmlDocument();
            try
            {
                // 設定ファイルが存在したら、読み込む
                if (File.Exists(faxSendPath))
                {
                    // SetInitialNodeData runs on every path, so properties such as WindowHeight
                    // are filled whether the file was loaded or a fresh root was made.
                    FaxSendSetDialogXmlDocument.LoadSettingFile(faxSendPath);
                    FaxSendSetDialogXmlDocument.SetInitialNodeData();
                }
                // 設定ファイルが存在しなかったら、Rootノードのみ作成して初期化
                else
                {
                    FaxSendSetDialogXmlDocument.SetNewRootNode();
                    FaxSendSetDialogXmlDocument.SetInitialNodeData();
                }
            }
            catch (CDtFaxSendSetException)
            {
                // A file that fails with CDtFaxSendSetException is treated like a missing file and
                // a fresh root is built; other exception types are not caught and propagate.
                FaxSendSetDialogXmlDocument.SetNewRootNode();
                FaxSendSetDialogXmlDocument.SetInitialNodeData();
            }

            // ウィンドウの高さ、幅を設定
            this.WindowHeight = FaxSendSetDialogXmlDocument.WindowHeight;
            // Assigning through the properties rather than the fields raises PropertyChanged for
            // both values.
            this.WindowWidth = FaxSendSetDialogXmlDocument.WindowWidth;
        }

        /// <summary>
        /// ウィンドウ設定ファイルを読込む
        /// </summary>
        internal void LoadWindowSettingFile()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Clearing first keeps a repeat call from appending a second set of entries to the
                // same lists.
                if (m_addressColumnInfo.Count != 0 || m_recipientColumnInfo.Count != 0)
                {
                    m_addressColumnInfo.Clear();
                    m_recipientColumnInfo.Clear();
                }
                // Each entry pairs the header's displayed text, used as the glossary name, with
                // the physical field name stored in the settings file and with the header object
                // used to trigger sorting. The text must equal what the column header yields once
                // COLUMN_HEADER_WORD is stripped, or getColumnName finds no match.
                m_addressColumnInfo.Add(new DT_COLUMN_INFO((string)m_faxSendSetDialog.m_addressSendToColumnHeader.Content, "DisplayName", m_faxSendSetDialog.m_addressSendToColumnHeader));
                m_addressColumnInfo.Add(new DT_COLUMN_INFO((string)m_faxSendSetDialog.m_addressFaxNumColumnHeader.Content, "FaxNumber", m_faxSendSetDialog.m_addressFaxNumColumnHeader));
                m_addressColumnInfo.Add(new DT_COLUMN_INFO((string)m_faxSendSetDialog.m_addressCommunicationModeColumnHeader.Content, "CommunicationMode", m_faxSendSetDialog.m_addressCommunicationModeColumnHeader));
                m_addressColumnInfo.Add(new DT_COLUMN_INFO((string)m_faxSendSetDialog.m_addressCompanyColumnHeader.Content, "CompanyName", m_faxSendSetDialog.m_addressCompanyColumnHeader));
                m_addressColumnInfo.Add(new DT_COLUMN_INFO((string)m_faxSendSetDialog.m_addressDepartmentColumnHeader.Content, "DepartmentName", m_faxSendSetDialog.m_addressDepartmentColumnHeader));

                m_recipientColumnInfo.Add(new DT_COLUMN_INFO((string)m_faxSendSetDialog.m_recipientSendToColumnHeader.Content, "DisplayName", m_faxSendSetDialog.m_recipientSendToColumnHeader));
                m_recipientColumnInfo.Add(new DT_COLUMN_INFO((string)m_faxSendSetDialog.m_recipientNumberColumnHeader.Content, "FaxNumber", m_faxSendSetDialog.m_recipientNumberColumnHeader));
                m_recipientColumnInfo.Add(new DT_COLUMN_INFO((string)m_faxSendSetDialog.m_recipientCommunicationModeColumnHeader.Content, "CommunicationMode", m_faxSendSetDialog.m_recipientCommunicationModeColumnHeader));
                m_recipientColumnInfo.Add(new DT_COLUMN_INFO((string)m_faxSendSetDialog.m_recipientCompanyColumnHeader.Content, "CompanyName", m_faxSendSetDialog.m_recipientCompanyColumnHeader));
                m_recipientColumnInfo.Add(new DT_COLUMN_INFO((string)m_faxSendSetDialog.m_recipientDepartmentColumnHeader.Content, "DepartmentName", m_faxSendSetDialog.m_recipientDepartmentColumnHeader));

                // The reading-name column is mapped only when both list views have that header; if
                // either is null, neither map gets it and both keep five entries.
                if (m_faxSendSetDialog.m_addressNameReadColumnHeader != null && m_faxSendSetDialog.m_recipientNameReadColumnHeader != null)
                {
                    m_addressColumnInfo.Add(new DT_COLUMN_INFO((string)m_faxSendSetDialog.m_addressNameReadColumnHeader.Content, "DisplayNameRead", m_faxSendSetDialog.m_addressNameReadColumnHeader));
                    m_recipientColumnInfo.Add(new DT_COLUMN_INFO((string)m_faxSendSetDialog.m_recipientNameReadColumnHeader.Content, "DisplayNameRead", m_faxSendSetDialog.m_recipientNameReadColumnHeader));
                }

                // The saved header lists come from the document loaded by
                // LoadWindowSettingFileWindowSize; each list view is matched only against its own
                // column map.
                updateListView(m_faxSendSetDialog.m_addressListView, FaxSendSetDialogXmlDocument.AddressHeaderList, m_addressColumnInfo);
                updateListView(m_faxSendSetDialog.m_recipientListView, FaxSendSetDialogXmlDocument.RecipientHeaderList, m_recipientColumnInfo);
            }
            catch (DirectoryNotFoundException)
            {
                // A missing directory or file ends the method quietly, leaving the columns in
                // whatever state they reached; the finally block still logs the method's end.
                return;
            }
            catch (FileNotFoundException)
            {
                return;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }

        }

        /// <summary>
        /// FAX送信設定ダイアログの情報を設定ファイルに保存する
        /// </summary>
        /// <param name="i_outputFaxSendInfo">送信画面の出力情報</param>
        /// <param name="i_abkFilePath">abkファイルパス</param>
        /// <param name="i_addressBookLastSelectIndex">宛先表最終更新のインデックス</param>
        /// <exception cref="CDtFaxSendSetException">送信設定情報ファイルの保存に失敗した場合</exception>
        internal void SaveFaxSendSetDialogSettingFile(CDtFaxSendInfo i_outputFaxSendInfo, String i_abkFilePath, Int32 i_addressBookLastSelectIndex)
        {
            // This overload passes an empty string, so a save made through it sets SelectSheetName
            // to empty.
            SaveFaxSendSetDialogSettingFile(i_outputFaxSendInfo, i_abkFilePath, string.Empty, i_addressBookLastSelectIndex);
        }

        /// <summary>
        /// FAX送信設定ダイアログの情報を設定ファイルに保存する
        /// </summary>
        /// <param name="i_outputFaxSendInfo">送信画面の出力情報</param>
        /// <param name="i_abkFilePath">abkファイルパス</param>
        /// <param name="i_selectSheetname">選択しているシート名</param>
        /// <param name="i_addressBookLastSelectIndex">宛先表最終更新のインデックス</param>
        /// <exception cref="CDtFaxSendSetException">送信設定情報ファイルの保存に失敗した場合</exception>
        internal void SaveFaxSendSetDialogSettingFile(CDtFaxSendInfo i_outputFaxSendInfo, String i_abkFilePath, string i_selectSheetname, Int32 i_addressBookLastSelectIndex)
        {
            try
            {
                // Locking the instance keeps two saves from interleaving their property writes and
                // file writes on the same document.
                lock (this)
                {
                    CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                    // 設定ファイル名
                    string faxSendPath = CDtFaxSendDialogConstants.FAX_SEND_SET_FILE_PATH;
                    // フォルダ作成
                    DirectoryInfo parentFolder = Directory.GetParent(faxSendPath);
                    // The parent folder is created on first save so that SaveWindowXmlDocument has
                    // a place to write.
                    if (!Directory.Exists(parentFolder.FullName))
                    {
                        Directory.CreateDirectory(parentFolder.FullName);
                    }

                    // XMLドキュメントクラスにプロパティを設定
                    this.FaxSendSetDialogXmlDocument.WindowHeight = this.WindowHeight;
                    // The size comes from the bound properties, so a window resized by the user is
                    // saved at its current size.
                    this.FaxSendSetDialogXmlDocument.WindowWidth = this.WindowWidth;
                    this.FaxSendSetDialogXmlDocument.AbkFilePath = i_abkFilePath;
                    this.FaxSendSetDialogXmlDocument.SelectSheetName = i_selectSheetname;
                    this.FaxSendSetDialogXmlDocument.AddressBookLastSelectIndex = i_addressBookLastSelectIndex;
                    // FAXカバーページ情報を設定
                    CDtFaxCoverPageInfo faxCoverPageInfo = i_outputFaxSendInfo.FaxCoverPage.GetFaxCoverPageInfo();
                    this.FaxSendSetDialogXmlDocument.TemplateName = faxCoverPageInfo.TemplateName;
                    this.FaxSendSetDialogXmlDocument.FaxDescriptionMask = faxCoverPageInfo.FaxDescriptionMask;
                    this.FaxSendSetDialogXmlDocument.FromName = faxCoverPageInfo.FromName;
                    // The sender number is taken from FromNumberEx, not from a plain number
                    // property.
                    this.FaxSendSetDialogXmlDocument.FromNumber = faxCoverPageInfo.FromNumberEx;
                    this.FaxSendSetDialogXmlDocument.FromCompany = faxCoverPageInfo.FromCompany;
                    this.FaxSendSetDialogXmlDocument.FromDepartment = faxCoverPageInfo.FromDepartment;
                    this.FaxSendSetDialogXmlDocument.Comment = faxCoverPageInfo.Comment;
                    this.FaxSendSetDialogXmlDocument.SearchWord = i_outputFaxSendInfo.SearchWord;
                    this.FaxSendSetDialogXmlDocument.PrefixNumber = i_outputFaxSendInfo.PrefixNumber;
                    this.FaxSendSetDialogXmlDocument.SelectedLineTable = i_outputFaxSendInfo.SelectedLineTable;
                    // Column entries are recorded in current on-screen order with their rendered
                    // widths and sort state, which LoadWindowSettingFile and InitializeSort later
                    // restore.
                    this.FaxSendSetDialogXmlDocument.AddressHeaderList = getListViewHeader(m_faxSendSetDialog.m_addressListView, m_addressColumnInfo);
                    this.FaxSendSetDialogXmlDocument.RecipientHeaderList = getListViewHeader(m_faxSendSetDialog.m_recipientListView, m_recipientColumnInfo);
                    this.FaxSendSetDialogXmlDocument.EmailNotify = i_outputFaxSendInfo.FaxSendDetailSetInfo.FaxConfirmationEnabled;
                    this.FaxSendSetDialogXmlDocument.EmailNotifyType = i_outputFaxSendInfo.FaxSendDetailSetInfo.FaxConfirmationMode;
                    this.FaxSendSetDialogXmlDocument.EmailAddress = i_outputFaxSendInfo.FaxSendDetailSetInfo.FaxConfirmationAddress;


                    //XMLノードにプロパティをセットする
                    this.FaxSendSetDialogXmlDocument.SavePropertyDataToXmlNodes();

                    //XMLファイル保存
                    this.FaxSendSetDialogXmlDocument.SaveWindowXmlDocument(faxSendPath);
                }
            }
            catch (Exception ex)
            {
                // Any failure, from folder creation to a missing cover page, is rethrown as
                // CDtFaxSendSetException with the original kept as the inner exception.
                throw new CDtFaxSendSetException("XML設定ファイル保存時にエラーが発生しました。", ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// リストビューのソートを初期化する
        /// </summary>
        internal void InitializeSort()
        {
            // Run this after LoadWindowSettingFile: the header objects are looked up in the column
            // maps, and with empty maps none is found and no sort is applied.
            initializeSort(m_faxSendSetDialog.m_addressListView, FaxSendSetDialogXmlDocument.AddressHeaderList, m_addressColumnInfo);
            initializeSort(m_faxSendSetDialog.m_recipientListView, FaxSendSetDialogXmlDocument.RecipientHeaderList, m_recipientColumnInfo);
        }
        #endregion

        #region リストビュー関連
        /// <summary>
        /// リストビューを更新する。
        /// </summary>
        /// <param name="i_listView">リストビュー</param>
        /// <param name="i_columnInfo">列情報</param>
        /// <param name="i_list">送信先リスト</param>
        private static void updateListView(ListView i_listView, IList<CDtFaxSendSetDialogListViewData> i_list, IList<DT_COLUMN_INFO> i_columnInfo)
        {
            IList<GridViewColumn> sortedGridViewColumnList = new List<GridViewColumn>();
            GridView currentView = i_listView.View as GridView;
            // The saved layout is applied only when the saved entry count equals the current
            // column count; for example, five saved entries against six columns leave order and
            // widths untouched.
            if (i_list.Count == currentView.Columns.Count)
            {
                // First pass walks the saved entries in saved order, finds the column whose mapped
                // name matches, gives it the saved width and collects it, so the collected list
                // holds columns in saved order.
                foreach (CDtFaxSendSetDialogListViewData data in i_list)
                {
                    foreach (GridViewColumn column in currentView.Columns)
                    {
                        // A GridViewColumnHeader's ToString returns its type name and content;
                        // stripping the prefix leaves the header text, which is then mapped to its
                        // physical name.
                        string currentColumnName = column.Header.ToString().Replace(COLUMN_HEADER_WORD, string.Empty);
                        if (getColumnName(i_columnInfo, currentColumnName).Equals(data.ColumnName))
                        {
                            column.Width = data.Width;
                            sortedGridViewColumnList.Add(column);
                            break;
                        }
                    }
                }
                
                // Second pass moves each collected column to the position given by index. Example:
                // columns A, B, C with saved order C, A, B; C moves from 2 to 0 giving C, A, B,
                // then A and B are already at 1 and 2.
                int index = 0;
                foreach (GridViewColumn sortedGridViewColumn in sortedGridViewColumnList)
                {
                    for (int i = 0; i < currentView.Columns.Count; i++)
                    {
                        if (sortedGridViewColumn.Equals(currentView.Columns[i]))
                        {
                            currentView.Columns.Move(i, index);
                            break;
                        }
                    }
                    ++index;
                }
            }
        }

        /// <summary>
        /// リストビューからソートに必要なヘッダー情報を取得
        /// </summary>
        /// <param name="i_listView">ソート情報を保持したいリストビュー</param>
        /// <param name="i_columnInfo">列情報</param>
        /// <returns>要素リスト</returns>
        private static IList<CDtFaxSendSetDialogListViewData> getListViewHeader(ListView i_listView, IList<DT_COLUMN_INFO> i_columnInfo)
        {
            IList<CDtFaxSendSetDialogListViewData> outputList = new List<CDtFaxSendSetDialogListViewData>();
            // A view that is not a GridView yields an empty list, so nothing about that list view
            // is saved.
            GridView currentView = i_listView.View as GridView;
            if (currentView != null)
            {
                // The sorted column is reported by header text and is translated to its physical
                // name so it can be compared with each column's mapped name below.
                string sortedColumnName = CDtFaxSendDialogCommon.GetSortColumnName(i_listView);
                string glossaryColumnName = getColumnName(i_columnInfo, sortedColumnName);
                ListSortDirection sortDirection = CDtFaxSendDialogCommon.GetSortDirection(i_listView);
                for (int i = 0; i < currentView.Columns.Count; i++)
                {
                    CDtFaxSendSetDialogListViewData outputData = new CDtFaxSendSetDialogListViewData();
                    // ActualWidth is the rendered width, so auto-sized columns are saved at their
                    // displayed size rather than as unset.
                    outputData.Width = currentView.Columns[i].ActualWidth;
                    sortedColumnName = currentView.Columns[i].Header.ToString().Replace(COLUMN_HEADER_WORD, string.Empty);
                    outputData.ColumnName = getColumnName(i_columnInfo, sortedColumnName);
                    if (outputData.ColumnName.Equals(glossaryColumnName, StringComparison.OrdinalIgnoreCase))
                    {
                        // Ascending is 0 and Descending is 1 in ListSortDirection, so the sorted
                        // column stores 1 or 2; every other column keeps the default 0.
                        outputData.SortType = (int)sortDirection + 1;
                    }
                    outputList.Add(outputData);
                }
            }
            return outputList;
        }

        /// <summary>
        /// リストビューのソートを初期化する
        /// </summary>
        /// <param name="i_listView">ソート情報を保持したいリストビュー</param>
        /// <param name="i_listViewDataList">ソートに必要な情報（カラム名を物理名に変換したもの）</param>
        /// <param name="i_columnInfo">列情報</param>
        private static void initializeSort(ListView i_listView, IList<CDtFaxSendSetDialogListViewData> i_listViewDataList, IList<DT_COLUMN_INFO> i_columnInfo)
        {
            GridViewColumnHeader sortedColumnHeader = null;
            int sortType = 0;

            GridView currentView = i_listView.View as GridView;
            // Same count guard as updateListView: a saved list that does not match the column
            // count restores no sort.
            if (i_listViewDataList.Count == currentView.Columns.Count)
            {
                // ソート対象のカラムを特定
                foreach (CDtFaxSendSetDialogListViewData data in i_listViewDataList)
                {
                    // Only the first entry with a positive SortType is used; a later one is
                    // ignored.
                    if (data.SortType > 0)
                    {
                        sortedColumnHeader = getGridViewColumnHeader(i_columnInfo, data.ColumnName);
                        sortType = data.SortType;
                        break;
                    }
                }
                // カラムソート方向を設定
                if (sortedColumnHeader != null)
                {
                    // The stored value is the number of times the header's sort is triggered: 1
                    // triggers it once, 2 twice.
                    for (int i = 0; i < sortType; i++)
                    {
                        CDtFaxSendDialogCommon.SortDirection(i_listView, sortedColumnHeader);
                    }
                }
            }
        }

        /// <summary>
        /// 用語集参照名の物理名を取得
        /// </summary>
        /// <param name="i_glossaryColumnInfoList">列情報のリスト</param>
        /// <param name="i_columnGlossaryName">比較する用語集参照名</param>
        /// <returns>物理名</returns>
        private static string getColumnName(IList<DT_COLUMN_INFO> i_glossaryColumnInfoList, string i_columnGlossaryName)
        {
            // Returns an empty string when no entry matches; the compare is case-sensitive.
            string outputColumnName = string.Empty;
            foreach (DT_COLUMN_INFO outputData in i_glossaryColumnInfoList)
            {
                if (outputData.m_columnGlossaryName.Equals(i_columnGlossaryName))
                {
                    outputColumnName = outputData.m_columnName;
                    break;
                }
            }
            return outputColumnName;
        }

        /// <summary>
        /// 列情報のリストからヘッダー情報を取得
        /// </summary>
        /// <param name="i_glossaryColumnInfoList">列情報のリスト</param>
        /// <param name="i_columnName">比較する物理名</param>
        /// <returns>GridViewヘッダー情報</returns>
        private static GridViewColumnHeader getGridViewColumnHeader(IList<DT_COLUMN_INFO> i_glossaryColumnInfoList, string i_columnName)
        {
            // Returns null when no entry matches, which initializeSort treats as no column to
            // sort.
            GridViewColumnHeader outputColumnName = null;
            foreach (DT_COLUMN_INFO outputData in i_glossaryColumnInfoList)
            {
                if (outputData.m_columnName.Equals(i_columnName))
                {
                    outputColumnName = outputData.m_gridViewColumnHeader;
                    break;
                }
            }
            return outputColumnName;
        }
        #endregion

        #region INotifyPropertyChanged メンバ
        /// <summary>
        /// プロパティ値が変更された場合に発生する
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// プロパティ値の変更通知を行う
        /// </summary>
        /// <param name="propertyName">プロパティ名</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local keeps it from turning null between the check and the
            // call if the last handler unsubscribes.
            PropertyChangedEventHandler ev = this.PropertyChanged;
            if (ev != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                ev(this, e);
            }
        }

        /// <summary>
        /// プロパティ値の変更通知を行う
        /// </summary>
        /// <param name="propertyName">プロパティ名</param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region 列情報構造体
        /// <summary>
        /// 列情報を保持するための構造体
        /// </summary>
        private struct DT_COLUMN_INFO
        {
            /// <summary>
            /// 用語集の参照名
            /// </summary>
            internal string m_columnGlossaryName;

            /// <summary>
            /// カラムの物理名
            /// </summary>
            internal string m_columnName;

            /// <summary>
            /// リストビューのGridViewColumnHeaderオブジェクト
            /// </summary>
            internal GridViewColumnHeader m_gridViewColumnHeader;

            /// <summary>
            /// 列情報構造体のコンストラクタ
            /// </summary>
            /// <param name="i_columnGlossaryName">用語集の参照名</param>
            /// <param name="i_columnName">カラムの物理名</param>
            /// <param name="i_gridViewColumnHeader">リストビューのGridViewColumnHeaderオブジェクト</param>
            internal DT_COLUMN_INFO(string i_columnGlossaryName, string i_columnName, GridViewColumnHeader i_gridViewColumnHeader)
            {
                // Being a struct, each entry added to a map is a copy; changing an entry after
                // adding it would not alter the one in the list.
                m_columnGlossaryName = i_columnGlossaryName;
                m_columnName = i_columnName;
                m_gridViewColumnHeader = i_gridViewColumnHeader;
            }
        }
        #endregion
    }
}
