/*
 * Holds the display state of one file list: the list type and the type actually shown, the column
 * layout, the sort object, the thumbnail kind, and the paging and scroll flags. Most setters raise
 * a property-change notification only when the value really changes. IsScroll always notifies, and
 * the ColumnConfig setter has its own change test. The status view model given to the constructor
 * is passed to the sort object, which is created on first access. The number of thumbnail rows is
 * read once from program data and kept within 2 to 5.
 */
using System;
using System.Globalization;
using System.Xml;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// FileList表示データ
    /// </summary>
    public class CDtFileListData : CDtViewModelBase
    {
        /// <summary>ステータス ViewModel</summary>
        private CDtCommonStatusViewModel m_status;
        /// <summary>FILE_LIST TYPE</summary>
        private DtFileListType m_fileListType = DtFileListType.THUMBNAIL;
        /// <summary>表示FILE_LIST TYPE</summary>
        private DtFileListType m_displayfileListType = DtFileListType.THUMBNAIL;
        /// <summary>Parent Tree Node</summary>
        private CDtTreeItemViewModel m_parentNode;
        /// <summary>ColumnConfig</summary>
        private CDtColumnConfig m_columnConfig = null;
        /// <summary>FileListSort</summary>
        private CDtFileListSort m_fileListSort;
        /// <summary>サムネイル種別</summary>
        private DtThumbnailDataType m_thumbnailDataType;
        /// <summary> (画像タイプ)ページングするかどうか設定 </summary>
        private bool m_isShowPage = CDtUserSettings.SystemSettingXmlDocument.IsShowPage;
        /// <summary>Scrollするかどうか</summary>
        private bool m_isScroll = false;
        /// <summary>サムネイルページの画像表示行数</summary>
        private int m_thumbnailDisplayLine = -1;
        #region XML Node Constants
        // ReSharper disable once InconsistentNaming
        /// <summary>System Setting XML ThumbnailDisplayLine</summary>
        private const string XML_NODE_ThumbnailDisplayLine = "ThumbnailDisplayLine";
        #endregion

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="i_status">ステータス ViewModel</param>
        public CDtFileListData(CDtCommonStatusViewModel i_status)
        {
            // The status is kept only so that the sort object can be built with it when Sort is
            // first read.
            m_status = i_status;
        }

        /// <summary>
        /// Parent Tree Node
        /// </summary>
        public CDtTreeItemViewModel ParentNode
        {
            get
            {
                return m_parentNode;
            }

            set
            {
                m_parentNode = value;
            }
        }

        /// <summary>
        /// FILE_LIST TYPE
        /// </summary>
        public DtFileListType FileListType
        {
            get
            {
                return m_fileListType;
            }

            set
            {
                // FileListType raises no notification of its own. Every assignment, even of the
                // same value, copies the type into DisplayFileListType, so setting it resets any
                // different display type back to this one.
                if (m_fileListType != value)
                {
                    m_fileListType = value;
                }

                DisplayFileListType = m_fileListType;
            }
        }

        /// <summary>
        /// 表示FILE_LIST TYPE
        /// </summary>
        public DtFileListType DisplayFileListType
        {
            get
            {
                return m_displayfileListType;
            }

            set
            {
                if (m_displayfileListType != value)
                {
                    m_displayfileListType = value;
                    NotifyPropertyChanged("DisplayFileListType");
                }
            }
        }

        /// <summary>
        /// ColumnConfig
        /// </summary>
        public CDtColumnConfig ColumnConfig
        {
            get
            {
                return m_columnConfig;
            }

            set
            {
                // A new reference counts as a change. So does the same instance when any column
                // has IsPropertyChanged false or an empty header. A null value replacing a null
                // field never notifies.
                var changed = false;
                if (m_columnConfig != value)
                {
                    changed = true;
                }

                if (!changed && value != null)
                {
                    foreach (var item in value.AllColumns)
                    {
                        if (!item.IsPropertyChanged || string.IsNullOrEmpty(item.Header))
                        {
                            changed = true;
                            break;
                        }
                    }
                }

                // All columns are cleared to IsPropertyChanged false before notifying. Reassigning
                // the same non-empty instance therefore notifies again unless some column's flag
                // has been set true in between.
                if (changed)
                {
                    if (value != null)
                    {
                        foreach (var item in value.AllColumns)
                        {
                            item.IsPropertyChanged = false;
                        }
                    }

                    m_columnConfig = value;
                    NotifyPropertyChanged("ColumnConfig");
                }
            }
        }

        /// <summary>
        /// FileListSort
        /// </summary>
        public CDtFileListSort Sort
        {
            get
            {
                // The sort object is built on first read and the same instance is returned
                // afterwards.
                if (m_fileListSort == null)
                {
                    m_fileListSort = new CDtFileListSort(m_status);
                }

                return m_fileListSort;
            }
        }

        ///<summary>
        /// サムネイル種別
        /// </summary>
        public DtThumbnailDataType ThumbnailDataType
        {
            get
            {
                return m_thumbnailDataType;
            }

            set
            {
                if (m_thumbnailDataType != value)
                {
                    m_thumbnailDataType = value;
                    NotifyPropertyChanged("ThumbnailDataType");
                }
            }
        }

        /// <summary>
        /// (画像タイプ)ページングするかどうか設定
        /// </summary>
        public bool IsShowPage
        {
            get
            {
                return m_isShowPage;
            }

            set
            {
                if (m_isShowPage!=value)
                {
                    m_isShowPage = value;
                    NotifyPropertyChanged("IsShowPage");
                }
            }
        }

        /// <summary>
        /// Scrollするかどうか
        /// </summary>
        public bool IsScroll
        {
            get
            {
                return m_isScroll;
            }

            set
            {
                // The value is first dropped to false and announced, then set and announced again.
                // Listeners therefore see a change even when true is assigned twice in a row, and
                // they get two notifications per assignment.
                m_isScroll = false;
                NotifyPropertyChanged("IsScroll");
                m_isScroll = value;
                NotifyPropertyChanged("IsScroll");
            }
        }

        /// <summary>
        /// サムネイルページの画像表示行数
        /// </summary>
        public int ThumbnailDisplayLine
        {
            get
            {
                // -1 means the setting has not been read yet, so the XML is consulted only on the
                // first get.
                if (m_thumbnailDisplayLine == -1)
                {
                    readThumbnailDisplayLine();
                }

                // Any value outside 2 to 5 is replaced by 2 and kept. For example, 7 read from the
                // file becomes 2 and stays 2 for later gets.
                if (m_thumbnailDisplayLine != 2 && m_thumbnailDisplayLine != 3 &&
                    m_thumbnailDisplayLine != 4 && m_thumbnailDisplayLine != 5)
                {
                    m_thumbnailDisplayLine = 2;
                }

                return m_thumbnailDisplayLine;
            }
        }

        /// <summary>
        /// ReadThumbnailDisplayLine
        /// </summary>
        private void readThumbnailDisplayLine()
        {
            // A non-empty error string is the failure flag that the finally block tests. The early
            // return for a missing node still runs finally, so a missing node, like a parse
            // exception for non-numeric text, ends with a log entry and a value of 2.
            string error = string.Empty;
            try
            {
                if (CDtXmlFileAccess.GetProgramData(XML_NODE_ThumbnailDisplayLine) is XmlNode node)
                {
                    m_thumbnailDisplayLine = int.Parse((node.InnerText), CultureInfo.InvariantCulture);
                }
                else
                {
                    error = "ThumbnailDisplayLine node is not Exist";
                    return;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                error = "Failed to readThumbnailDisplayLine()";
            }
            finally
            {
                if (!string.IsNullOrEmpty(error))
                {
                    CDtDefines.Logger.LogError(error);
                    m_thumbnailDisplayLine = 2;
                }
            }
        }

        public UpdateMemoDelegate UpdateMemoDelegate { get; set; }
    }
}
