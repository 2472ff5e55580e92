/*
 * Holds the details of one item in the recycle bin: identifier, author, deletion time, original
 * location, file name, size and the item type of its original place. All members are plain
 * settable properties with no checks, and ToString joins them into one string.
 */
using System;
using System.Linq;
using System.Text;

namespace Selnevel.elroVo.Common.Data {
    /// <summary>
    /// RecycleBin情報クラス。
    /// </summary>
    [Serializable]
    public class CDtRecycleBinItem {
        /// <summary>
        /// RecycleBin情報クラスのコンストラクタ。
        /// </summary>
        public CDtRecycleBinItem() {
        }

        /// <summary>
        /// ID。
        /// </summary>
        public string ID {
            get;
            set;
        }

        /// <summary>
        /// Author。
        /// </summary>
        public string Author {
            get;
            set;
        }

        /// <summary>
        /// 削除日時。
        /// </summary>
        public DateTime DeleteTime {
            // DeleteTime is a value type, so an instance where it was never set reports
            // DateTime.MinValue.
            get;
            set;
        }

        /// <summary>
        /// 元の場所。
        /// </summary>
        public string OriginalLocation {
            get;
            set;
        }

        /// <summary>
        /// Filename。
        /// </summary>
        public string FileLeafName {
            get;
            set;
        }

        /// <summary>
        /// FileSize。
        /// </summary>
        public long FileSize {
            get;
            set;
        }

        /// <summary>
        /// 元格納場所のアイテムタイプ。
        /// </summary>
        public DtItemType ItemType {
            get;
            set;
        }

        public override string ToString() {
            // Each member appears as Name=value; in declaration order, for example ID=1;Author=;
            // when Author is null. DeleteTime is formatted with the current culture.
            return new StringBuilder()
                .Append("ID=").Append(this.ID).Append(";")
                .Append("Author=").Append(this.Author).Append(";")
                .Append("DeleteTime=").Append(this.DeleteTime.ToString()).Append(";")
                .Append("OriginalLocation=").Append(this.OriginalLocation).Append(";")
                .Append("FileLeafName=").Append(this.FileLeafName).Append(";")
                .Append("FileSize=").Append(this.FileSize).Append(";")
                .Append("ItemType=").Append(this.ItemType).Append(";")
                .ToString();
        }
    }
}
