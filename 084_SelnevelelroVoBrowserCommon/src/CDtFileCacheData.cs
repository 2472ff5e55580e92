namespace Selnevel.elroVo.Browser.Common
{
    using System;
    using System.Globalization;

    using Selnevel.elroVo.Common.Data;

    /// <summary>
    /// 오프라인 파일 폴더 Cache 패널이 필요한 데이터 클래스입니다.
    /// </summary>
    public class CDtFileCacheData
    {
        /// <summary>
        /// CDtFileCacheData 클래스의 새 인스턴스를 초기화합니다.
        /// </summary>
        public CDtFileCacheData()
        {
            // Defaults mean "no cache entry": not cached, empty names, and DateTime.MinValue and a
            // size of -1 as unset values.
            this.IsFileCached = false;
            this.CacheFolderName = string.Empty;
            this.CacheFolderAddress = string.Empty;
            this.FileName = string.Empty;
            this.UpdateDate = DateTime.MinValue;
            this.FileSize = -1;
        }

        /// <summary>
        /// CDtFileCacheData 클래스의 새 인스턴스를 초기화합니다.
        /// </summary>
        /// <param name="i_isFileCached">
        /// 파일이 Cache 등록 여부
        /// </param>
        /// <param name="i_cacheFolderName">
        /// Cache 폴더 이름
        /// </param>
        /// <param name="i_cacheFolderAddress">
        /// Cache 폴더 주소
        /// </param>
        /// <param name="i_fileName">
        /// Cache된 파일 이름
        /// </param>
        /// <param name="i_updateDate">
        /// Cache 파일 갱신 날짜
        /// </param>
        /// <param name="i_fileSize">
        /// 파일 크기
        /// </param>
        public CDtFileCacheData(bool i_isFileCached, string i_cacheFolderName, string i_cacheFolderAddress, string i_fileName, DateTime i_updateDate, long i_fileSize)
        {
            this.IsFileCached = i_isFileCached;
            this.CacheFolderName = i_cacheFolderName;
            this.CacheFolderAddress = i_cacheFolderAddress;
            this.FileName = i_fileName;
            this.UpdateDate = i_updateDate;
            this.FileSize = i_fileSize;
        }

        /// <summary>
        /// 파일 갱신 날짜 프로퍼티
        /// </summary>
        public DateTime UpdateDate
        {
            get;
            // Setters are internal, so only this assembly can change an instance after
            // construction.
            internal set;
        }

        /// <summary>
        /// 파일이 Cache에 있는 파일인지 프로퍼티
        /// </summary>
        public bool IsFileCached
        {
            get;
            internal set;
        }

        /// <summary>
        /// Cache 폴더 이름 프로퍼티
        /// </summary>
        public string CacheFolderName
        {
            get;
            internal set;
        }

        /// <summary>
        /// Cache 폴더 주소 프로퍼티
        /// </summary>
        public string CacheFolderAddress
        {
            get;
            internal set;
        }

        /// <summary>
        /// 파일 이름 프로퍼티
        /// </summary>
        public string FileName
        {
            get;
            internal set;
        }

        /// <summary>
        /// 파일 크기 프로퍼티
        /// </summary>
        public long FileSize
        {
            get;
            internal set;
        }

        /// <summary>
        ///  Cache된 파일과 디스크에 존재하는 파일을 비교하기(최종 수정날짜, 사이즈)
        /// </summary>
        /// <param name="i_fileItem">
        /// CDtItem : 디스크에 있는 파일
        /// </param>
        /// <returns>
        /// Cache 파일과 디스크에 있는 파일과 같은가?
        /// </returns>
        [CLSCompliant(false)]
        public bool EqualModifiedAndSize(CDtItem i_fileItem)
        {
            // The default check compares UpdateDate with the item's LastModified and compares the
            // sizes; Modified is left out.
            return this.EqualModifiedAndSize(i_fileItem, true, false, true);
        }

        /// <summary>
        /// Cache된 파일과 디스크에 존재하는 파일을 비교하기(원하는 레벨 설정)
        /// </summary>
        /// <param name="i_fileItem">
        /// CDtItem : 디스크에 있는 파일
        /// </param>
        /// <param name="i_lastModified">
        /// 최종 갱신 날짜 비교 유무
        /// </param>
        /// <param name="i_modified">
        ///  갱신 날짜 비교 유무
        /// </param>
        /// <param name="i_fileSize">
        /// 파일 크기 비교 유무
        /// </param>
        /// <returns>
        /// Cache 파일과 디스크에 있는 파일과 같은가?
        /// </returns>
        [CLSCompliant(false)]
        public bool EqualModifiedAndSize(CDtItem i_fileItem, bool i_lastModified, bool i_modified, bool i_fileSize)
        {
            // A missing disk item never counts as matching the cache.
            if (i_fileItem == null)
            {
                return false;
            }

            if (i_lastModified)
            {
                // Timestamps are compared as text to millisecond precision, so finer ticks and
                // DateTimeKind are ignored. For example, 10:15:30.1234567 and 10:15:30.1239999
                // both become "10:15:30.123" and match. FFF drops trailing zeros on both sides
                // alike.
                string lastModifiedOfCacheFile = this.UpdateDate.ToString("MM/dd/yyyy HH:mm:ss.FFF", CultureInfo.InvariantCulture);
                string lastModifiedOfRealFile = i_fileItem.LastModified.ToString("MM/dd/yyyy HH:mm:ss.FFF", CultureInfo.InvariantCulture);
                if (!lastModifiedOfCacheFile.Equals(lastModifiedOfRealFile, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }

            // Same comparison as above, but against the item's Modified time; both flags check the
            // one UpdateDate.
            if (i_modified)
            {
                string modifiedOfCacheFile = this.UpdateDate.ToString("MM/dd/yyyy HH:mm:ss.FFF", CultureInfo.InvariantCulture);
                string modifiedOfRealFile = i_fileItem.Modified.ToString("MM/dd/yyyy HH:mm:ss.FFF", CultureInfo.InvariantCulture);
                if (!modifiedOfCacheFile.Equals(modifiedOfRealFile, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }

            if (i_fileSize)
            {
                // Sizes must match exactly; an instance still holding the -1 default does not
                // match a real non-negative size.
                if (!this.FileSize.Equals(i_fileItem.FileSize))
                {
                    return false;
                }
            }

            // A check that is turned off counts as passing, so with all three flags false the
            // result is true.
            return true;
        }
    }
}
