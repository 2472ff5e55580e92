using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel
{
	/// <summary>
	///     Viewmodel class of signature pane.
	/// </summary>
	[SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Reviewed." )]
	[SuppressMessage( "StyleCop.CSharp.NamingRules", "SA1309:FieldNamesMustNotBeginWithUnderscore", Justification = "Reviewed." )]
	internal class CDtNavigationSignatureListViewModel : CDtViewModelBase, IDisposable
	{
		#region Member variables
		/// <summary>
		///     All signatures of all pages.
		/// </summary>
		private IEnumerable<CDtSignatureAnnotationInfo> m_signatureAnnotationSource;

		/// <summary>
		///     Display item collection.
		/// </summary>
		private CDtNavigationDisplayItemCollection<CDtSignatureData> m_displayItemCollection;

		/// <summary>
		///     Expanded info of each signature.
		/// </summary>
		private CDtLooseDictionary<CDtSignatureData, bool> m_isExpandedItem;

		/// <summary>
		///     Selected info of each signature.
		/// </summary>
		private CDtLooseDictionary<CDtSignatureData, bool> m_isSelectedItem;

		/// <summary>
		///     Whether select command or not.
		/// </summary>
		private bool m_isExecutingSelectCommand;

		/// <summary>
		///     Whether selected when selecting other pane.
		/// </summary>
		private bool m_isRefrectingSelectOnOtherPane;

		/// <summary>
		///     List of verified signatures.
		/// </summary>
		private IList<CDtSignatureData> m_verifiedSignatureList;

		/// <summary>
		///     Whether view model is being verified or not.
		/// </summary>
		private bool m_isVerifying;

		/// <summary>
		///     Whether disposed or not.
		/// </summary>
		private bool m_disposed;
		#endregion

		#region Properties
		/// <summary>
		///     Gets or sets the annotation viewmodel.
		/// </summary>
		/// <value>
		///     Annotation viewmodel.
		/// </value>
		public CDtAnnotationStatusViewModel AnnotationStatusViewModel
		{
			get { return _annotationStatusViewModel; }
			set
			{
				// Handlers are attached only in the constructor. Dispose detaches them from
				// whichever instance this property holds at that time.
				if ( !ReferenceEquals( _annotationStatusViewModel, value ) ) {
					this._annotationStatusViewModel = value;
					NotifyPropertyChanged( "AnnotationStatusViewModel" );
				}
			}
		} private CDtAnnotationStatusViewModel _annotationStatusViewModel;

		/// <summary>
		///     Gets the source for the view.
		/// </summary>
		/// <value>
		///     Source for the view.
		/// </value>
		[SuppressMessage( "Microsoft.Naming", "CA1721", Justification = "Reviewed." )]
		public IEnumerable ViewSource
		{
			get { return m_displayItemCollection; }
		}

		/// <summary>
		///     Gets or sets the focused signature.
		/// </summary>
		/// <value>
		///     Focused signature.
		///     Set object that can cast CDtNavigationSignatureDisplayItem.
		/// </value>
		public object FocusedSignature
		{
			get { return _focusedSignature; }
			set
			{
				if ( !ReferenceEquals( _focusedSignature, value ) ) {
					// A value that is not a display item is stored as null, and the change is
					// still announced.
					this._focusedSignature = value as CDtNavigationSignatureDisplayItem;
					NotifyPropertyChanged( "FocusedSignature" );
				}
			}
		} private CDtNavigationSignatureDisplayItem _focusedSignature;

		/// <summary>
		///     Gets or sets the selected signatures.
		/// </summary>
		/// <value>
		///     Selected signatures.
		///     Set collection that contains one or more CDtNavigationSignatureDisplayItem.
		/// </value>
		public ICollection SelectedSignatures
		{
			get { return _selectedSignatures; }
			set
			{
				if ( !ReferenceEquals( _selectedSignatures, value ) ) {
					this._selectedSignatures = value;
					NotifyPropertyChanged( "SelectedSignatures" );
				}
			}
		} private ICollection _selectedSignatures;

		/// <summary>
		///     Gets or sets the selected item.
		/// </summary>
		/// <value>
		///     Selected item.
		///     Set object that can cast CDtNavigationSignatureDisplayItem.
		/// </value>
		public object SelectedItem
		{
			get { return _selectedItem; }
			set
			{
				if ( !ReferenceEquals( _selectedItem, value ) ) {
					// As with FocusedSignature, a value of any other type is stored as null.
					this._selectedItem = value as CDtNavigationSignatureDisplayItem;
					NotifyPropertyChanged( "SelectedItem" );
				}
			}
		} private CDtNavigationSignatureDisplayItem _selectedItem;

		/// <summary>
		///     Gets the command to select signature.
		/// </summary>
		/// <value>
		///     Command to select signature.
		/// </value>
		public ICommand SelectSignatureCommand
		{
			get
			{
				if ( this._selectSignatureCommand == null ) {
					// Created on first read. AnnotationStatusViewModel must be set then, because
					// the CanExecute parameter is taken from it.
					this._selectSignatureCommand = new CDtIntegrateRelayCommand( this.selectSignatureExecute, this.selectSignatureCanExecute, this.AnnotationStatusViewModel.ParameterForRelayCommandCanExecute );
				}

				return this._selectSignatureCommand;
			}
		} private ICommand _selectSignatureCommand;
		#endregion

		#region Method
		/// <summary>
		///     Initializes a new instance of the CDtNavigationSignatureListViewModel class.
		/// </summary>
		/// <param name="i_annotationStatusViewModel">
		///     Annotation viewmodel.
		/// </param>
		public CDtNavigationSignatureListViewModel( CDtAnnotationStatusViewModel i_annotationStatusViewModel )
		{
			AnnotationStatusViewModel = i_annotationStatusViewModel;

			this.m_disposed = false;
			// Without a signature source nothing is subscribed or built, and ViewSource stays
			// null.
			if ( AnnotationStatusViewModel.SignatureSourceCollection != null ) {
				AnnotationStatusViewModel.SignatureSourceCollection.CollectionChanged += signatureCollectionChangedEventHandler;
				AnnotationStatusViewModel.Selection.SelectedAnnotationChanged += selectedAnnotationChanged;
				AnnotationStatusViewModel.SignatureVerified += signatureVerifiedEventHandler;
				AnnotationStatusViewModel.PropertyChanged += this.annotationStatusVMPropertyChangedEventHandler;
				AnnotationStatusViewModel.PageEdited += this.pageEditedEventHandler;
				AnnotationStatusViewModel.Search.SearchFoundManuscriptEvent += this.searchFoundManuscriptEventHandler;

				// initialization
				this.m_isExecutingSelectCommand = false;
				this.m_isRefrectingSelectOnOtherPane = false;

				// create display item source.
				this.m_signatureAnnotationSource = AnnotationStatusViewModel.AnnotationSourceCollection.Where( ( a ) => { return a.AppAnnotationType.Equals( AnnotationTypes.Signature ); } ).Cast<CDtSignatureAnnotationInfo>();
				// These use the same comparer as the display collection, so expanded and selected
				// state is found for any signature object the comparer treats as equal.
				this.m_isExpandedItem = new CDtLooseDictionary<CDtSignatureData, bool>( CDtSourceManager.SignatureEqualityComparer );
				this.m_isSelectedItem = new CDtLooseDictionary<CDtSignatureData, bool>( CDtSourceManager.SignatureEqualityComparer );
				this.m_verifiedSignatureList = new List<CDtSignatureData>();
				this.m_isVerifying = false;

				// create display item collection
				this.m_displayItemCollection = new CDtNavigationDisplayItemCollection<CDtSignatureData>( CDtSourceManager.SignatureEqualityComparer, CDtSourceManager.SignatureComparer, AnnotationStatusViewModel.SignatureSourceCollection );
				this.m_displayItemCollection.CreateDisplayItem = this.createDisplayItem;
				// Must run last. Building the items calls createDisplayItem, which reads the
				// verified list and both state dictionaries, so these have to exist first.
				this.m_displayItemCollection.ResetDisplayItemCollection();
			}
		}

		/// <summary>
		///    Releases unmanaged and - optionally - managed resources
		/// </summary>
		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		/// <summary>
		///     Releases unmanaged and - optionally - managed resources.
		/// </summary>
		/// <param name="i_disposing">
		///     True : end both managed resources and unmanaged resource.
		///     False : end unmanaged resource.
		/// </param>
		protected virtual void Dispose( bool i_disposing )
		{
			if ( !this.m_disposed ) {
				if ( i_disposing ) {
					// The display collection is disposed before the handlers are detached and the
					// view model released. m_disposed is set only on the managed path, so after
					// Dispose(false) a later Dispose(true) still runs.
					if ( this.m_displayItemCollection != null ) {
						this.m_displayItemCollection.Dispose();
						this.m_displayItemCollection = null;
					}

					if ( this.AnnotationStatusViewModel != null ) {
						AnnotationStatusViewModel.Search.SearchFoundManuscriptEvent -= this.searchFoundManuscriptEventHandler;
						if ( AnnotationStatusViewModel.SignatureSourceCollection != null ) {
							AnnotationStatusViewModel.SignatureSourceCollection.CollectionChanged -= signatureCollectionChangedEventHandler;
						}
						AnnotationStatusViewModel.Selection.SelectedAnnotationChanged -= selectedAnnotationChanged;
						AnnotationStatusViewModel.SignatureVerified -= signatureVerifiedEventHandler;
						AnnotationStatusViewModel.PropertyChanged -= this.annotationStatusVMPropertyChangedEventHandler;
						AnnotationStatusViewModel.PageEdited -= this.pageEditedEventHandler;
						this._annotationStatusViewModel = null;
					}

					this.m_disposed = true;
				}
			}
		}

		/// <summary>
		///     Return a string that represents the current object.
		/// </summary>
		/// <returns>
		///     A string formatted as AnnotationStatusViewModel, SelectedItem, ViewSource,
		///     FocusedSignature, SelectedSignatures as key-value pair.
		/// </returns>
		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append( "AnnotationStatusViewModel : " ).Append( this.AnnotationStatusViewModel );
			stringBuilder.Append( ", SelectedItem : " ).Append( this.SelectedItem );
			stringBuilder.Append( ", ViewSource : " ).Append( this.ViewSource );
			stringBuilder.Append( ", FocusedSignature : " ).Append( this.FocusedSignature );
			stringBuilder.Append( ", SelectedSignatures : " ).Append( this.SelectedSignatures );
			return stringBuilder.ToString();
		}

		/// <summary>
		///     Process for annotation status viewmodel PropertyChanged.
		/// </summary>
		/// <param name="i_sender">
		///     Sender of the event.
		/// </param>
		/// <param name="io_args">
		///     Arguments of the event.
		/// </param>
		private void annotationStatusVMPropertyChangedEventHandler( object i_sender, PropertyChangedEventArgs io_args )
		{
			if ( io_args != null ) {
				switch ( io_args.PropertyName) {
					case "IsUpdatingSource":
						// Only the change to false matters. It ends a source update and lifts the
						// block set in signatureVerifiedEventHandler.
						if ( !AnnotationStatusViewModel.IsUpdatingSource ) {
							this.m_isVerifying = false;
						}

						break;

					default:
						break;
				}
			}
		}

		/// <summary>
		///     Process for source collection changed.
		/// </summary>
		/// <param name="i_sender">
		///     Sender of the event.
		/// </param>
		/// <param name="i_args">
		///     Arguments of the event.
		/// </param>
		[SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed." )]
		private void signatureCollectionChangedEventHandler( object i_sender, NotifyCollectionChangedEventArgs i_args )
		{
			if ( i_args != null ) {
				switch ( i_args.Action ) {
					// Added or moved signatures need no bookkeeping, because new items have no
					// stored state and moves keep the keys.
					case NotifyCollectionChangedAction.Add:
					case NotifyCollectionChangedAction.Move:
						// nothing
						break;

					case NotifyCollectionChangedAction.Replace: {
						// update items
						for ( int i = 0; i < i_args.OldItems.Count; i++ ) {
							// Old and new items are paired by index. State moves to the new key
							// only when the comparer sees two different signatures; for equal ones
							// the existing entry already applies.
							CDtSignatureData oldData = i_args.OldItems[i] as CDtSignatureData;
							CDtSignatureData newData = i_args.NewItems[i] as CDtSignatureData;

							if ( !CDtSourceManager.SignatureEqualityComparer.Equals( oldData, newData ) ) {
								if ( this.m_isExpandedItem.ContainsKey( oldData ) ) {
									this.m_isExpandedItem[newData] = this.m_isExpandedItem[oldData];
									this.m_isExpandedItem.Remove( oldData );
								}

								if ( this.m_isSelectedItem.ContainsKey( oldData ) ) {
									this.m_isSelectedItem[newData] = this.m_isSelectedItem[oldData];
									this.m_isSelectedItem.Remove( oldData );
								}
							}
						}
					}

					break;

					case NotifyCollectionChangedAction.Remove: {
						// update items
						foreach ( CDtSignatureData curData in i_args.OldItems.Cast<CDtSignatureData>() ) {
							// Removed signatures lose their stored state, so one that is added
							// again starts without any.
							if ( this.m_isExpandedItem.ContainsKey( curData ) ) {
								this.m_isExpandedItem.Remove( curData );
							}

							if ( this.m_isSelectedItem.ContainsKey( curData ) ) {
								this.m_isSelectedItem.Remove( curData );
							}
						}
					}

					break;

					case NotifyCollectionChangedAction.Reset:
						// A reset can replace every item, so all stored state is dropped.
						this.m_isExpandedItem.Clear();
						this.m_isSelectedItem.Clear();
						break;

					default:
						break;
				}
			}
		}

		/// <summary>
		///     Process for annotation selection changed.
		/// </summary>
		/// <param name="i_sender">
		///     Sender of the event.
		/// </param>
		/// <param name="i_args">
		///     Arguments of the event.
		/// </param>
		private void selectedAnnotationChanged( object i_sender, CDtSelectedAnnotationChangedEventArgs i_args )
		{
			// Selection changes raised by this pane's own command are skipped. The flag set below
			// makes the select command ignore any execution caused by clearing SelectedItem here.
			if ( i_args != null && !this.m_isExecutingSelectCommand ) {
				try {
					this.m_isRefrectingSelectOnOtherPane = true;
					if ( i_args.AnnotationViewModelList != null ) {
						// Only a non-null list from the other pane clears this pane's selection.
						this.SelectedItem = null;
					}
				}
				finally {
					// Cleared in finally, so a throwing property change cannot block the select
					// command for good.
					this.m_isRefrectingSelectOnOtherPane = false;
				}
			}
		}

		/// <summary>
		///     Process for signature verified.
		/// </summary>
		/// <param name="i_sender">
		///     Sender of the event.
		/// </param>
		/// <param name="i_args">
		///     Arguments of the event.
		/// </param>
		private void signatureVerifiedEventHandler( object i_sender, CDtSignatureVerifyEventArgs i_args )
		{
			try {
				CDtDefines.LOGGER.LogLocalFunctionStart( "CDtNavigationSignatureListViewModel.signatureVerifiedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args );
				if (i_args != null) {
					// Copied with ToList, so the entries createDisplayItem removes do not alter
					// the event's list. m_isVerifying blocks the select command until
					// IsUpdatingSource turns false.
					this.m_verifiedSignatureList = i_args.VerifyDataList.ToList();
					this.m_isVerifying = true;
				}

				// Cleared even when no arguments arrive, so the pane keeps no selection from
				// before verification.
				this.SelectedItem = null;
			}
			finally {
					CDtDefines.LOGGER.LogLocalFunctionEnd( "CDtNavigationSignatureListViewModel.signatureVerifiedEventHandler" );
			}
		}

		/// <summary>
		///     Process for page edited.
		/// </summary>
		/// <param name="i_sender">
		///     Sender of the event.
		/// </param>
		/// <param name="i_args">
		///     Arguments of the event.
		/// </param>
		private void pageEditedEventHandler( object i_sender, EventArgs i_args )
		{
			// A page edit clears the pane's selection.
			this.SelectedItem = null;
		}

		/// <summary>
		///     Process for search found manuscript.
		/// </summary>
		/// <param name="i_sender">
		///     Sender of the event.
		/// </param>
		/// <param name="i_args">
		///     Arguments of the event.
		/// </param>
		private void searchFoundManuscriptEventHandler( object i_sender, EventArgs i_args )
		{
			// A search result clears the pane's selection.
			this.SelectedItem = null;
		}

		/// <summary>
		///     Process for the select command.
		/// </summary>
		/// <param name="i_parameter">
		///     This parameter always does nothing.
		/// </param>
		[SuppressMessage( "SonarQube", "CSharpSquid:S1541", Justification = "Reviewed." )]
		private void selectSignatureExecute( object i_parameter )
		{
			try {
				CDtDefines.LOGGER.LogLocalFunctionStart( "CDtNavigationSignatureListViewModel.selectSignatureExecute", "Argument1 = {0}", i_parameter );
				// Does nothing while verification results are pending or while this pane only
				// mirrors a selection made elsewhere, so those updates are not pushed back into
				// the editor.
				if ( ( AnnotationStatusViewModel != null ) && !this.m_isVerifying && !this.m_isRefrectingSelectOnOtherPane ) {
					// Makes selectedAnnotationChanged ignore the selection events this method
					// raises itself.
					this.m_isExecutingSelectCommand = true;
					if ( this.SelectedSignatures != null && 0 < this.SelectedSignatures.Count ) {
						// int.MinValue marks an unset value. Without a selected item the page
						// stays negative and the check below skips selection. Without a focused
						// item no signature sorts last.
						int pageNumber = int.MinValue;
						int focusedSignatureID = int.MinValue;

						if ( this.SelectedItem != null ) {
							pageNumber = this._selectedItem.SourceItem.PageNumber;
							if ( AnnotationStatusViewModel.Common.CurrentPageIndex != pageNumber ) {
								AnnotationStatusViewModel.Common.SetCurrentPageWithSelectPage( pageNumber );
							}

							// Read again after the switch, so the annotation lookup uses the page
							// that is actually current rather than the one requested.
							pageNumber = AnnotationStatusViewModel.Common.CurrentPageIndex;
						}

						if ( this.FocusedSignature != null ) {
							focusedSignatureID = this._focusedSignature.SourceItem.SignatureID;
						}

						IList<uint> selectAnnotationIDList = this.getSelectAnnotationIDList( pageNumber, focusedSignatureID );

						if ( ( 0 <= pageNumber ) && ( 0 < selectAnnotationIDList.Count ) ) {
							// abort before operation.
							IList<CDtAbstractAnnotationDrawingInfo> selectDataList = AnnotationStatusViewModel.GetAnnotation( pageNumber, selectAnnotationIDList );
							AnnotationStatusViewModel.CancelAddAnnotation();
							AnnotationStatusViewModel.CancelSelectAreaMode();
							AnnotationStatusViewModel.Selection.UnSelectAll( false );
							AnnotationStatusViewModel.Selection.Select( selectDataList, DtGroupDrawingMode.None, true, true );
							// The focused signature was ordered last, so it is the one scrolled
							// to. With no focused signature on this page, the last selected one is
							// used.
							CDtAbstractAnnotationDrawingInfo focusedData = selectDataList.LastOrDefault();
							if ( focusedData != null ) {
								// BringIntoView
								AnnotationStatusViewModel.Selection.BringIntoView( DtBringIntoViewSearchMethod.ID, DtTargetType.Annotation, focusedData.ID, DtBringIntoViewTrigger.UserSelect );
							}
						}
					}
					else {
						// if there is no signature, unselect all.
						if ( this.m_verifiedSignatureList.Count == 0 ) {
							// Reached when nothing is selected in the pane. The editor selection
							// is cleared only when no verified signatures are still waiting to be
							// rebuilt as selected items.
							AnnotationStatusViewModel.Selection.UnSelectAll( true );
						}
					}
				}
			}
			finally {
				// Reset in finally, so an exception inside the command cannot leave later
				// selection events from other panes ignored.
				this.m_isExecutingSelectCommand = false;
				CDtDefines.LOGGER.LogLocalFunctionEnd( "CDtNavigationSignatureListViewModel.selectSignatureExecute" );
			}
		}

		/// <summary>
		///     Get select annotation IDs.
		/// </summary>
		/// <param name="i_currentPageIndex">
		///     Current page index.
		/// </param>
		/// <param name="i_focusSignatureID">
		///     Focused signature ID.
		/// </param>
		/// <returns>
		///     Annotation ID list.
		/// </returns>
		private IList<uint> getSelectAnnotationIDList( int i_currentPageIndex, int i_focusSignatureID )
		{
			// get selected annotation ID.
			IEnumerable<CDtSignatureAnnotationInfo> signaturesForCurrentPage = this.SelectedSignatures
				.Cast<CDtNavigationSignatureDisplayItem>()
				.Where( ( a ) => { return a.SourceItem.PageNumber == i_currentPageIndex; } )
				.Join( this.m_signatureAnnotationSource.Where( ( a ) => { return a.PageNumber == i_currentPageIndex; } ), item => item.SourceItem.SignatureID, info => info.SignatureID, ( item, info ) => info )
				.OrderBy( ( a ) => { if ( a.SignatureID.Equals( i_focusSignatureID ) ) { return 1; } else { return 0; } } );
			// Keeps only the selected items on the given page and joins them to that page's
			// annotations by signature ID. The focused signature is ordered last. Join keeps the
			// pane's order and OrderBy is stable, so signatures 3, 7, 5 selected in that order
			// with focus on 7 give their annotations in the order 3, 5, 7. A page of int.MinValue
			// matches nothing and gives an empty list. Several annotations sharing one signature
			// ID each add an entry.
			return signaturesForCurrentPage.Select( ( a ) => { return a.AnnotationID; } ).ToList();
		}

		/// <summary>
		///     Gets whether select command can execute or not.
		/// </summary>
		/// <param name="i_parameter">
		///     This parameter always does nothing.
		/// </param>
		/// <returns>
		///     True : if select command can execute, return True.
		///     False : if select command can not execute, return False.
		/// </returns>
		private bool selectSignatureCanExecute( object i_parameter )
		{
			bool canExecute = false;
			// Selecting from the pane is refused while a temporary signature is being selected or
			// insert tracking is active.
			if ( ( AnnotationStatusViewModel != null ) && ( !this.isSelectTemporarySignature() && !AnnotationStatusViewModel.AnnotationEdit.IsInsertTracking ) ) {
				// Other conditional check is done in AnnotationStatusViewModel.Selection.BringIntoView method.
				canExecute = true;
			}

			return canExecute;
		}

		/// <summary>
		///     Create item.
		/// </summary>
		/// <param name="i_item">
		///     Item to create.
		/// </param>
		/// <returns>
		///     Signature panel item.
		/// </returns>
		[SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed." )]
		private CDtNavigationSignatureDisplayItem createDisplayItem( CDtSignatureData i_item )
		{
			CDtNavigationSignatureDisplayItem displayItem = null;

			// Returns null for a null item, an invalid source or a temporary signature, so these
			// get no display item here.
			if ( i_item != null && !AnnotationStatusViewModel.IsSourceInvalid && i_item.CertificateType != SignatureCertificateType.TemporarySign ) {
				// For Verify
				CDtSignatureData verifiedData = this.m_verifiedSignatureList.FirstOrDefault( ( a ) => { return CDtSourceManager.SignatureEqualityComparer.Equals( a, i_item ); } );

				// Get display item
				displayItem = this.m_displayItemCollection.GetDisplayItem( i_item ) as CDtNavigationSignatureDisplayItem;
				// An existing display item is reused unless the signature is in the verified list.
				// In that case a fresh item is built and marked selected.
				if ( ( displayItem == null ) || ( verifiedData != null ) ) {
					displayItem = new CDtNavigationSignatureDisplayItem( i_item, this.m_isExpandedItem, this.m_isSelectedItem, this.getLogoSignature, this.isSelectTemporarySignature );

					if ( verifiedData != null ) {
						displayItem.IsSelected = true;
						// Each verified entry applies only once. Once the list is empty, the
						// select command may again clear the editor selection when nothing is
						// selected.
						this.m_verifiedSignatureList.Remove( verifiedData );
					}
				}
			}

			return displayItem;
		}

		/// <summary>
		///     Gets the logo signature image path of the specified item.
		/// </summary>
		/// <param name="io_item">
		///     Target item.
		/// </param>
		/// <returns>
		///     Logo signature image path.
		/// </returns>
		[SuppressMessage( "Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Reviewed." )]
		private string getLogoSignature( CDtSignatureData io_item )
		{
			string logoFilePath = string.Empty;

			try {
				CDtDefines.LOGGER.LogLocalFunctionStart( "CDtNavigationSignatureListViewModel.getLogoSignature", "Argument1 = {0}", io_item );
				logoFilePath = io_item.LogoFilePath;
				// A path is looked up only while the item has none. First requires an annotation
				// with the same page and signature ID and throws InvalidOperationException
				// otherwise.
				if ( string.IsNullOrEmpty( logoFilePath ) ) {
					// Only created by pdf, get realtime logo
					uint matchedAnnotation = this.m_signatureAnnotationSource
						.Where( ( a ) => { return a.PageNumber.Equals( io_item.PageNumber ) && a.SignatureID.Equals( io_item.SignatureID ); } )
						.Select( ( a ) => { return a.AnnotationID; } )
						.First();
					// After Dispose the view model is null, and the path stays as it was read from
					// the item.
					if ( AnnotationStatusViewModel != null ) {
						logoFilePath = AnnotationStatusViewModel.GetAnnotationLogoImage( io_item.PageNumber, matchedAnnotation );
					}
				}

				// Written back to the item, so later calls skip the lookup once a non-empty path
				// is stored.
				io_item.LogoFilePath = logoFilePath;
			}
			finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd( "CDtNavigationSignatureListViewModel.getLogoSignature", "Return = {0} : Result1 = {1}", logoFilePath, io_item );
			}

			return logoFilePath;
		}

		/// <summary>
		///     Whether select temporary signature.
		/// </summary>
		/// <returns>
		///     Whether select temporary signature.
		/// </returns>
		private bool isSelectTemporarySignature()
		{
			bool existTempSign = false;
			// True only in DtEditMode.SelectTemporarySignature.
			if ( ( AnnotationStatusViewModel != null ) && AnnotationStatusViewModel.CurrentEditMode == DtEditMode.SelectTemporarySignature ) {
				existTempSign = true;
			}

			return existTempSign;
		}
		#endregion

		/// <summary>
		///     View item that will display at right side pane.
		/// </summary>
		[SuppressMessage( "Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Reviewed." )]
		private class CDtNavigationSignatureDisplayItem : CDtNavigationDisplayItemBase<CDtSignatureData>, IDtNavigationExpandableItem
		{
			#region Member variable.
			/// <summary>
			///      Dictionary for getting expanded value.
			/// </summary>
			private CDtLooseDictionary<CDtSignatureData, bool> m_lookupIsExpanded;

			/// <summary>
			///     Dictionary for getting selected value.
			/// </summary>
			private CDtLooseDictionary<CDtSignatureData, bool> m_lookupIsSelected;

			/// <summary>
			///     Func for whether selecting temporary signature.
			/// </summary>
			private Func<bool> m_isSelectTemporarySignature;
			#endregion

			#region Property.
			/// <summary>
			///     Gets the double click command.
			/// </summary>
			/// <value>
			///     Double click command.
			/// </value>
			public ICommand DoubleClickCommand
			{
				get
				{
					if ( this._doubleClickCommand == null ) {
						this._doubleClickCommand = new CDtIntegrateRelayCommand( this.doubleClickExecute );
					}

					return this._doubleClickCommand;
				}
			} private ICommand _doubleClickCommand;

			/// <summary>
			///     Gets the verification result.
			/// </summary>
			/// <value>
			///     Verification result.
			/// </value>
			public SignatureValidState Verify
			{
				get { return SourceItem.Verify; }
			}

			/// <summary>
			///     Gets the valid state.
			/// </summary>
			/// <value>
			///     Valid state.
			/// </value>
			public SignatureValidState ValidState
			{
				get { return SourceItem.ValidState; }
			}

			/// <summary>
			///     Gets the name of the sign name.
			/// </summary>
			/// <value>
			///     Sign name.
			/// </value>
			public string SignName
			{
				get { return SourceItem.SignName; }
			}

			/// <summary>
			///     Gets or sets a value indicating whether selected.
			/// </summary>
			/// <value>
			///     True if selected, false if not.
			/// </value>
			public bool IsSelected
			{
				get
				{
					bool isSelected = false;
					if ( this.m_lookupIsSelected != null ) {
						isSelected = this.m_lookupIsSelected[SourceItem];
					}

					return isSelected;
				}

				set
				{
					// Ignored while a temporary signature is being selected. The notification is
					// raised only when the value actually changes.
					if ( this.m_isSelectTemporarySignature != null && !this.m_isSelectTemporarySignature() && this.m_lookupIsSelected != null && !this.m_lookupIsSelected[SourceItem].Equals( value ) ) {
						this.m_lookupIsSelected[SourceItem] = value;
						NotifyPropertyChanged( "IsSelected" );
					}
				}
			}

			/// <summary>
			///     Gets or sets the detail item is expanded or not.
			/// </summary>
			/// <value>
			///     True if expanded, false if not.
			/// </value>
			public bool IsDetailExpanded
			{
				get
				{
					bool isExpanded = false;
					if ( this.m_lookupIsExpanded != null ) {
						isExpanded = this.m_lookupIsExpanded[SourceItem];
					}

					return isExpanded;
				}

				set
				{
					// Unlike IsSelected, this announces the change even when the value stays the
					// same.
					if ( this.m_isSelectTemporarySignature != null && !this.m_isSelectTemporarySignature() && this.m_lookupIsExpanded != null ) {
						this.m_lookupIsExpanded[SourceItem] = value;
						NotifyPropertyChanged( "IsDetailExpanded" );
					}
				}
			}
			#endregion

			#region Method.
			/// <summary>
			///     Initializes a new instance of the CDtNavigationSignatureListViewModel.CDtNavigationSignatureDisplayItem class.
			/// </summary>
			/// <param name="i_source">
			///     Source of the item.
			/// </param>
			/// <param name="i_lookupIsExpanded">
			///     Dictionary for getting expanded.
			/// </param>
			/// <param name="i_lookupIsSelected">
			///     Dictionary for getting selected.
			/// </param>
			/// <param name="i_getSignatureImagePath">
			///     Func list for getting logo image path.
			/// </param>
			/// <param name="i_isSelectTemporarySignature">
			///     Func for whether selecting temporary signature.
			/// </param>
			public CDtNavigationSignatureDisplayItem( object i_source, CDtLooseDictionary<CDtSignatureData, bool> i_lookupIsExpanded, CDtLooseDictionary<CDtSignatureData, bool> i_lookupIsSelected, Func<CDtSignatureData, string> i_getSignatureImagePath, Func<bool> i_isSelectTemporarySignature )
				: base( i_source as CDtSignatureData )
			{
				this.m_lookupIsExpanded = i_lookupIsExpanded;
				this.m_lookupIsSelected = i_lookupIsSelected;
				// i_source must be a CDtSignatureData. Otherwise the cast gives a null SourceItem,
				// and the detail constructor reads its certificate.
				this.m_detailItems = new List<CDtNavigationDisplayItemBase<CDtSignatureData>>() { new CDtNavigationSignatureDetail( this.SourceItem, i_getSignatureImagePath ) };
				this.m_isSelectTemporarySignature = i_isSelectTemporarySignature;
			}

			/// <summary>
			///     Return a string that represents the current object.
			/// </summary>
			/// <returns>
			///     A string formatted as IsSignatureDateEnable, SignatureID, SignatureDate as key-value pair.
			/// </returns>
			public override string ToString()
			{
				StringBuilder retStr = new StringBuilder();
				// "{0, 5}" right-aligns to five characters, so False fills the width and True
				// becomes " True". "{0 ,8}" pads the ID to eight characters, so 42 gives six
				// spaces followed by 42.
				retStr.Append( "IsSignatureDateEnable : " ).AppendFormat( CultureInfo.InvariantCulture, "{0, 5}", this.SourceItem.IsSignatureDateEnable );
				retStr.Append( ", SignatureID : " ).AppendFormat( CultureInfo.InvariantCulture, "{0 ,8}", this.SourceItem.SignatureID );
				retStr.Append( ", SignatureDate : " ).Append( this.SourceItem.SignatureDate );
				return retStr.ToString();
			}

			/// <summary>
			///     Process for the select command.
			/// </summary>
			/// <param name="i_parameter">
			///     This parameter always does nothing.
			/// </param>
			private void doubleClickExecute( object i_parameter )
			{
				// In temporary signature selection mode the setter ignores this, so a double-click
				// does nothing.
				this.IsDetailExpanded = !this.IsDetailExpanded;
			}
			#endregion

			/// <summary>
			///     Signature data for the display item.
			/// </summary>
			[SuppressMessage( "Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Reviewed." )]
			private class CDtNavigationSignatureDetail : CDtNavigationDisplayItemBase<CDtSignatureData>
			{
				#region Private members
				/// <summary>
				///     Func for getting file path of signature logo image.
				/// </summary>
				private Func<CDtSignatureData, string> m_getSignatureImagePath;

				/// <summary>
				///     General date time patterns of the current culture.
				/// </summary>
				private static IEnumerable<string> s_generalDateTimeFormats =
					CultureInfo.CurrentCulture.DateTimeFormat.GetAllDateTimePatterns( 'G' ).Select( ( pattern ) => { return pattern; } );
				#endregion

				#region Properties
				/// <summary>
				///     Gets the logo signature image path.
				/// </summary>
				/// <value>
				///     Logo signature image path.
				/// </value>
				public string LogoFilePath
				{
					get {
						// A null result is not cached, so the path is requested again on the next
						// read.
						if ( this._logoFilePath == null && this.m_getSignatureImagePath != null ) {
							this._logoFilePath = this.m_getSignatureImagePath( this.SourceItem );
						}

						return _logoFilePath;
					}
				} private string _logoFilePath;

				/// <summary>
				///     Gets the verification result.
				/// </summary>
				/// <value>
				///     Verification result.
				/// </value>
				public SignatureValidState Verify
				{
					get
					{
						return SourceItem.Verify;
					}
				}

				/// <summary>
				///     Gets the name of the simple name for issued.
				/// </summary>
				/// <value>
				///     Simple name for issued.
				/// </value>
				public string SimpleNameIssuedTo
				{
					get;
					private set;
				}

				/// <summary>
				///     Gets the name of the simple name for issued by.
				/// </summary>
				/// <value>
				///     Simple name for issued by.
				/// </value>
				public string SimpleNameIssuedBy
				{
					get;
					private set;
				}

				/// <summary>
				///     Gets the page number which has target signature.
				/// </summary>
				/// <value>
				///     Page number which has target signature.
				/// </value>
				public string PageNumber
				{
					get
					{
						if ( this._pageNumber == null ) {
							CDtSignatureData signatureData = this.SourceItem;
							if ( signatureData != null ) {
								// Stored zero-based and shown one-based, so index 0 displays "1".
								// The text is cached after the first read.
								this._pageNumber = ( signatureData.PageNumber + 1 ).ToString( CultureInfo.CurrentCulture );
							}
						}

						return this._pageNumber;
					}
				} private string _pageNumber;

				/// <summary>
				///     Gets a value indicating whether visible.
				/// </summary>
				/// <value>
				///     True if visible, false if not.
				/// </value>
				public bool Visible
				{
					get
					{
						return this.SourceItem.Visible;
					}
				}

				/// <summary>
				///     Gets the signature date.
				/// </summary>
				/// <value>
				///     Signature date.
				/// </value>
				public string SignatureDate
				{
					get
					{
						// DateTime.MinValue stands for no date and leaves this null. A formatted
						// date is cached.
						if ( this._signatureDate == null && this.SourceItem.SignatureDate != DateTime.MinValue ) {
							// Uses the first 'G' pattern of the culture that was current when this
							// type was initialized. Formatting itself uses the culture current at
							// the time of the call.
							this._signatureDate = this.SourceItem.SignatureDate.ToString( s_generalDateTimeFormats.First(), CultureInfo.CurrentCulture );
						}

						return this._signatureDate;
					}
				} private string _signatureDate;

				/// <summary>
				///     Gets a value indicating whether the signature date is enable.
				/// </summary>
				/// <value>
				///     True if is signature date enable, false if not.
				/// </value>
				public bool IsSignatureDateEnable
				{
					get
					{
						return this.SourceItem.IsSignatureDateEnable;
					}
				}
				#endregion

				/// <summary>
				///     Initializes a new instance of the CDtNavigationSignatureListViewModel.CDtNavigationSignatureDisplayItem.CDtNavigationSignatureDetail class.
				/// </summary>
				/// <param name="i_source">
				///     Source of the item.
				/// </param>
				/// <param name="i_getSignatureImagePath">
				///     Func list for getting logo image path.
				/// </param>
				public CDtNavigationSignatureDetail( CDtSignatureData i_source, Func<CDtSignatureData, string> i_getSignatureImagePath )
					: base( i_source )
				{
					this.m_getSignatureImagePath = i_getSignatureImagePath;
					if ( this.SourceItem.X509Certificate != null ) {
						// false gives the subject's simple name and true the issuer's. Without a
						// certificate both stay null.
						this.SimpleNameIssuedTo = this.SourceItem.X509Certificate.GetNameInfo( System.Security.Cryptography.X509Certificates.X509NameType.SimpleName, false );
						this.SimpleNameIssuedBy = this.SourceItem.X509Certificate.GetNameInfo( System.Security.Cryptography.X509Certificates.X509NameType.SimpleName, true );
					}
				}
			}
		}
	}
}
