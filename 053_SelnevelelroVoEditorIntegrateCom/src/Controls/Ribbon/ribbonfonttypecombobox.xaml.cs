/*
 * A ribbon combo box that lists font names for either horizontal or vertical text. The list is
 * built in two ways: OnApplyTemplate fills ItemsSource once, using the FontDirection in effect at
 * that moment, and each later change of FontDirection rebuilds the list through the property
 * callback. Both paths share updateFontList, which turns the raw names from
 * CDtControlsInternalUtility into pairs of a stored name and a display name. The
 * m_isSettedFontList flag stops the template path from building the list a second time.
 * SelectedFontName is a plain dependency property with a null default that other code reads and
 * sets.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Data;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Ribbon
{
    [System.CLSCompliant(false)]
    public partial class CDtRibbonFontTypeComboBox : CDtRibbonComboBox
    {
        #region Private fields

        /// <summary>
        /// Synchronization object for multi thread.
        /// </summary>
        private static object s_lockObject = new object();

        /// <summary>
        /// true  : fontName List has created.
        /// false : fontName List has not created.
        /// </summary>
        private bool m_isSettedFontList;

        #endregion

        #region Public Properties

        /// <summary>
        /// Font Short Name : Set/Get Property.
        /// </summary>
        public string SelectedFontName
        {
            get
            {
                // Read and written through the dependency property, so bindings and styles can
                // drive this value.
                return (string)GetValue(SelectedFontNameProperty);
            }

            set
            {
                SetValue(SelectedFontNameProperty, value);
            }
        }

        /// <summary>
        /// Display font name.
        /// </summary>
        public ObservableCollection<CDtFontTypeComboBoxData> FontNameCollection { get; private set; }

        #endregion

        #region Dependency Properties

        /// <summary>
        /// SelectedFontNameProperty
        /// </summary>
        public static readonly DependencyProperty SelectedFontNameProperty =
        DependencyProperty.Register("SelectedFontName", typeof(string), typeof(CDtRibbonFontTypeComboBox),
            new PropertyMetadata(null));

        /// <summary>
        /// FontDirectionProperty
        /// </summary>
        public static readonly DependencyProperty FontDirectionProperty =
          DependencyProperty.Register("FontDirection", typeof(DtFontDirections), typeof(CDtRibbonFontTypeComboBox),
                                      new PropertyMetadata(DtFontDirections.Horizontal,
                                                          (PropertyChangedCallback)fontDirectionPropertyChangedCallback));
         #endregion


        #region Constructor/Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtRibbonFontTypeComboBox()
        {
            lock (s_lockObject)
            {
                InitializeComponent();
            }
        }
        #endregion

        #region Override Method

        /// <summary>
        /// UI construction of the template which is applied to this class is END.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // If a FontDirection change has already filled FontNameCollection, that list is kept
            // and the template path does nothing.
            if ((FontNameCollection == null) || (FontNameCollection.Count == 0))
            {
                // Only the first call builds the list; later template reapplications are stopped
                // by the flag.
                initializeFontList();
            }
        }

        /// <summary>
        /// Font Direction Property
        /// </summary>
        public DtFontDirections FontDirection
        {
            get
            {
                return (DtFontDirections)GetValue(FontDirectionProperty);
            }
            set
            {
                SetValue(FontDirectionProperty, value);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// initializeFontList
        /// </summary>
        private void initializeFontList()
        {
            // initializeFontList sets ItemsSource only and leaves FontNameCollection unassigned;
            // that property gets a value only from the direction callback.
            if (m_isSettedFontList == false)
            {
                // The list is built from FontDirection as it stands when the template is applied,
                // so the default Horizontal is used unless the direction was set first.
                ItemsSource = updateFontList(this.FontDirection);

                m_isSettedFontList = true;
            }
        }

        /// <summary>
        /// FontDirectionPropertyChanged
        /// </summary>
        private static void fontDirectionPropertyChangedCallback(DependencyObject i_object, DependencyPropertyChangedEventArgs io_eventArgs)
        {
            // WPF calls this only when the effective value changes, so setting Horizontal while it
            // is still the default does not rebuild the list.
            CDtRibbonFontTypeComboBox fontTypeComboBox = (CDtRibbonFontTypeComboBox)i_object;
            var fontDirection = (DtFontDirections)io_eventArgs.NewValue;

            fontTypeComboBox.FontNameCollection = updateFontList(fontDirection);
            // The read-only wrapper shows later changes to FontNameCollection in the list, but
            // items cannot be added or removed through ItemsSource.
            fontTypeComboBox.ItemsSource = new ReadOnlyObservableCollection<CDtFontTypeComboBoxData>(fontTypeComboBox.FontNameCollection);
        }

        /// <summary>
        /// Update font list.
        /// </summary>
        private static ObservableCollection<CDtFontTypeComboBoxData> updateFontList(DtFontDirections i_fontDirection)
        {
            ObservableCollection<CDtFontTypeComboBoxData> fontNameCollection = new ObservableCollection<CDtFontTypeComboBoxData>();
            // Each call loads the names again and returns a new collection; an empty result gives
            // an empty list and no error.
            ObservableCollection<string> internalFontNameCollection = CDtControlsInternalUtility.LoadFontNameCollectionData(i_fontDirection);
            int fontdatacount = internalFontNameCollection.Count;
            for (int i = 0; i < fontdatacount; i++)
            {
                CDtFontTypeComboBoxData typecomboboxdata = new CDtFontTypeComboBoxData();
                // The stored name keeps any "@" so it can still be matched as loaded, while only
                // the shown text is changed.
                typecomboboxdata.SelectedFontName = internalFontNameCollection[i];
                // For vertical fonts every "@" is removed from the shown text, so "@Name" is shown
                // as "Name" but still stored as "@Name".
                if (i_fontDirection == DtFontDirections.Vertical)
                {
                    /* "@" is rotate -90 degree font */
                    typecomboboxdata.DisplayFontName = internalFontNameCollection[i].Replace("@", "");
                }
                else
                {
                    typecomboboxdata.DisplayFontName = internalFontNameCollection[i];
                }
                fontNameCollection.Add(typecomboboxdata);
            }

            return fontNameCollection;
        }

        #endregion

        #region Events
        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Any command whose binding sends its CanExecute query here is always reported as
            // disabled while this box is in use.
            e.CanExecute = false;
        }
        #endregion
    }
}
