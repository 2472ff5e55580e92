/*
 * Carries the state of one drag-and-drop conversion request as plain settable properties with no
 * logic of their own. PDFConvertWorker reads Output, SortItems, OutputSettingData and
 * IsDialogShown from it and passes them to the converter, so SortItems, not DragDropItems, is the
 * list that actually gets converted. IsValidLicense and IsContinue start true while every other
 * flag starts false, so a new instance means a licensed request that may go on, with no sort,
 * dialog or clear requested.
 */
#region Using Directives

using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.TaskTray.Utility;
using System.Windows.Interop;
using System.Printing;
using Selnevel.iW.Wrapper.FAXSDK.Managed;

#endregion

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// Class to control the drag and drop data before handing off to the converter
    /// </summary>
    class CDtDropData
    {
        /// <summary>
        /// Starts true, so a request counts as licensed until a caller sets IsValidLicense to
        /// false.
        /// </summary>
        private bool m_isValidLicenset = true;
        private bool m_isBrowserDrop;
        private bool m_isDescriptorDrop;
        private bool m_isForceSort;
        private bool m_isNeedSort;
        private bool m_isDialogShown;
        /// <summary>
        /// Starts true, so processing goes on unless a caller clears IsContinue.
        /// </summary>
        private bool m_isContinue = true;
        private bool m_isForceClear;

        private Selnevel.elroVo.CommonUI.FileSortDialog.IDtDataImportHelper m_importHelper;

        public OutputType Output
        {
            get;
            set;
        }

        public object OutputSettingData
        {
            get;
            set;
        }

        public bool IsBrowserDrop
        {
            get
            {
                return m_isBrowserDrop;
            }
            set
            {
                m_isBrowserDrop = value;
            }
        }

        public bool IsDescriptorDrop
        {
            get
            {
                return m_isDescriptorDrop;
            }
            set
            {
                m_isDescriptorDrop = value;
            }
        }

        public bool IsForceSort
        {
            get
            {
                return m_isForceSort;
            }
            set
            {
                m_isForceSort = value;
            }
        }

        public bool IsNeedSort
        {
            get
            {
                return m_isNeedSort;
            }
            set
            {
                m_isNeedSort = value;
            }
        }

        /// <summary>
        /// PDFConvertWorker passes this straight through to ConvertDocument as its last argument.
        /// </summary>
        public bool IsDialogShown
        {
            get
            {
                return m_isDialogShown;
            }
            set
            {
                m_isDialogShown = value;
            }
        }

        public DragEventArgs DragDropArgs
        {
            get;
            set;
        }

        /// <summary>
        /// The raw list of dropped items; the conversion worker does not read it and uses SortItems
        /// instead.
        /// </summary>
        public IList<string> DragDropItems
        {
            get;
            set;
        }

        public bool IsForceClear
        {
            get
            {
                return m_isForceClear;
            }
            set
            {
                m_isForceClear = value;
            }
        }

        public Selnevel.elroVo.CommonUI.FileSortDialog.IDtDataImportHelper ImportHelper
        {
            get
            {
                return m_importHelper;
            }
            set
            {
                m_importHelper = value;
            }
        }

        public bool IsValidLicense
        {
            get
            {
                return m_isValidLicenset;
            }
            set
            {
                m_isValidLicenset = value;
            }
        }

        public bool IsContinue
        {
            get
            {
                return m_isContinue;
            }
            set
            {
                m_isContinue = value;
            }
        }
        /// <summary>
        /// Stays null until a caller assigns it; nothing in this class fills it.
        /// </summary>
        public Selnevel.elroVo.CommonUI.FileSortDialog.CDtSortResult SortResult
        {
            get;
            set;
        }
        /// <summary>
        /// The list PDFConvertWorker hands to ConvertDocument, so it must be set before the worker
        /// runs or null reaches the converter.
        /// </summary>
        public IList<string> SortItems
        {
            get;
            set;
        }
    }
}
