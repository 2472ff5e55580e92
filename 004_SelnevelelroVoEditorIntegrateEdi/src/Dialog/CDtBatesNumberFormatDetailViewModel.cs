/*
 * Backs a dialog that edits the left, center and right texts of a Bates number format. The
 * constructor stores the detail data and format extension. Initialize fills the macro list, loads
 * the three texts and only then subscribes to change notifications, and Terminate removes those
 * subscriptions. Choosing a macro for a slot writes its display text at that slot's insertion
 * point or over its selection. Every text change updates per-slot bit masks for empty text and
 * page-number content, refreshes HasText and HasPageNumber, and raises TextChanged.
 */
namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog 
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Globalization;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.CommonUI.MVVMToolKit;
    using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls;
    using Selnevel.elroVo.Editor.Integrate.CommonUI.Data;

    internal class CDtBatesNumberFormatDetailViewModel : CDtViewModelBase
    {
        #region Local Constants

        private const string LOG_CLASS_NAME = "CDtBatesNumberFormatDetailViewModel.";
        #endregion

        #region Fields

        private CDtBatesNumberDetailData m_detailData = null;
        private IDtBatesNumberFormatExtension m_formatExtension = null;
        /// <summary>
        /// Bit mask of the slots whose text the format extension reports as containing a page
        /// number; HasPageNumber is true while any bit is set.
        /// </summary>
        private DtBatesNumberTextInputPosition m_pageNumberInsertPosition = DtBatesNumberTextInputPosition.None;
        /// <summary>
        /// Bit mask of the slots whose text is null, empty or whitespace; it starts at All because
        /// no text has been checked yet.
        /// </summary>
        private DtBatesNumberTextInputPosition m_textEmptyPosition = DtBatesNumberTextInputPosition.None;
        #endregion

        #region Notification Event Handling Objects
        /// <summary>
        /// Raised by changeText for every slot text change, including the three calls Initialize
        /// makes while loading, as long as a handler is attached by then.
        /// </summary>
        public event EventHandler<CDtBatesNumberTextChangeEventArgs> TextChanged;
        #endregion

        #region Public Properties

        /// <summary>
        /// The three slots are null until Initialize creates them, so any method that touches them
        /// must not run before Initialize.
        /// </summary>
        public CDtBatesTextData LeftText { get; set; } = null;
        public CDtBatesTextData CenterText { get; set; } = null;
        public CDtBatesTextData RightText { get; set; } = null;

        /// <summary>
        /// Created on first access; Initialize fills it from the format extension, and adding to it
        /// again appends rather than replaces.
        /// </summary>
        public ObservableCollection<CDtListItemData> MacroList
        {
            get
            {
                if ( _macroList == null )
                {
                    _macroList = new ObservableCollection<CDtListItemData>();
                }
                return _macroList;
            }
        }

        public CDtListItemData SelectedLeftListItem
        {
            get { return _selectedLeftListItem; }
            // Re-assigning the same item raises no notification, so no macro is inserted; only a
            // change of selection leads to insertMacro through propertyChanged.
            set
            {
                if ( _selectedLeftListItem != value )
                {
                    _selectedLeftListItem = value;
                    notifyPropertyChanged();
                }
            }
        }

        public CDtListItemData SelectedCenterListItem
        {
            get { return _selectedCenterListItem; }
            set
            {
                if ( _selectedCenterListItem != value )
                {
                    _selectedCenterListItem = value;
                    notifyPropertyChanged();
                }
            }
        }

        public CDtListItemData SelectedRightListItem
        {
            get { return _selectedRightListItem; }
            set
            {
                if ( _selectedRightListItem != value )
                {
                    _selectedRightListItem = value;
                    notifyPropertyChanged();
                }
            }
        }

        public bool HasText
        {
            get { return _hasText; }
            set
            {
                if ( _hasText != value )
                {
                    _hasText = value;
                    notifyPropertyChanged();
                }
            }
        }

        public bool HasPageNumber
        {
            get { return _hasPageNumber; }
            set
            {
                if ( _hasPageNumber != value )
                {
                    _hasPageNumber = value;
                    notifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Changed only through UpdateBatesNumberInsertPosition and the resets in the constructor
        /// and Initialize; it raises no change notification.
        /// </summary>
        public DtBatesNumberTextInputPosition BatesNumberInsertPosition { get; private set; } = DtBatesNumberTextInputPosition.None;

        #endregion

        #region Constructors
        private CDtBatesNumberFormatDetailViewModel()
        {
        }

        public CDtBatesNumberFormatDetailViewModel( CDtBatesNumberDetailData i_detailData, IDtBatesNumberFormatExtension i_formatExtension )
            : this()
        {
            string methodName = LOG_CLASS_NAME + CIwLogger.GetMethodName( ".ctor" );
            try
            {
                CDtDefines.Logger.LogFunctionStart( methodName, "Argument1 = {0} : Argument2 = {1}", i_detailData, "i_formatExtension" );

                m_detailData = i_detailData;
                m_formatExtension = i_formatExtension;
                m_pageNumberInsertPosition = DtBatesNumberTextInputPosition.None;
                BatesNumberInsertPosition = DtBatesNumberTextInputPosition.None;
                // All marks every slot as empty until changeText has inspected the real texts.
                m_textEmptyPosition = DtBatesNumberTextInputPosition.All;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( methodName );
            }
        }

        #endregion
        #region Overriders

        #region ToString

        public override string ToString()
        {
            return CIwToStringFormatter.Format( CultureInfo.CurrentCulture, "Base", base.ToString(), "LeftText", LeftText, "CenterText", CenterText, "RightText", RightText,
                "MacroList", _macroList, "SelectedLeftListItem", SelectedLeftListItem, "SelectedCenterListItem", SelectedCenterListItem,
                "SelectedRightListItem", SelectedRightListItem, "HasPageNumber", HasPageNumber, "HasText", HasText );
        }

        #endregion

        #endregion
        #region Public Methods

        public void Initialize()
        {
            string methodName = LOG_CLASS_NAME + CIwLogger.GetMethodName( MethodBase.GetCurrentMethod().Name );
            try
            {
                CDtDefines.Logger.LogFunctionStart( methodName );

                // The macro list is filled before PropertyChanged is subscribed, so nothing set up
                // here can trigger a macro insert.
                var itemDatas = m_formatExtension.GetInsertMacroList();
                foreach ( var iterItemData in itemDatas )
                {
                    MacroList.Add( iterItemData );
                }
                LeftText = new CDtBatesTextData();
                CenterText = new CDtBatesTextData();
                RightText = new CDtBatesTextData();

                LeftText.Text = m_detailData.LeftText;
                CenterText.Text = m_detailData.CenterText;
                RightText.Text = m_detailData.RightText;
                // The slots must exist before this call, because changeSelection moves each slot's
                // insertion point to its end.
                changeSelection();
                // The masks are reset before the three changeText calls, so HasText and
                // HasPageNumber reflect only the loaded texts. For example, loading "", "ABC" and
                // "" leaves only Center cleared from the empty mask, so HasText becomes true.
                m_textEmptyPosition = DtBatesNumberTextInputPosition.All;
                m_pageNumberInsertPosition = DtBatesNumberTextInputPosition.None;
                BatesNumberInsertPosition = DtBatesNumberTextInputPosition.None;
                changeText( DtBatesNumberTextInputPosition.Left, LeftText.Text );
                changeText( DtBatesNumberTextInputPosition.Center, CenterText.Text );
                changeText( DtBatesNumberTextInputPosition.Right, RightText.Text );
                // Handlers are attached last, so the loading above is not handled a second time.
                PropertyChanged += propertyChanged;
                LeftText.PropertyChanged += leftTextPropertyChanged;
                CenterText.PropertyChanged += centerTextPropertyChanged;
                RightText.PropertyChanged += rightTextPropertyChanged;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( methodName );
            }
        }

        public void Terminate()
        {
            string methodName = LOG_CLASS_NAME + CIwLogger.GetMethodName( MethodBase.GetCurrentMethod().Name );
            try
            {
                CDtDefines.Logger.LogFunctionStart( methodName );

                // Detaches exactly what Initialize attached, so it needs the slot objects
                // Initialize created.
                LeftText.PropertyChanged -= leftTextPropertyChanged;
                CenterText.PropertyChanged -= centerTextPropertyChanged;
                RightText.PropertyChanged -= rightTextPropertyChanged;

                PropertyChanged -= propertyChanged;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( methodName );
            }
        }

        public void ChangeChild()
        {
            string methodName = LOG_CLASS_NAME + CIwLogger.GetMethodName( MethodBase.GetCurrentMethod().Name );
            try
            {
                CDtDefines.Logger.LogFunctionStart( methodName );

                // Moves the insertion point of all three slots to the end of their text.
                changeSelection();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( methodName );
            }
        }

        public CDtBatesNumberDetailData GetDetailData()
        {
            string methodName = LOG_CLASS_NAME + CIwLogger.GetMethodName( MethodBase.GetCurrentMethod().Name );
            // The three texts are written onto the object returned by Clone; every other field
            // keeps the value Clone gives it.
            var data = m_detailData.Clone();
            try
            {
                CDtDefines.Logger.LogFunctionStart( methodName );

                data.LeftText = LeftText.Text;
                data.CenterText = CenterText.Text;
                data.RightText = RightText.Text;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( methodName, "Return = {0}", data );
            }
            return data;
        }

        /// <summary>
        /// Sets or clears the given slot bits. For example, starting from Left, (true, Right) gives
        /// Left|Right, and then (false, Left) leaves Right.
        /// </summary>
        public void UpdateBatesNumberInsertPosition( bool i_isExistBatesNumberMacro, DtBatesNumberTextInputPosition i_position )
        {
            if ( i_isExistBatesNumberMacro )
            {
                BatesNumberInsertPosition = BatesNumberInsertPosition | i_position;
            }
            else
            {
                BatesNumberInsertPosition = BatesNumberInsertPosition & ~i_position;
            }
        }
        #endregion
        #region private methods
        private void notifyPropertyChanged( [CallerMemberName] string i_propertyName="" )
        {
            NotifyPropertyChanged( i_propertyName );
        }

        /// <summary>
        /// Handles the view model's own notifications and turns a change in a slot's selected list
        /// item into a macro insert for that slot.
        /// </summary>
        private void propertyChanged( object i_sender, PropertyChangedEventArgs i_e )
        {
            switch ( i_e.PropertyName )
            {
            case "SelectedLeftListItem":
                insertMacro( DtBatesNumberTextInputPosition.Left, SelectedLeftListItem );
                break;
            case "SelectedCenterListItem":
                insertMacro( DtBatesNumberTextInputPosition.Center, SelectedCenterListItem );
                break;
            case "SelectedRightListItem":
                insertMacro( DtBatesNumberTextInputPosition.Right, SelectedRightListItem ); 
                break;
            }
        }

        private void leftTextPropertyChanged( object i_sender, PropertyChangedEventArgs i_e )
        {
            var property = i_e.PropertyName;
            
            switch(property)
            {
                case "Text":
                    changeText( DtBatesNumberTextInputPosition.Left, LeftText.Text );
                    break;
            }
        }

        private void centerTextPropertyChanged( object i_sender, PropertyChangedEventArgs i_e )
        {
            var property = i_e.PropertyName;

            switch ( property )
            {
                case "Text":
                    changeText( DtBatesNumberTextInputPosition.Center, CenterText.Text );
                    break;
            }
        }

        private void rightTextPropertyChanged( object i_sender, PropertyChangedEventArgs i_e )
        {
            var property = i_e.PropertyName;

            switch ( property )
            {
                case "Text":
                    changeText( DtBatesNumberTextInputPosition.Right, RightText.Text );
                    break;
            }
        }

        /// <summary>
        /// Whitespace-only text counts as empty. The page-number bit follows the extension's check
        /// on the same text. Both flags are recomputed from the full masks, not only from the slot
        /// that changed.
        /// </summary>
        private void changeText( DtBatesNumberTextInputPosition i_targetPosition, string i_targetText )
        {
            if ( string.IsNullOrWhiteSpace( i_targetText ) )
            {
                m_textEmptyPosition |= i_targetPosition;
            }
            else
            {
                m_textEmptyPosition &= ~i_targetPosition;
            }

            if ( m_formatExtension.ContainsPageNumber( i_targetText ) )
            {
                m_pageNumberInsertPosition |= i_targetPosition;
            }
            else
            {
                m_pageNumberInsertPosition &= ~i_targetPosition;
            }
            HasText = (m_textEmptyPosition != DtBatesNumberTextInputPosition.All);
            HasPageNumber = (m_pageNumberInsertPosition != DtBatesNumberTextInputPosition.None);

            notifyTextChanged( i_targetPosition, i_targetText );
        }

        private void insertMacro( DtBatesNumberTextInputPosition i_position, CDtListItemData i_macroSource )
        {
            // Nothing happens for a null source, or when the extension returns an empty display
            // text for it.
            if ( i_macroSource != null )
            {
                string macroText = m_formatExtension.GetDisplayMacroText( i_macroSource );
                if ( !string.IsNullOrEmpty( macroText ) )
                {
                    CDtBatesTextData textData = null;
                    switch ( i_position )
                    {
                        case DtBatesNumberTextInputPosition.Left:
                            textData = LeftText;
                            break;
                        case DtBatesNumberTextInputPosition.Center:
                            textData = CenterText;
                            break;
                        case DtBatesNumberTextInputPosition.Right:
                            textData = RightText;
                            break;
                        // Any position other than the three single slots, such as None or All, is
                        // ignored.
                        default:
                            return;
                    }

                    string currentText = textData.Text;
                    // Zero length inserts at the insertion point. A length equal to the whole text
                    // replaces it entirely. Otherwise the selected range is cut out: for "ABCDE"
                    // with start 1 and length 2, the macro "<P>" gives "A" + "<P>" + "DE" =
                    // "A<P>DE".
                    if ( textData.ReplaceLength == 0 )
                    {
                        textData.Text = currentText.Insert( textData.InsertStartPosition, macroText );
                    }
                    else if ( textData.ReplaceLength == textData.Text.Length )
                    {
                        textData.Text = macroText;
                    }
                    else
                    {
                        string frontString = currentText.Substring( 0, textData.InsertStartPosition );
                        string backString = currentText.Substring( textData.InsertStartPosition + textData.ReplaceLength );
                        textData.Text = frontString + macroText + backString;
                    }
                    // After writing, the insertion point moves to the end of the new text, so the
                    // slot's next insert starts from there.
                    textData.MoveInsertPositionEnd();
                }
            }
        }

        private void changeSelection()
        {
            string methodName = LOG_CLASS_NAME + CIwLogger.GetMethodName( MethodBase.GetCurrentMethod().Name );
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( methodName );
                LeftText.MoveInsertPositionEnd();
                CenterText.MoveInsertPositionEnd();
                RightText.MoveInsertPositionEnd();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( methodName );
            }
        }

        private void notifyTextChanged( DtBatesNumberTextInputPosition i_position, string i_text )
        {
            // Raises the event only when a handler is attached, and passes the slot and the new
            // text.
            if ( TextChanged != null )
            {
                var e = new CDtBatesNumberTextChangeEventArgs( i_position );
                e.NewText = i_text; 
                TextChanged( this, e );
            }
        }
        #endregion private methods

        #region private members

        private ObservableCollection<CDtListItemData> _macroList = null;

        private CDtListItemData _selectedLeftListItem = null;
        private CDtListItemData _selectedCenterListItem = null;
        private CDtListItemData _selectedRightListItem = null;
        private bool _hasText = false;
        private bool _hasPageNumber = false;

        #endregion
    }
}
