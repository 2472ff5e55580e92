/*
 * Annotation group data: a group ID, a list of IDs and a selection flag. The list belongs to the
 * instance. The parameterised constructor copies the caller's IDs into a fresh list, and IDList
 * returns that list itself, so callers edit it in place. ToString prints the IDs separated by
 * commas.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// CDtPDFGroupInfo.
    /// </summary>
    /// <remarks>
    /// PDFTools DLLネーミングルール : DT_extract_source_[dest_]container_packet_presentaion
    /// PDFEditorAPI DLLネーミングルール : DT_model_merge_op_format ;DT_[source_][dest_]container_packet_presentaion 
    /// </remarks>
    public class CDtPDFGroupInfo
    {
        #region Private

        /// <summary>
        /// 注記グループIDリスト
        /// </summary>
        private List<UInt32> m_groupIDList = null;
        #endregion

        #region Public

        /// <summary>
        /// 注記グループIDを取得、設定します。
        /// </summary>
        [CLSCompliant(false)]
        public UInt32 ID { get; set; }

        /// <summary>
        /// 注記グループIDリストを取得します。
        /// </summary>
        [CLSCompliant(false)]
        public IList<UInt32> IDList
        {
            get
            {
                // Returns the live list, not a copy, so adding or removing through it changes this
                // group. It is never null after either constructor.
                return this.m_groupIDList;
            }
        }

        /// <summary>
        /// 選択状態を取得、設定します。
        /// </summary>
        public bool Selected { get; set; }
        #endregion
        #region Method (Public)

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtPDFGroupInfo()
        {
            // Starts with ID 0, an empty list and the group unselected.
            this.ID = 0;
            this.m_groupIDList = new List<uint>();
            this.Selected = false;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_groupID">注記グループID</param>
        /// <param name="i_groupIDs">注記グループIDリスト</param>
        [CLSCompliant(false)]
        public CDtPDFGroupInfo(uint i_groupID, IList<UInt32> i_groupIDs)
            : this()
        {
            // Runs after this() has created an empty list, which stays in place when i_groupIDs is
            // null.
            this.ID = i_groupID;

            if (i_groupIDs != null)
            {
                // Copies the items, so later changes to the caller's list do not reach this group.
                this.m_groupIDList = new List<uint>(i_groupIDs);
            }
        }
        #endregion
        #region メソッドスタブ○
        /// <summary>
        /// ToString() オーバーライド
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            StringBuilder content = new StringBuilder();

            content.Append("ID : ").Append(this.ID);
            string idList = string.Empty;
            if (this.IDList != null)
            {
                foreach (UInt32 id in this.IDList)
                {
                    // Each ID is followed by a comma, so IDs 3 and 7 print as "3,7," and an empty
                    // list prints nothing.
                    idList += id.ToString() + ",";
                }
            }

            content.Append(", IDList : ").Append(idList);
            content.Append(", Select : ").Append(this.Selected);

            return content.ToString();
        }
        #endregion
        #endregion
    }
}
