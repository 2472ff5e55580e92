/*
 * An editable combo box that keeps a most-recent-first search history of up to ten words as its
 * items, with its Text two-way bound to SearchWord. AddSearchHistory moves or inserts a word at
 * the top and trims the oldest entry, while SetSearchHistory and GetSearchHistory load and export
 * the list. While the drop-down is open, selection changes are not applied: the selected item is
 * held in m_reservedSelectItemData and the selection is cleared. When the list closes, that item
 * is selected only if the user pressed Enter or clicked an item. MaxLength is copied to the
 * template's text box once, on first load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Controls
{
    /// <summary>
    /// Search combo box which keeps the search history.<br />
    /// 検索履歴を保持する検索コンボボックス。<br />
    /// </summary>
    [CLSCompliant(false)]
    public class CDtSearchComboBox : ComboBox
    {
        #region Fields

        /// <summary>
        /// Upper bound on history entries; the entry pushed past it is dropped from the end.
        /// </summary>
        private const int HISTORY_MAX = 10;

        /// <summary>
        /// Backs the box's text through the two-way binding made in the constructor; the default is
        /// an empty string.
        /// </summary>
        public static readonly DependencyProperty SearchWordProperty =
            DependencyProperty.Register
                                     ( "SearchWord",
                                       typeof( string ),
                                       typeof( CDtSearchComboBox ),
                                       new FrameworkPropertyMetadata
                                           ( string.Empty,
                                             FrameworkPropertyMetadataOptions.AffectsMeasure ) );

        public static readonly DependencyProperty SearchOptionProperty =
            DependencyProperty.Register
                                     ( "SearchOption",
                                       typeof( DtSearchOption ),
                                       typeof( CDtSearchComboBox ),
                                       new FrameworkPropertyMetadata
                                           ( DtSearchOption.None,
                                             FrameworkPropertyMetadataOptions.AffectsMeasure ) );

        /// <summary>
        /// Copied to the editable text box on first load; the default 0 means TextBox applies no
        /// limit.
        /// </summary>
        public static readonly DependencyProperty MaxLengthProperty =
            DependencyProperty.Register
                                     ( "MaxLength",
                                       typeof( int ),
                                       typeof( CDtSearchComboBox ),
                                       new FrameworkPropertyMetadata
                                           ( 0,
                                             FrameworkPropertyMetadataOptions.AffectsMeasure ) );

        /// <summary>
        /// Source of Items through a one-way binding; index 0 is the newest word.
        /// </summary>
        private readonly ObservableCollection<CDtSearchComboBoxItemData> _itemDataList;

        /// <summary>
        /// Set when a history item is pressed with the mouse, so the close handler applies the
        /// reserved item; cleared on every close.
        /// </summary>
        private bool m_isClickedSelect;
        /// <summary>
        /// True between drop-down open and close; AddSearchHistory clears it so its own selection
        /// change is not undone.
        /// </summary>
        private bool m_isDropDownOpening;
        /// <summary>
        /// Stays true unless Enter is pressed while the list is open; set back to true each time
        /// the list opens.
        /// </summary>
        private bool m_isSelectCancel = true;
        /// <summary>
        /// Item chosen while the list is open, held until the list closes.
        /// </summary>
        private CDtSearchComboBoxItemData m_reservedSelectItemData;

        #endregion

        #region Constructors

        public CDtSearchComboBox()
        {
            this._itemDataList = new ObservableCollection<CDtSearchComboBoxItemData>();
            // IsEditable lets the user type a word, and text search is turned off below so typing
            // does not jump to a matching history item.
            this.IsEditable = true;
            this.IsSynchronizedWithCurrentItem = true;
            this.IsTextSearchCaseSensitive = true;
            this.IsTextSearchEnabled = false;
            this.SelectionChanged += this.searchComboBoxSelectionChangedEventHandler;
            this.Loaded += this.searchComboBoxLoadedEventHandler;

            this.DropDownOpened += this.dropDownListOpenedEventHandler;
            this.DropDownClosed += this.dropDownListClosedEventHandler;

            // Binding to this control's own ItemDataList means changes to the collection appear in
            // the list without resetting ItemsSource.
            var tempItemSourceBinding = new System.Windows.Data.Binding( "ItemDataList" );
            tempItemSourceBinding.Source = this;
            tempItemSourceBinding.Mode = System.Windows.Data.BindingMode.OneWay;
            this.SetBinding( ItemsControl.ItemsSourceProperty, tempItemSourceBinding );

            // TwoWay keeps Text and SearchWord equal in both directions.
            var tempTextBinding = new System.Windows.Data.Binding( "SearchWord" );
            tempTextBinding.Source = this;
            tempTextBinding.Mode = System.Windows.Data.BindingMode.TwoWay;
            this.SetBinding( ComboBox.TextProperty, tempTextBinding );
        }

        #endregion

        #region Delegate, event

        #endregion

        #region Properties

        /// <summary>
        /// Guards the one-time copy of MaxLength in the Loaded handler, which can run more than
        /// once.
        /// </summary>
        private bool isInitialized;

        public ObservableCollection<CDtSearchComboBoxItemData> ItemDataList
        { get { return this._itemDataList; } }

        public String SearchWord
        {
            get { return (String) this.GetValue( SearchWordProperty ); }
            set { this.SetValue( SearchWordProperty, value ); }
        }

        public DtSearchOption SearchOption
        {
            get { return (DtSearchOption) this.GetValue( SearchOptionProperty ); }
            set { this.SetValue( SearchOptionProperty, value ); }
        }

        public int MaxLength
        {
            get { return (int) this.GetValue( MaxLengthProperty ); }
            set
            {
                // Ignored once loaded, because the text box limit has already been copied in the
                // Loaded handler.
                if( this.IsLoaded == false )
                {
                    this.SetValue( MaxLengthProperty, value );
                }
            }
        }

        #endregion

        #region Other method

        public override string ToString()
        {
            return string.Format( System.Globalization.CultureInfo.CurrentCulture, "Base: {0}, ItemDataList: {1}, SearchOption: {2}, SearchWord: {3}",
                                  base.ToString(), this.ItemDataList, this.SearchOption, this.SearchWord );
        }

        public void AddSearchHistory()
        {
            this.AddSearchHistory( this.Text );
        }

        public void AddSearchHistory( String i_word )
        {
            // Cleared first so the SelectedIndex change at the end is not held and reset by the
            // selection-changed handler.
            this.m_isDropDownOpening = false;
            var tempWord = i_word;
            // Null or empty words are ignored and leave the list and selection untouched.
            if( string.IsNullOrEmpty( tempWord ) == false )
            {
                var tempIndex = -1;
                // Ordinal, case-sensitive match on Name; with no break, the last matching index
                // wins.
                for( var index = 0; index < this._itemDataList.Count; index++ )
                {
                    CDtSearchComboBoxItemData itemData = this._itemDataList[ index ];
                    if( tempWord.Equals( itemData.Name, StringComparison.Ordinal ) )
                    {
                        tempIndex = index;
                    }
                }
                var tempIsExist = false;
                if( 0 <= tempIndex )
                {
                    tempIsExist = true;
                    // An existing word moves to the top instead of being added twice; for example,
                    // [a, b, c] plus c gives [c, a, b].
                    this._itemDataList.Move( tempIndex, 0 );
                }

                if( tempIsExist == false )
                {
                    var tempItemData = new CDtSearchComboBoxItemData( tempWord );
                    this._itemDataList.Insert( 0, tempItemData );
                }

                // Inserting can raise the count to 11 at most; the item at index 10, the oldest,
                // is then removed.
                if( HISTORY_MAX < this._itemDataList.Count )
                {
                    this._itemDataList.RemoveAt( HISTORY_MAX );
                }

                // Selects the newest entry.
                this.SelectedIndex = 0;
            }
        }

        public void SetSearchHistory( IList<String> i_searchHistory )
        {
            if( i_searchHistory != null )
            {
                // Text and SearchWord are saved because each AddSearchHistory call selects index
                // 0, which can change them.
                var tempSearchWord = this.SearchWord;
                var tempText = this.Text;

                // Walks backwards because each word is inserted at the top: [x, y, z] is added as
                // z, y, x and ends up ordered x, y, z. Existing entries are merged with the new
                // ones, not cleared.
                for( var i = i_searchHistory.Count - 1; 0 <= i; i-- )
                {
                    this.AddSearchHistory( i_searchHistory[ i ] );
                }

                this.SearchWord = tempSearchWord;
                this.Text = tempText;
            }
        }

        public IList<String> GetSearchHistory()
        {
            // Returns a new list of names, newest first, in the form SetSearchHistory accepts.
            var tempSearchHistory = new List<String>();
            foreach( CDtSearchComboBoxItemData tempItemData in this._itemDataList )
            {
                tempSearchHistory.Add( tempItemData.Name );
            }
            return tempSearchHistory;
        }

        #endregion

        #region Event Handler

        protected override void OnPreviewKeyDown( KeyEventArgs e )
        {
            if( e != null )
            {
                var tempIsCallBase = false;
                if( e.Key == Key.Down )
                {
                    if( this.IsDropDownOpen == false )
                    {
                        // Base handling is skipped only when Down is pressed with the list closed
                        // and no item follows the selection, for example 3 items with
                        // SelectedIndex 2; with SelectedIndex -1, the next item is index 0.
                        if( 0 < this.Items.Count && this.SelectedIndex + 1 < this.Items.Count )
                        {
                            if( this.Items[ this.SelectedIndex + 1 ] is CDtSearchComboBoxItemData )
                            {
                                tempIsCallBase = true;
                            }
                            else
                            {
                                tempIsCallBase = true;
                            }
                        }
                    }
                    else
                    {
                        tempIsCallBase = true;
                    }
                }
                else
                {
                    tempIsCallBase = true;
                }
                // Enter while the list is open confirms the reserved item, which the close handler
                // then selects. Set before the base handling, which may close the list at once.
                if( this.m_isDropDownOpening && e.Key == Key.Enter )
                {
                    this.m_isSelectCancel = false;
                }
                if( tempIsCallBase )
                {
                    base.OnPreviewKeyDown( e );
                }
            }
        }

        protected override void PrepareContainerForItemOverride( DependencyObject element, object item )
        {
            var tempItem = item;
            // Exact type match, so only containers of history items get the mouse hook.
            if( ( item != null ) && ( item.GetType().Equals( typeof( CDtSearchComboBoxItemData ) ) ) )
            {
                ( element as ComboBoxItem ).PreviewMouseDown += this.comboBoxItemPreviewMouseDownEventHandler;
            }
            base.PrepareContainerForItemOverride( element, tempItem );
        }

        private void searchComboBoxLoadedEventHandler( object i_sender, RoutedEventArgs i_args )
        {
            if (this.isInitialized == false)
            {
                this.isInitialized = true;
                // The editable text box comes from the template; if the template has no part by
                // that name, the limit is not applied.
                var textBox = this.Template.FindName("PART_EditableTextBox", this) as TextBox;
                if (textBox != null)
                {
                    textBox.MaxLength = this.MaxLength;
                }
            }
        }

        private void searchComboBoxSelectionChangedEventHandler( Object i_sender, SelectionChangedEventArgs i_args )
        {
            CDtDefines.LOGGER.LogCommand( this.GetType().FullName + "." + CIwLogger.GetMethodName( "searchComboBoxSelectionChangedEventHandler" ), string.Empty );
            // While the list is open, moving through items only records the choice. Resetting to
            // -1 re-enters this handler, which then records nothing.
            if( this.m_isDropDownOpening )
            {
                if( this.SelectedIndex != -1 )
                {
                    // Without a SelectedValuePath, SelectedValue is the selected item itself.
                    this.m_reservedSelectItemData = this.SelectedValue as CDtSearchComboBoxItemData;
                }

                this.SelectedIndex = -1;
            }
        }

        private void dropDownListClosedEventHandler( Object i_sender, EventArgs i_args )
        {
            CDtDefines.LOGGER.LogCommand( this.GetType().FullName + "." + CIwLogger.GetMethodName( "dropDownListClosedEventHandler" ), string.Empty );
            this.m_isDropDownOpening = false;
            // Applies the reserved item only after Enter or a mouse click; closing the list any
            // other way leaves the selection cleared.
            if( this.m_isSelectCancel == false || this.m_isClickedSelect )
            {
                if( this.m_reservedSelectItemData != null )
                {
                    for( int tempIndex = 0; tempIndex < this.Items.Count; tempIndex++ )
                    {
                        // CDtSearchComboBoxItemData does not override Equals, so this finds the
                        // same object.
                        if( this.Items[ tempIndex ].Equals( this.m_reservedSelectItemData ) )
                        {
                            this.SelectedIndex = tempIndex;
                            break;
                        }
                    }
                }
            }
            // Cleared on every close so the next opening starts with nothing reserved.
            this.m_reservedSelectItemData = null;
            this.m_isClickedSelect = false;
        }

        private void dropDownListOpenedEventHandler( Object i_sender, EventArgs i_args )
        {
            CDtDefines.LOGGER.LogCommand( this.GetType().FullName + "." + CIwLogger.GetMethodName( "dropDownListOpenedEventHandler" ), string.Empty );
            this.m_isDropDownOpening = true;
            this.m_isSelectCancel = true;

            // Clearing the selection can change Text, and through the binding SearchWord, so the
            // typed word is restored afterwards.
            String tempText = this.SearchWord;
            this.SelectedIndex = -1;
            this.SearchWord = tempText;
        }

        private void comboBoxItemPreviewMouseDownEventHandler( Object i_sender, System.Windows.Input.MouseEventArgs i_args )
        {
            CDtDefines.LOGGER.LogCommand( this.GetType().FullName + "." + CIwLogger.GetMethodName( "comboBoxItemPreviewMouseDownEventHandler" ), string.Empty );
            // Marks the close as a click selection and reserves the clicked container's item,
            // which the close handler then selects.
            this.m_isClickedSelect = true;
            var tempItemData = ( i_sender as ComboBoxItem ).Content as CDtSearchComboBoxItemData;
            for( var tempIndex = 0; tempIndex < this.Items.Count; tempIndex++ )
            {
                if( this.Items[ tempIndex ].Equals( tempItemData ) )
                {
                    this.m_reservedSelectItemData = this.Items[ tempIndex ] as CDtSearchComboBoxItemData;
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Item data class.<br />
    /// アイテムデータクラス。<br />
    /// </summary>
    public class CDtSearchComboBoxItemData
    {
        #region Fields

        private String _name;

        #endregion

        #region Constructors

        /// <summary>
        /// Parameterless construction is private, so callers must supply a name.
        /// </summary>
        private CDtSearchComboBoxItemData()
        {
            this._name = string.Empty;
        }

        public CDtSearchComboBoxItemData( String i_name )
        {
            this._name = i_name;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Get or set Name.<br />
        /// 名前の取得または設定を行う。<br />
        /// </summary>
        public String Name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        #endregion

        #region Other method

        public override string ToString()
        {
            return
                string.Format
                    ( System.Globalization.CultureInfo.CurrentCulture,
                      "Base: {0}, Name: {1}",
                      base.ToString(), this.Name );
        }

        #endregion
    }
}
