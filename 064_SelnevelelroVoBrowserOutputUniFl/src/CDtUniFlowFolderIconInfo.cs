using System;
using System.Collections.Generic;

using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.Output.UniFlowFolder
{
    /// <summary>
    /// Output button definition that sends items to a watch folder. It adds the folder path and the
    /// action type to the common button fields.
    /// </summary>
    public class CDtUniFlowFolderIconInfo : CDtOutputIconInfo
    {
        /// <summary>
        /// This is the constructor of CDtUniFlowFolderIconInfo class.
        /// </summary>
        public CDtUniFlowFolderIconInfo()
        {
            this.FunctionName = "UniFlowFolder";
            this.FolderPath = string.Empty;
            // Move is the default. CreateIcon replaces it only when the user XML has an ActionType
            // element with text.
            this.ActionType = DtUniFlowActionType.Move;
        }

        /// <summary>
        /// This property is the Map Folder full path.
        /// </summary>
        public string FolderPath
        {
            get;
            set;
        }

        /// <summary>
        /// This property is the action applied to the items.
        /// </summary>
        public DtUniFlowActionType ActionType
        {
            get;
            set;
        }

        /// <summary>
        /// This is the instance of this class.
        /// </summary>
        protected override CDtOutputIconInfo CloneInstance
        {
            get
            {
                // Supplies an empty instance of this type, so the copy made through CopyTo keeps
                // the derived type.
                return new CDtUniFlowFolderIconInfo();
            }
        }

        /// <summary>
        /// This function is used to Copy
        /// </summary>
        /// <param name="o_clone">the output class</param>
        protected override void CopyTo(CDtOutputIconInfo o_clone)
        {
			// Common fields are copied first. The folder path and action type are copied only when
			// the target is also of this type; for any other target they are skipped.
			base.CopyTo(o_clone);
            CDtUniFlowFolderIconInfo iconInfo = o_clone as CDtUniFlowFolderIconInfo;
            if (iconInfo != null)
            {
                iconInfo.FolderPath = this.FolderPath;
                iconInfo.ActionType = this.ActionType;
            }
        }
    }
}
