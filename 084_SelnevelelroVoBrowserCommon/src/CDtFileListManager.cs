namespace Selnevel.elroVo.Browser.Common
{
    using System.Collections.ObjectModel;
    using System.Windows;

    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.Common.Utility;
    using Selnevel.elroVo.CommonUI.Controls;

    /// <summary>
    /// File List Manager class.
    /// </summary>
    public class CDtFileListManager
    {
        /// <summary>
        /// 파일이름 정렬 키
        /// </summary>
        public const string SORT_KEY_NAME = "Selnevel.elroVo.FileLeafName";

        /// <summary>
        /// 파일 수정일 정렬 키
        /// </summary>
        public const string SORT_KEY_MODIFIED = "Selnevel.elroVo.Modified";

        /// <summary>
        /// 파일종류 정렬 키
        /// </summary>
        public const string SORT_KEY_FILETYPE = "Selnevel.elroVo.FileExtension";

        /// <summary>
        /// 파일 크기 정렬키
        /// </summary>
        public const string SORT_KEY_FILESIZE = "Selnevel.elroVo.FileSize";

        /// <summary>
        /// 섬네일 DataTemplate Collection 멤버 변수
        /// </summary>
        private Collection<DataTemplate> m_thumbnailDataTemplateCollection;

        /// <summary>
        /// 리스트뷰 컬럼의 멤버 변수
        /// </summary>
        private IDtColumnConfig m_listViewColumn;

        /// <summary>
        /// Initializes a new instance of the CDtFileListManager class.
        /// </summary>
        public CDtFileListManager()
        {
            // Both parts start empty, and every getter returns null until a setter supplies them.
            this.m_thumbnailDataTemplateCollection = null;
            this.m_listViewColumn = null;
        }

        /// <summary>
        /// Initializes a new instance of the CDtFileListManager class.
        /// </summary>
        /// <param name="i_dataTemplateCollection">Thumbnail DataTemplate 컬렉션</param>
        public CDtFileListManager(Collection<DataTemplate> i_dataTemplateCollection)
        {
            // Only the templates are set here; the column config stays null until SetListGridView
            // is called.
            this.m_thumbnailDataTemplateCollection = i_dataTemplateCollection;
        }

        /// <summary>
        /// Initializes a new instance of the CDtFileListManager class.
        /// </summary>
        /// <param name="i_gridView">ListView Grid View 컬럼</param>
        public CDtFileListManager(IDtColumnConfig i_gridView)
        {
            // Only the columns are set here; the template getters return null until
            // SetThumbnailDataTemplateCollection is called.
            this.m_listViewColumn = i_gridView;
        }

        /// <summary>
        /// 섬네일 데이터 템플릿을 설정하는 메서드
        /// </summary>
        /// <param name="i_DataTemplateCollection">DataTemplate 컬렉션</param>
        public void SetThumbnailDataTemplateCollection(Collection<DataTemplate> i_DataTemplateCollection)
        {
            // Stores the caller's collection by reference, so later edits to it show up in every
            // template getter.
            this.m_thumbnailDataTemplateCollection = i_DataTemplateCollection;
        }

        /// <summary>
        /// GridView의 설정정보를 설정하는 메서드
        /// </summary>
        /// <param name="i_listGridView">GridView 설정정보</param>
        public void SetListGridView(IDtColumnConfig i_listGridView)
        {
            this.m_listViewColumn = i_listGridView;
        }

        /// <summary>
        /// 섬네일 DataTemplate 컬렉션을 가져오는 메서드
        /// </summary>
        /// <returns>DataTemplate 컬렉션</returns>
        public Collection<DataTemplate> GetThumbnailDataTemplate()
        {
            if (this.m_thumbnailDataTemplateCollection != null)
            {
                // Returns the held collection itself, not a copy.
                return this.m_thumbnailDataTemplateCollection;
            }

            return null;
        }

        /// <summary>
        /// 작은 아이콘 DataTemplate 데이터를 가져오는 메서드
        /// </summary>
        /// <returns>작은 아이콘 DataTemplate 데이터</returns>
        public DataTemplate GetSmallThumbnailDataTemplate()
        {
            if (this.m_thumbnailDataTemplateCollection != null)
            {
                // Index 0 holds the small template, 1 the middle and 2 the large. A non-null
                // collection needs at least three entries, or the getters past its end throw
                // ArgumentOutOfRangeException.
                return this.m_thumbnailDataTemplateCollection[0];
            }

            return null;
        }

        /// <summary>
        /// 중간 아이콘 DataTemplate 데이터를 가져오는 메서드
        /// </summary>
        /// <returns>중간 아이콘 DataTemplate 데이터</returns>
        public DataTemplate GetMiddleThumbnailDataTemplate()
        {
            if (this.m_thumbnailDataTemplateCollection != null)
            {
                return this.m_thumbnailDataTemplateCollection[1];
            }

            return null;
        }

        /// <summary>
        /// 큰 아이콘 DataTemplate 데이터를 가져오는 메서드
        /// </summary>
        /// <returns>큰 아이콘 DataTemplate 데이터</returns>
        public DataTemplate GetLargeThumbnailDataTemplate()
        {
            if (this.m_thumbnailDataTemplateCollection != null)
            {
                return this.m_thumbnailDataTemplateCollection[2];
            }

            return null;
        }

        /// <summary>
        /// Grid View 정보를 가져오는 메서드
        /// </summary>
        /// <returns>Grid View 정보</returns>
        public IDtColumnConfig GetListGridView()
        {
            return this.m_listViewColumn;
        }

        /// <summary>
        /// ID로 해당 컬럼 정보를 가져오는 메서드
        /// </summary>
        /// <param name="i_columnId">ID</param>
        /// <returns>해당 컬럼 정보</returns>
        public CDtColumnInfo ColumnIdToGridViewColumn(string i_columnId)
        {
            if (this.m_listViewColumn != null)
            {
                // The first column whose ID matches wins; the match is ordinal and case-sensitive,
                // and null entries are skipped. Returns null when no columns are set or none
                // match.
                foreach (CDtColumnInfo column in this.m_listViewColumn.AllColumns)
                {
                    if (column != null && column.ID.Equals(i_columnId))
                    {
                        return column;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 현재 Grid View에 설정된 정렬 기준이 오름차순인지를 확인하는 메서드
        /// </summary>
        /// <returns>현재 Grid View에 설정된 정렬 기준이 오름차순인지 여부</returns>
        public bool? IsAscSort()
        {
            // Null means unknown: either there is no column config or no column is marked as the
            // current sort. Otherwise the first column flagged IsCurrentSort decides the
            // direction.
            if (this.m_listViewColumn != null)
            {
                foreach (CDtColumnInfo column in this.m_listViewColumn.AllColumns)
                {
                    if (column.IsCurrentSort)
                    {
                        return column.IsAscSort;
                    }
                }
            }

            return null;
        }
    }
}
