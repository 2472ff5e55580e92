using System.Collections.Generic;
using Selnevel.elroVo.Browser.Common;
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// CDtGroupingPreviewArgs is a class that Browser notifies to each plugin preview
    /// </summary>
    public class CDtGroupingPreviewArgs : CDtPreviewArgs
    {
        /// <summary>
        /// group name array
        /// </summary>
        private IList<string> m_groupNameList;

        /// <summary>
        /// start page index
        /// </summary>
        private IList<int> m_startPageIndexList;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_request">preview request</param>
        /// <param name="i_windowKind">preview window kind</param>
        public CDtGroupingPreviewArgs(DtPreviewRequest i_request, DtPreviewWindow i_windowKind) :
            base(i_request, i_windowKind)
        {
        }

        /// <summary>
        /// Gets grouping name list.
        /// </summary>
        public IList<string> GroupNameList
        {
            // Created on first read, so callers can add names without a null check. GroupCount
            // reads through this getter and therefore never sees null.
            get
            {
                if (this.m_groupNameList == null)
                {
                    this.m_groupNameList = new Collection<string>();
                }
                return this.m_groupNameList;
            }
        }

        /// <summary>
        /// Gets Group count.
        /// </summary>
        public int GroupCount
        {
            get
            {
                return this.GroupNameList.Count;
            }
        }

        /// <summary>
        /// Gets or sets group page count.
        /// </summary>
        public int GroupPageCount
        {
            get;
            set;
        }

        /// <summary>
        /// Gets all page count.
        /// </summary>
        public int TotalPageCount
        {
            get
            {
                // Both counts are set by the caller. For example, 2 common pages and 10 group
                // pages give 12. Nothing checks them against GroupPageIndexList.
                return CommonPageCount + GroupPageCount;
            }
        }

        /// <summary>
        /// Gets or sets common page index.
        /// </summary>
        public int CommonPageIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets common page count.
        /// </summary>
        public int CommonPageCount
        {
            get;
            set;
        }

        /// <summary>
        /// Gets grouping start page index list.
        /// </summary>
        public IList<int> GroupPageIndexList
        {
            get
            {
                // Created on first read, like GroupNameList. Its length is not tied to
                // GroupNameList; the caller keeps the two lists aligned.
                if (this.m_startPageIndexList == null)
                {
                    this.m_startPageIndexList = new Collection<int>();
                }
                return this.m_startPageIndexList;
            }
        }

        /// <summary>
        /// Returns a value indicating whether the item to preview is page group.
        /// </summary>
        public override bool IsGrouping
        {
            get
            {
                // Lets code holding a CDtPreviewArgs recognize the grouping variant without a type
                // check.
                return true;
            }
        }
    }
}
