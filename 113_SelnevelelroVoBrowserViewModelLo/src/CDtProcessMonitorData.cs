/*
 * Bundles what an operation on one file item needs and reports back: the checkout mode, the file
 * path, the root node, the cabinet and the file item, the logic view model, a callback that
 * refreshes the navigation file list, two tree items, a thumbnails request, and a ResultData
 * object for the outcome. Both constructors fill the same members; the longer one chains to the
 * shorter and then adds OtherArguments. Location and FileName are worked out on each read and pick
 * their source from Cabinet.IsThereforeLibrary, so they follow later changes to Cabinet, FileItem
 * or FilePath.
 */
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;
using System;
using System.IO;
namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
	public class CDtProcessMonitorData
	{
		private DtCheckoutMode m_checkoutMode;
		public DtCheckoutMode CheckoutMode
		{
			get
			{
				return this.m_checkoutMode;
			}
			set
			{
				this.m_checkoutMode = value;
			}
		}
		public string FilePath
		{
			get;
			set;
		}
		[CLSCompliant(false)]
		public IDtRootItemInfo RootNode
		{
			get;
			set;
		}
		public CDtCabinet Cabinet
		{
			get;
			set;
		}
		[CLSCompliant(false)]
		public CDtFileItem FileItem
		{
			get;
			set;
		}
		[CLSCompliant(false)]
		public string Location
		{
			get
			{
				// For a cabinet with IsThereforeLibrary set, the location is built from the
				// cabinet address plus the file item. In every other case, including a null
				// Cabinet, FileItem's own Location is returned, so FileItem must be set for that
				// path.
				if (this.Cabinet != null && this.Cabinet.IsThereforeLibrary)
				{
					return CDtCommonDataUtility.CreateCategoryFileIdLocation(this.Cabinet.Address, this.FileItem);
				}
				return this.FileItem.Location;
			}
		}
		[CLSCompliant(false)]
		public string FileName
		{
			get
			{
				// Library cabinets take the name from FilePath through Path.GetFileName, so
				// @"C:\work\memo.pdf" gives "memo.pdf". Other cases read FileItem.FileLeafName,
				// which again needs FileItem to be set.
				if (this.Cabinet != null && this.Cabinet.IsThereforeLibrary)
				{
					return Path.GetFileName(this.FilePath);
				}
				return this.FileItem.FileLeafName;
			}
		}
		public CDtLogicViewModel LogicViewModel
		{
			get;
			set;
		}
		public UpdateNavigationFileListViewDelegate UpdateNavigationFileListView
		{
			get;
			set;
		}
		public CDtTreeItemViewModel ParentDirectoryItem
		{
			get;
			set;
		}
		public CDtTreeItemViewModel CabinetNavigationPaneDirectoryItem
		{
			get;
			set;
		}
		[CLSCompliant(false)]
		public CDtThumbnailsRequest ThumbnailsRequest
		{
			get;
			set;
		}
		public CDtResultData ResultData
		{
			get;
			set;
		}
		public string FaxAddress
		{
			get;
			set;
		}
		public string AnnotationEditorEasySearchWord
		{
			get;
			set;
		}
		public string OtherArguments
		{
			get;
			set;
		}
		[CLSCompliant(false)]
		public CDtProcessMonitorData(DtCheckoutMode i_checkoutMode, string i_filePath, IDtRootItemInfo i_rootNode, CDtCabinet i_cabinet, CDtFileItem i_fileItem, CDtLogicViewModel i_logicViewModel, UpdateNavigationFileListViewDelegate i_updateNavigationFileListView, CDtTreeItemViewModel i_parentDirectoryItem, CDtTreeItemViewModel i_cabinetNavigationPaneDirectoryItem, CDtThumbnailsRequest i_thumbnailsRequest)
		{
			this.m_checkoutMode = i_checkoutMode;
			this.FilePath = i_filePath;
			this.RootNode = i_rootNode;
			this.Cabinet = i_cabinet;
			this.FileItem = i_fileItem;
			this.LogicViewModel = i_logicViewModel;
			this.UpdateNavigationFileListView = i_updateNavigationFileListView;
			this.ParentDirectoryItem = i_parentDirectoryItem;
			this.CabinetNavigationPaneDirectoryItem = i_cabinetNavigationPaneDirectoryItem;
			this.ThumbnailsRequest = i_thumbnailsRequest;
			// FaxAddress and the search word start as empty strings rather than null. ResultData
			// starts as a new instance, so readers get non-null values until a caller replaces
			// them.
			this.FaxAddress = string.Empty;
			this.AnnotationEditorEasySearchWord = string.Empty;
			this.ResultData = new CDtResultData();
		}
		[CLSCompliant(false)]
		public CDtProcessMonitorData(DtCheckoutMode i_checkoutMode, string i_filePath, IDtRootItemInfo i_rootNode, CDtCabinet i_cabinet, CDtFileItem i_fileItem, CDtLogicViewModel i_logicViewModel, UpdateNavigationFileListViewDelegate i_updateNavigationFileListView, CDtTreeItemViewModel i_parentDirectoryItem, CDtTreeItemViewModel i_cabinetNavigationPaneDirectoryItem, CDtThumbnailsRequest i_thumbnailsRequest, string i_otherArguments) : this(i_checkoutMode, i_filePath, i_rootNode, i_cabinet, i_fileItem, i_logicViewModel, i_updateNavigationFileListView, i_parentDirectoryItem, i_cabinetNavigationPaneDirectoryItem, i_thumbnailsRequest)
		{
			// Only this overload sets OtherArguments; the shorter constructor leaves it null.
			this.OtherArguments = i_otherArguments;
		}
	}
}
