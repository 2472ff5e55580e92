/*
 * An event payload with no constructor logic: each property is a settable slot that stays null
 * until the raiser fills the document, folder, notification-item or log-list fields it needs.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    class CDtClearNewArrivalEventArgs : EventArgs
    {
        #region Constructors

        internal CDtClearNewArrivalEventArgs()
        {
        }

        #endregion Constructors

        #region Properties

        internal List<CDtNewArrivalDocumentData> DocumentDataList { get; set; }

        internal CDtNewFolderNotificationItem folderItem { get; set; }

        internal CDtNewDocNotificationItem docItem { get; set; }

        /// <summary>
        /// ArrayList is untyped, so readers must cast each element to the type the raiser stored.
        /// </summary>
        internal ArrayList AddLogDocList { get; set; }

        internal CDtNewArrivalDocumentData DocumentData { get; set; }

        internal CDtNewArrivalFolderData FolderData { get; set; }

        #endregion Properties

    }
}
