using System;
using System.Collections.Generic;
using Selnevel.elroVo.Browser.Common;

//==============================================================================
// # FILE OVERVIEW
//  Define cooperative public data
//
//==============================================================================
namespace Selnevel.elroVo.Browser.Output.CooperativeFolder
{
    /// <summary>
    /// This CDtCooperativeFolderIconInfo class is a class with the cooperative folder task button file information.
    /// </summary>
    public class CDtCooperativeFolderIconInfo : CDtOutputIconInfo
    {
        /// <summary>
        /// Initializes a new instance of the CDtCooperativeFolderIconInfo class.
        /// </summary>
        public CDtCooperativeFolderIconInfo()
                : base()
        {
            FunctionName = "CooperativeFolder";
            this.FolderPath = string.Empty;
            // New buttons default to Move. CreateIcon sets ActionType only when an ActionType node
            // with text is present, so a stored button without one also moves documents rather
            // than copying them.
            this.ActionType = DtCooperativeActionType.Move;
        }

        /// <summary>
        /// Property for the cooperative folder path.
        /// </summary>
        public string FolderPath { get; set; }

        /// <summary>
        /// Property for the action type (copy or move)
        /// </summary>
        public DtCooperativeActionType ActionType { get; set; }

        /// <summary>
        /// Instance generation to copy.
        /// </summary>
        protected override CDtOutputIconInfo CloneInstance
        {
            get
            {
                // Returns a blank instance of this exact type, so the cast in CopyTo succeeds and
                // FolderPath and ActionType can be copied onto it.
                return new CDtCooperativeFolderIconInfo();
            }
        }

        /// <summary>
        /// Copyprocess.
        /// </summary>
        /// <param name="o_clone">Destination of copy</param>
        protected override void CopyTo(CDtOutputIconInfo o_clone)
        {
            base.CopyTo(o_clone);
            // A clone target of another type gets only the base fields and no exception.
            CDtCooperativeFolderIconInfo clone = o_clone as CDtCooperativeFolderIconInfo;
            if (clone != null)
            {
                clone.FolderPath = this.FolderPath;
                clone.ActionType = this.ActionType;
            }
        }
    }
}
