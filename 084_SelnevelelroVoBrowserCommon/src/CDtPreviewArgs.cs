using System;
using System.Collections.Generic;
using System.Globalization;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// CDtPreviewArgs is a class that Browser notifies to each plugin preview.
    /// </summary>
    public class CDtPreviewArgs : IDtCommandArgs
    {
        /// <summary>
        /// A variable that holds an Array argument.
        /// </summary>
        private object[] m_args;

        private DtPreviewRequest m_request;
        private DtPreviewWindow m_windowKind;
        private IList<int> m_pageNumList;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_request"> DtPreviewRequest </param>
        /// <param name="i_windowKind">DtPreviewWindow </param>
        public CDtPreviewArgs(DtPreviewRequest i_request, DtPreviewWindow i_windowKind)
        {
            // Defaults: no target or root item, run by the browser process, both standard views
            // enabled, not the last item. With this overload m_args stays null, so GetArgs returns
            // null.
            this.m_request = i_request;
            this.m_windowKind = i_windowKind;
            this.TargetItem = null;
            this.RootItem = null;
            this.IsBrowserProcess = true;
            this.IsEnabledStandardView = true;
            this.IsEnabledStandardViewWidth = true;
            this.IsLast = false;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_request"> DtPreviewRequest </param>
        /// <param name="i_windowKind">DtPreviewWindow </param>
        /// <param name="i_args">Array argument</param>
        public CDtPreviewArgs(DtPreviewRequest i_request, DtPreviewWindow i_windowKind, params object[] i_args)
            : this(i_request, i_windowKind)
        {
            // The array is stored as given, not copied, and GetArgs hands back this same
            // reference.
            this.m_args = i_args;
        }

        /// <summary>
        /// Gets DtPreviewRequest
        /// </summary>
        public DtPreviewRequest Request
        {
            get
            {
                return this.m_request;
            }
        }

        /// <summary>
        /// Gets DtPreviewWindow
        /// </summary>
        public DtPreviewWindow WindowKind
        {
            get
            {
                return this.m_windowKind;
            }
        }

        /// <summary>
        /// A status for the preview was cancel or not.
        /// </summary>
        public DtPreviewCancelType PreviewCancelType
        {
            get;
            set;
        }

        /// <summary>
        /// File path of the preview target.
        /// </summary>
        public string FilePath
        {
            get;
            set;
        }

        /// <summary>
        /// Gets Page number that is 'End of paging'.
        /// </summary>
        public IList<int> PageNumberList
        {
            get
            {
                // A null list, an empty list, or one whose first entry is negative is replaced by
                // the single-entry list {0}, and the replacement is kept. For example, {-1, 3}
                // becomes {0}, while {2, 5} is returned unchanged. Only the first entry is
                // checked, so {2, -1} passes as is.
                if (this.m_pageNumList == null || this.m_pageNumList.Count == 0 || this.m_pageNumList[0] < 0)
                {
                    this.m_pageNumList = new List<int> { 0 };
                }
                return this.m_pageNumList;
            }
        }

        /// <summary>
        /// A zoom setting for the preview was cancel or not.
        /// </summary>
        public DtZoomSettingType ZoomType
        {
            get;
            set;
        }

        /// <summary>
        /// Zoom setting value.
        /// </summary>
        public int Zoom
        {
            get;
            set;
        }

        /// <summary>
        /// StandardView(Prospect) Zoom setting value.
        /// </summary>
        public int StandardViewProspectZoom
        {
            get;
            set;
        }

        /// <summary>
        /// StandardViewWidth Zoom setting value.
        /// </summary>
        public int StandardViewWidthZoom
        {
            get;
            set;
        }

        /// <summary>
        /// Preview item <see cref="Selnevel.elroVo.Browser.Common.IDtViewItemInfo"/>
        /// </summary>
        /// <remarks>Returns the specified item preview <see cref="Selnevel.elroVo.Browser.Common.IDtViewItemInfo"/><br/>
        ///    If the item of interest can be converted to **the specified pattern**, it will be returned.
        ///    If not, TargetItem will be returned. 
        ///    
        ///    Specified patterns are:
        ///    <see cref="Selnevel.elroVo.Browser.Common.IDtPreviewItemInfo"/>
        /// </remarks>
        public IDtViewItemInfo PreviewItemInfo
        {
            get
            {
                // Items that implement IDtPreviewItemInfo supply their own preview item. Any other
                // TargetItem, including null, is returned directly.
                IDtPreviewItemInfo itemInfo = this.TargetItem as IDtPreviewItemInfo;
                if (itemInfo != null)
                {
                    return itemInfo.GetPreviewItemInfo();
                }

                return this.TargetItem;
            }
        }

        /// <summary>
        /// Current Item <see cref="Selnevel.elroVo.Browser.Common.IDtViewItemInfo"/>
        /// </summary>
        /// <remarks>
        /// If the argument object was dragged and dropped on a library, return the library property object.
        /// </remarks>
        public IDtViewItemInfo TargetItem
        {
            get;
            set;
        }

        /// <summary>
        /// Parent library <see cref="Selnevel.elroVo.Browser.Common.IDtViewItemInfo"/>
        /// </summary>
        public IDtViewItemInfo RootItem
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this item is focused previewed.
        /// </summary>
        public bool IsFocus
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this item can be upload.
        /// </summary>
        public bool CanUpload
        {
            get;
            set;
        }

        /// <summary>
        /// Returns a value indicating whether the item to preview is page group.
        /// </summary>
        public virtual bool IsGrouping
        {
            // The base class always answers false. CDtGroupingPreviewArgs overrides this to true.
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets Rotation type to be parameter of the viewer.
        /// </summary>
        public int Rotate
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this item is last preview item.
        /// </summary>
        public bool IsLast
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether preview was performed by the browser process or not.
        /// </summary>
        public bool IsBrowserProcess
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether StandardView is enabled or not.
        /// </summary>
        public bool IsEnabledStandardView
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether StandardViewWidth is enabled or not.
        /// </summary>
        public bool IsEnabledStandardViewWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating preview setting(syuuki point status) to preview target file.
        /// </summary>
        public DtPreviewItemStatus Status
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the display message type.
        /// </summary>
        public DtDisplayMessageType DisplayType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this is Edit Preview.
        /// </summary>
        public bool IsEditPreview
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the edit preview file is modified or not.
        /// </summary>
        public bool IsModified
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the array argument retained.
        /// </summary>
        /// <returns>The array argument retained.</returns>
        public object[] GetArgs()
        {
            return this.m_args;
        }

        /// <summary>
        /// Set the page number list.
        /// </summary>
        /// <param name="i_pageNumberList">page number list.</param>
        public void SetPageNumberList(IList<int> i_pageNumberList)
        {
            // Stored as given. Passing null or an empty list is allowed, because PageNumberList
            // applies the {0} fallback on the next read.
            m_pageNumList = i_pageNumberList;
        }

        /// <summary>
        /// Gets the string of the object.
        /// </summary>
        /// <returns>The object of the string.</returns>
        public override string ToString()
        {
            // Invariant culture keeps the text independent of the user's locale. The file path
            // appears as is.
            return string.Format(
                CultureInfo.InvariantCulture,
                "CDtPreviewArgs Request={0} Window={1} File={2} ",
                Request,
                WindowKind,
                FilePath);
        }

        /// <summary>
        /// Gets the string of the object for command log.
        /// </summary>
        /// <returns>The object of the string.</returns>
        public string ToCommandLogString()
        {
            // Unlike ToString, the command log gets the path through CIwLogger.GetHashString
            // instead of the plain path.
            return string.Format(
                CultureInfo.InvariantCulture,
                "Request:{0} Window:{1} File:{2} ",
                Request,
                WindowKind,
                CIwLogger.GetHashString(FilePath));

        }
    }
}
