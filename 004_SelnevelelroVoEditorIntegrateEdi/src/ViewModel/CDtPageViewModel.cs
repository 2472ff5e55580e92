using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// Page view model for one page. Index, Angle, CropBox and PossibleEdit notify only when the
    /// value really changes. The sticky-note size and bounds notify on every assignment.
    /// </summary>
    public class CDtPageViewModel : CDtPropertyChanedEventControlledViewModel
    {
        #region Field
        /// <summary>
        /// Index page of object
        /// </summary>
        private int                         _index = -1;

        #region ViewModels for Panes
        /// <summary>
        /// Data View Model (Property, Command Execution...)
        /// </summary>
        private Dictionary<string, CDtViewModelBase>    _data;
        #endregion

        /// <summary>
        /// 90 degree corner number of acute angles by the rendering (0 ~ 3)
        /// </summary>
        private int                         _angle;

        /// <summary>
        /// Display area in each page
        /// </summary>
        private  Rect		                _cropBox = Rect.Empty;

#pragma warning disable 0414
        /// <summary>
        /// Executable Edit.
        /// </summary>
        private DtPagePossibleEdit          _possibleEdit = DtPagePossibleEdit.PossibleEditAll;
#pragma warning restore 0414

        /// <summary>
        /// There is a sticky note outside the page?
        /// </summary>
        private bool _existOutsideStickyNote;

        /// <summary>
        /// StickNote page size
        /// </summary>
        private Size _stickyNotePageSize;

        /// <summary>
        /// Original Page Bounds.
        /// </summary>
        private Rect _manuscriptPageBounds;
        #endregion

        #region PropertyToBind

        /// <summary>
        /// Gets/sets a value of index.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        public int Index
        {
            get
            {
                return _index;
            }
            set
            {
                if (!Object.Equals(this._index, value))
                {
                    _index = value;
                    OnNotifyPropertyChanged("Index");
                }
            }
        }

        /// <summary>
        /// Gets/sets a value of rotate angle.
        /// </summary>
        /// <value>
        /// The rotate angle.
        /// </value>
        public int Angle
        {
            get
            {
                return _angle;
            }
            set
            {
                if (!Object.Equals(this._angle, value))
                {
                    _angle = value;
                    OnNotifyPropertyChanged("Angle");
                }
            }
        }

        /// <summary>
        /// Gets/sets a value of crop box.
        /// </summary>
        /// <value>
        /// The crop box.
        /// </value>
        public Rect CropBox
        {
            get
            {
                return _cropBox;
            }
            set
            {
                if (!Rect.Equals(this._cropBox, value))
                {
                    _cropBox = value;
                    OnNotifyPropertyChanged("CropBox");
                }
            }
        }

        /// <summary>
        /// Gets/sets a value of possible edit.
        /// </summary>
        /// <value>
        /// The possible edit.
        /// </value>
        public DtPagePossibleEdit PossibleEdit
        {
            get
            {
                return _possibleEdit;
            }
            set
            {
                if (!Object.Equals(this._possibleEdit, value))
                {
                    _possibleEdit = value;
                    OnNotifyPropertyChanged("PossibleEdit");
                }
            }
        }

        /// <summary>
        /// Gets Data.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        public Dictionary<string, CDtViewModelBase> Data
        {
            get
            {
                // Created on first read, so callers never get null.
                if (null == this._data)
                {
                    this._data = new Dictionary<string, CDtViewModelBase>();
                }

                return this._data;
            }
        }

        /// <summary>
        /// Gets/Sets need update or not Sticky Note Info)
        /// </summary>
        public bool NeedUpdateStickyNoteInfo { get; private set; }

        /// <summary>
        /// Gets/Sets whether updated Sticky Note Info or not.
        /// </summary>
        public bool IsUpdatedStickyNoteInfo { get; private set; }

        /// <summary>
        /// Gets/Sets whether there is a StickyNote outside the page.
        /// </summary>
        public bool ExistOutsideStickyNote
        {
            get
            {
                return this._existOutsideStickyNote;
            }

            set
            {
                if (this._existOutsideStickyNote != value)
                {
                    this._existOutsideStickyNote = value;
                    this.OnNotifyPropertyChanged("ExistOutsideStickyNote");
                }
            }
        }

        /// <summary>
        /// Gets/Sets StickyNote's page size
        /// </summary>
        public Size StickyNotePageSize
        {
            get
            {
                return this._stickyNotePageSize;
            }

            set
            {
                // No equality check here, so every assignment raises PropertyChanged. Each Update
                // call raises it even when the value is unchanged.
                this._stickyNotePageSize = value;
                this.OnNotifyPropertyChanged("StickyNotePageSize");
            }
        }

        /// <summary>
        /// Gets/Sets manuscript page bounds.
        /// </summary>
        public Rect ManuscriptPageBounds
        {
            get
            {
                return this._manuscriptPageBounds;
            }

            set
            {
                // Like StickyNotePageSize, this notifies on every assignment, including Rect.Empty
                // written over Rect.Empty.
                this._manuscriptPageBounds = value;
                this.OnNotifyPropertyChanged("ManuscriptPageBounds");
            }
        }

        /// <summary>
        /// Gets/Sets StickyNote's page image bounds.
        /// </summary>
        public Rect StickyNotePageImageBounds { get; set; }
        #endregion

        /// <summary>
        /// The defaults match the field initialisers (-1, 0, Rect.Empty), so this path raises no
        /// PropertyChanged at all.
        /// </summary>
        private CDtPageViewModel() : this(null, -1, 0, Rect.Empty)
        {
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_controller">Propagate changes from PropertyChanged event Controller.</param>
        /// <param name="i_pageIndex">It indicates the index of the target Page view.</param>
        /// <param name="i_angle">Relative angle of the target page view.</param>
        /// <param name="i_cropBox">Crop area, the clipping area is modified to displayed.</param>
        public CDtPageViewModel(CDtPropertyChangedEventController i_controller, int i_pageIndex, int i_angle, Rect i_cropBox)
            : base(i_controller)
        {
            // Assigned through the properties, so only values that differ from the field defaults
            // notify. For example, page 3 with angle 0 notifies Index only.
            this.Index = i_pageIndex;
            this.Angle = i_angle;
            this.CropBox = i_cropBox;
        }

        /// <summary>
        /// Update.
        /// </summary>
        /// <param name="i_model">target model</param>
        /// <SecurityNote Critical="False" Ok="True">
        ///    This function can not throw an exception.
        ///    When an exception throw, functions that called by this method show the error message.
        /// </SecurityNote>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2140:TransparentMethodsMustNotReferenceCriticalCode", Justification = "SecurityReviewed.")]
        public void Update(CDtDesktopDocumentModel i_model)
        {
            // Start from the current values so that whatever the action does not assign keeps its
            // previous value. possibleEdit is the exception and starts at 0.
            int rotateAngle = this.Angle;
            Rect cropBox = this.CropBox;
            DtPagePossibleEdit possibleEdit = 0;
            CDtStickyNotePagePreviewImageData imageData = null;

            // The lambda writes into these captured locals. They are read back only after RunNew
            // returns.
            Action getPageDataAction = new Action(() =>
            {
                // Get cropping rectangle of the page.
                cropBox = i_model.GetCropBox(this.Index);
                possibleEdit = i_model.GetPagePossibleEdit(this.Index);
                CDtPDFModel pdfModel = i_model.GetPDFModel();
                CDtPdfBasicIF pdfBasicIf = pdfModel.GetPdfBasicIF();
                // The rotation comes from the PDF interface, while the crop box and edit rights
                // come from the desktop model.
                rotateAngle = pdfBasicIf.GetRotatePage(Index);

                // Sticky-note data is fetched only when the flag is set. Otherwise imageData stays
                // null and the sticky-note fields below are cleared.
                if (this.NeedUpdateStickyNoteInfo)
                {
                    // Get sticky note page info.
                    imageData = i_model.GetStickyNotePageData(this.Index);
                }

                return;
            });

            CDtModelTaskFactory.RunNew(i_model.TaskScheduler, getPageDataAction);

            // Each property assignment may raise PropertyChanged, so this runs after the fetch and
            // not inside the action.
            this.CropBox = cropBox;
            this.Angle = rotateAngle;
            this.PossibleEdit = possibleEdit;
            if (imageData != null)
            {
                this.ExistOutsideStickyNote = imageData.ExistOutsideStickyNote;
                this.StickyNotePageSize = imageData.StickyNotePageSize;
                this.ManuscriptPageBounds = imageData.OriginalPageBounds;

                // Nothing here ever sets this back to false. Once a load succeeds it stays true,
                // even after a later call takes the else branch.
                this.IsUpdatedStickyNoteInfo = true;
            }
            else
            {
                // With no data, the outside-note state goes back to "none": false, Size.Empty,
                // Rect.Empty.
                this.ExistOutsideStickyNote = false;
                this.StickyNotePageSize = Size.Empty;
                this.ManuscriptPageBounds = Rect.Empty;
            }
        }

        /// <summary>
        /// Update StickyNote data. (via model)
        /// </summary>
        /// <param name="i_model">target model</param>
        /// <SecurityNote Critical="False" Ok="True">
        ///    This function can not throw an exception.
        ///    When an exception throw, logger log an error.
        /// </SecurityNote>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2140:TransparentMethodsMustNotReferenceCriticalCode", Justification = "SecurityReviewed.")]
        public void UpdateOutsideStickyNote(CDtDesktopDocumentModel i_model)
        {
            CDtStickyNotePagePreviewImageData imageData = null;
            // Set before fetching, so later Update calls also reload sticky-note data for this
            // page.
            this.NeedUpdateStickyNoteInfo = true;

            try
            {
                // Get sticky note page info.
                Action getStickyNotePageDataAction = new Action(() =>
                {
                    imageData = i_model.GetStickyNotePageData(this.Index);

                    return;
                });

                CDtModelTaskFactory.RunNew(i_model.TaskScheduler, getStickyNotePageDataAction);
            }
            catch (Exception e)
            {
                // Any failure is logged and swallowed. imageData then stays null and the fields
                // below are cleared.
                CDtDefines.Logger.LogErrorException(e);

                // Propagate OutOfMemoryException.
                if (e is OutOfMemoryException)
                {
                    // A bare throw keeps the original stack trace. OutOfMemoryException is the
                    // only exception that leaves this method.
                    throw;
                }
            }

            if (imageData != null)
            {
                this.StickyNotePageSize = imageData.StickyNotePageSize;
                this.ManuscriptPageBounds = imageData.OriginalPageBounds;
                this.ExistOutsideStickyNote = imageData.ExistOutsideStickyNote;

                this.IsUpdatedStickyNoteInfo = true;
            }
            else
            {
                this.ExistOutsideStickyNote = false;
                this.StickyNotePageSize = Size.Empty;
                this.ManuscriptPageBounds = Rect.Empty;
            }
        }

        /// <summary>
        /// Update StickyNote data. (via argument)
        /// </summary>
        /// <param name="i_imageData">StickyNotePage image data.</param>
        public void UpdateOutsideStickyNote(CDtStickyNotePagePreviewImageData i_imageData)
        {
            CDtStickyNotePagePreviewImageData imageData = i_imageData;
            // A null argument changes nothing: the flags and fields keep their values. The model
            // overload clears the fields instead.
            if (imageData != null)
            {
                this.NeedUpdateStickyNoteInfo = true;

                this.StickyNotePageSize = imageData.StickyNotePageSize;
                this.ManuscriptPageBounds = imageData.OriginalPageBounds;
                this.ExistOutsideStickyNote = imageData.ExistOutsideStickyNote;

                this.IsUpdatedStickyNoteInfo = true;
            }
        }

        /// <summary>
        /// Returns the string which shows all members.
        /// </summary>
        /// <returns>Returns the string which shows all members.</returns>
        public override string ToString()
        {
            return CIwToStringFormatter.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "Index", this.Index,
                "Angle", this.Angle,
                "CropBox", this.CropBox,
                "PossibleEdit", this.PossibleEdit,
                "NeedUpdateStickyNoteInfo", this.NeedUpdateStickyNoteInfo,
                "IsUpdatedStickyNoteInfo", this.IsUpdatedStickyNoteInfo,
                "ExistOutsideStickyNote", this.ExistOutsideStickyNote,
                "StickyNotePageSize", this.StickyNotePageSize,
                "ManuscriptPageBounds", this.ManuscriptPageBounds);
        }

        /// <summary>
        /// decode page information
        /// </summary>
        /// <param name="i_model">target model</param>
        /// <param name="i_controller">target PropertyChangedEventController</param>
        /// <param name="i_pageIndex">It indicates the index of the target Page view.</param>
        /// <param name="i_updateStickyNoteInfo">Should need to update StickyNote's information.</param>
        /// <returns>New CDtPageViewModel</returns>
        /// <SecurityNote Critical="False" Ok="True">
        ///    This function can not throw an exception.
        ///    When an exception throw, functions that called by this method show the error message.
        /// </SecurityNote>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2140:TransparentMethodsMustNotReferenceCriticalCode", Justification = "SecurityReviewed.")]
        public static CDtPageViewModel Create(CDtDesktopDocumentModel i_model, CDtPropertyChangedEventController i_controller, int i_pageIndex, bool i_updateStickyNoteInfo)
        {
            // The angle of 0 and the empty crop box are overwritten by Update below.
            CDtPageViewModel ret = new CDtPageViewModel(i_controller, i_pageIndex, 0, Rect.Empty);

            // Uses the WPF weak event manager. Changes to FirePropertyChangeFlag on the controller
            // reach this view model without the controller holding a strong reference to it.
            System.ComponentModel.PropertyChangedEventManager.AddListener(i_controller, ret, "FirePropertyChangeFlag");

            // Must be set before Update, because Update checks it to decide whether to fetch
            // sticky-note data on the first load.
            ret.NeedUpdateStickyNoteInfo = i_updateStickyNoteInfo;
            ret.Update(i_model);

            return ret;
        }
    }
}
