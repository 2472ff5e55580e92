/*
 * Backs a dialog that edits up to five filter rows and applies them to the variable database. Each
 * row sits at the same index, 0 to 4, in parallel collections: enable flag, operator, field index,
 * condition, value and its own list of allowed conditions. The constructor reads condition texts
 * from window resources, lists the fields behind a blank entry and loads stored settings into the
 * rows. Combo commands, told the row by the combo's Tag, narrow conditions by field type, shift
 * rows up when a field is blanked and prefill the next row's operator. OK turns the rows into
 * settings, hands them to the database and closes unless filtering fails.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel.Data;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataBase;
using Selnevel.elroVo.Editor.Variable.Common.Exception;
using CDtDBField = Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel.Data.CDtDBField;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel
{
    public class CDtFilterSettingDialogViewModel : CDtViewModelBase
    {
        /// <summary>
        /// Number of filter rows; every per-row collection is built with this many entries and the
        /// loops run 0 to 4 against it. setSelectableCollection handles only indices 0 to 4, so a
        /// larger count also needs more SelectableConditions properties.
        /// </summary>
        const int MaxSettingCount = 5;
        /// <summary>
        /// Condition given to a new or reset row, and the fallback when a newly chosen field's type
        /// does not allow the row's current condition.
        /// </summary>
        const DtFilterCondition DefaultCondition = DtFilterCondition.Equal;

        /// <summary>
        /// Reused output list: SetFilteringSettings clears and refills it from the rows just before
        /// it is handed to the database on OK.
        /// </summary>
        Collection<CDtFilteringSetting> m_filteringSettings;
        /// <summary>
        /// Maps the operator combo index to the operator: -1 none, 0 AND, 1 OR.
        /// m_reverseLogicOperator is its inverse, used when loading stored settings back into the
        /// rows.
        /// </summary>
        Dictionary<int, DtLogicOperator> m_logicOperator;
        Dictionary<DtLogicOperator, int> m_reverseLogicOperator;
        /// <summary>
        /// The fields passed to the constructor; searched by name to find a field's VariableType
        /// when narrowing the conditions of a row.
        /// </summary>
        Collection<CDtDBField> m_dbFieldCollection;

        /// <summary>
        /// Names shown in each row's field combo, with an empty entry inserted at position 0, so a
        /// row's SelectedField value is the field's position in the field collection plus one.
        /// </summary>
        public Collection<string> DBFieldNames
        {
            get { return _dbFieldNames; }
        }
        Collection<string> _dbFieldNames;

        /// <summary>
        /// Per-row flag; a row is switched on when a field is chosen and off when its field is
        /// blanked, when Clear runs or when stored settings leave it unused.
        /// </summary>
        public Collection<bool> IsEnables
        {
            get { return _isEnables; }
        }
        Collection<bool> _isEnables;

        /// <summary>
        /// Per-row operator combo index, always -1, 0 or 1. Choosing a field on a row sets the next
        /// row's value from -1 to 0 (AND), so row 0 keeps -1 unless stored settings say otherwise.
        /// </summary>
        public Collection<int> SelectedOperator
        {
            get { return _selectedOperator; }
        }
        Collection<int> _selectedOperator;

        /// <summary>
        /// Per-row index into DBFieldNames; 0 (the blank entry) and -1 (set by Clear) both mean no
        /// field, and every reader checks for both.
        /// </summary>
        public Collection<int> SelectedField
        {
            get { return _selectedField; }
        }
        Collection<int> _selectedField;

        /// <summary>
        /// Per-row chosen condition, set from the condition combo's display text through
        /// ConditionGlossaryDict.
        /// </summary>
        public Collection<DtFilterCondition> SelectedCondition
        {
            get { return _selectedCondition; }
        }
        Collection<DtFilterCondition> _selectedCondition;

        /// <summary>
        /// Conditions offered by row 0's condition combo; rows 1 to 4 have their own properties
        /// below because each row's field can have a different type. setSelectableCollection
        /// replaces these lists whole and raises the change.
        /// </summary>
        public Collection<DtFilterCondition> SelectableConditions0
        {
            get { return _selectableConditions0; }
        }
        Collection<DtFilterCondition> _selectableConditions0;

        public Collection<DtFilterCondition> SelectableConditions1
        {
            get { return _selectableConditions1; }
        }
        Collection<DtFilterCondition> _selectableConditions1;

        public Collection<DtFilterCondition> SelectableConditions2
        {
            get { return _selectableConditions2; }
        }
        Collection<DtFilterCondition> _selectableConditions2;

        public Collection<DtFilterCondition> SelectableConditions3
        {
            get { return _selectableConditions3; }
        }
        Collection<DtFilterCondition> _selectableConditions3;

        public Collection<DtFilterCondition> SelectableConditions4
        {
            get { return _selectableConditions4; }
        }
        Collection<DtFilterCondition> _selectableConditions4;

        /// <summary>
        /// Condition to display text, built by loadConditionGlossary;
        /// conditionSelectionChangedExecute searches its values to turn a chosen text back into a
        /// condition.
        /// </summary>
        public Dictionary<DtFilterCondition, string> ConditionGlossaryDict
        {
            get { return _conditionGlossaryDict; }
        }
        Dictionary<DtFilterCondition, string> _conditionGlossaryDict;

        /// <summary>
        /// Per-row value text, passed unchanged as the setting's filtering value.
        /// </summary>
        public Collection<string> FilterValue
        {
            get { return _filterValue; }
        }
        Collection<string> _filterValue;

        public CDtVariableDataBase VariableDataBase
        {
            get { return _variableDataBase; }
        }
        CDtVariableDataBase _variableDataBase;

        #region constructors

        public CDtFilterSettingDialogViewModel(CDtVariableDataBase i_variableDataBase, Collection<CDtDBField> i_dbFieldCollection)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_variableDataBase, i_dbFieldCollection);

                // With a null argument the constructor returns before building anything, leaving
                // every collection and property of this view model null.
                if( ( i_variableDataBase == null ) || ( i_dbFieldCollection == null ) )
                {
                    return;
                }

                loadConditionGlossary();

                m_filteringSettings = new Collection<CDtFilteringSetting>();
                _isEnables = new Collection<bool>();
                _selectedOperator = new Collection<int>();
                _selectedField = new Collection<int>();
                _selectedCondition = new Collection<DtFilterCondition>();
                _filterValue = new Collection<string>();

                // Every row starts enabled, with no operator, the blank field, Equal and an
                // empty value.
                for( int index = 0; index < MaxSettingCount; index++ )
                {
                    _isEnables.Add( true );
                    _selectedOperator.Add( -1 );
                    _selectedField.Add( 0 );
                    _selectedCondition.Add( DefaultCondition );
                    // Each row starts with an empty condition list; a list is filled only once the
                    // row has a field, either from stored settings below or later in
                    // fieldChangedExecute.
                    setSelectableCollection( index, new Collection<DtFilterCondition>() );
                    _filterValue.Add( "" );
                }

                // DBField
                _dbFieldNames = new Collection<string>();
                foreach( CDtDBField fieldItem in i_dbFieldCollection )
                {
                    _dbFieldNames.Add( fieldItem.Name );
                }
                NotifyPropertyChanged( "DBFieldNames" );

                _variableDataBase = i_variableDataBase;
                // The blank entry goes first so that index 0 means no field; SeekDBFieldName
                // returns 0 for an unknown name for the same reason.
                _dbFieldNames.Insert( 0, String.Empty );
                m_dbFieldCollection = i_dbFieldCollection;

                // 論理演算子
                m_logicOperator = new Dictionary<int, DtLogicOperator>();
                m_logicOperator.Add( -1, DtLogicOperator.NONE );
                m_logicOperator.Add( 0, DtLogicOperator.AND );
                m_logicOperator.Add( 1, DtLogicOperator.OR );

                // 論理演算子
                m_reverseLogicOperator = new Dictionary<DtLogicOperator, int>();
                // Built before SetFilteringSettingsUI runs below, which uses it to turn each
                // stored operator back into a combo index.
                m_reverseLogicOperator.Add( DtLogicOperator.NONE, -1 );
                m_reverseLogicOperator.Add( DtLogicOperator.AND, 0 );
                m_reverseLogicOperator.Add( DtLogicOperator.OR, 1 );

                // 設定がない場合は、UIも表示しない。
                SetFilteringSettingsUI();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd( MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name );
            }
        }

        #endregion constructors


        #region Commands
        /// <summary>
        /// Created on first use and reused afterwards; the command parameter must be the dialog
        /// window.
        /// </summary>
        public ICommand OKCommand
        {
            get
            {
                if( _okCommand == null )
                {
                    _okCommand = new CDtIntegrateRelayCommand( okExecute );
                }
                return _okCommand;
            }
        }
        CDtIntegrateRelayCommand _okCommand;

        private void okExecute( object parameter )
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart( MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", parameter );

                // The OK button is looked up inside this window, and the same window is closed
                // once the filter is applied.
                System.Windows.Window dialog = parameter as System.Windows.Window;

                // LostFocusを発生させたい
                (CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Button>( dialog, "OKButton" )).Focus();
                // Rows are read only after the OK button has taken focus, so a value still being
                // edited has left its control and reached the bound collections first.
                SetFilteringSettings();
                try
                {
                    // If the database reports a filter failure, message MG_VRE_0024 is shown and
                    // the method returns with the dialog still open and the rows as entered.
                    _variableDataBase.SetFilteredDataTable( m_filteringSettings );
                }

                catch( CDtFilterFailedException )
                {
                    CDtShowMessageBox.ShowMessageBox( "MG_VRE_0024", CDtVariableEditorDefines.GetMessageID( "MG_VRE_0024" ) );
                    return;
                }

                catch( CDtModelRestoreFailedException )
                {
                    // A failed model restore is passed on to the caller rather than shown here;
                    // the finally block still logs the method end.
                    throw;
                }


                // Reached only when the database accepted the filter settings.
                dialog.Close();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd( MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name );
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                if( _cancelCommand == null )
                {
                    _cancelCommand = new CDtIntegrateRelayCommand( cancelExecute );
                }
                return _cancelCommand;
            }
        }
        CDtIntegrateRelayCommand _cancelCommand;

        private void cancelExecute( object parameter )
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart( MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", parameter );

                System.Windows.Window dialog = parameter as System.Windows.Window;
                // Closes without touching the database, so the stored filter settings stay as they
                // were.
                dialog.Close();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd( MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name );
            }
        }

        public ICommand ClearCommand
        {
            get
            {
                if( _clearCommand == null )
                {
                    // The command parameter is ignored.
                    _clearCommand = new CDtIntegrateRelayCommand( ( object param ) => { clearExecute(); } );
                }
                return _clearCommand;
            }
        }
        CDtIntegrateRelayCommand _clearCommand;

        /// <summary>
        /// Blanks all five rows in place and disables them; conditions and per-row condition lists
        /// are left as they were. Since -1 counts as no field, OK right after Clear hands the
        /// database an empty settings list.
        /// </summary>
        private void clearExecute()
        {
            for( int index = 0; index < MaxSettingCount; index++ )
            {
                _isEnables[index] = false;
                _selectedOperator[index] = -1;
                _selectedField[index] = -1;
                _filterValue[index] = "";
            }
            // The collections are plain Collection<T>, so changing elements raises nothing; each
            // whole property name is announced again so the bindings reread every row.
            NotifyPropertyChanged( "IsEnables" );
            NotifyPropertyChanged( "SelectedOperator" );
            NotifyPropertyChanged( "SelectedField" );
            NotifyPropertyChanged( "SelectedCondition" );
            NotifyPropertyChanged( "FilterValue" );
        }

        public ICommand FieldChangedCommand
        {
            get
            {
                if( _fieldChangedCommand == null )
                {
                    _fieldChangedCommand = new CDtIntegrateRelayCommand( fieldChangedExecute, false );
                }
                return _fieldChangedCommand;
            }
        }
        CDtIntegrateRelayCommand _fieldChangedCommand;

        /// <summary>
        /// Runs after a row's field combo changes; the combo box is the parameter and its Tag holds
        /// the row number as text, 0 to 4. The choice is decided from _selectedField[index], while
        /// the field name is taken from the combo's SelectedItem.
        /// </summary>
        private void fieldChangedExecute( object parameter )
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart( MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name );

                ComboBox comboBox = parameter as ComboBox;

                if( comboBox == null )
                {
                    return;
                }

                int index = Int32.Parse( comboBox.Tag as string, CultureInfo.InvariantCulture );

                // Filterなしはいつでも可能
                if( ( _selectedField[index] != 0 ) && ( _selectedField[index] != -1 ) )
                {
                    // A real field was chosen: the row is enabled and its condition list emptied
                    // first, so a name with no match in the field collection leaves the row with
                    // no conditions to pick.
                    _isEnables[index] = true;
                    setSelectableCollection( index, new Collection<DtFilterCondition>() );
                    foreach( CDtDBField fieldItem in m_dbFieldCollection )
                    {
                        if( fieldItem.Name == ( comboBox.SelectedItem as string ) )
                        {
                            // The list depends only on whether the field's type text is
                            // System.String: a string field is offered LIKE, any other type every
                            // condition except LIKE.
                            Collection<DtFilterCondition> collection = getFilterConditionCollection( ( getTypeFromName( fieldItem.Name ) ) );

                            setSelectableCollection( index, collection );

                            // A condition that is still allowed for the new field's type is kept.
                            // Otherwise it falls back to Equal.
                            if( collection.Contains( _selectedCondition[index] ) )
                            {
                                break;
                            }
                            _selectedCondition[index] = DefaultCondition;
                            break;
                        }
                    }

                    //********** 5つ目の時の処理について **********
                    // ０番目でないときは演算子が選択されていないければ「and」を選択
                    if( ( index != MaxSettingCount - 1 ) && ( _selectedOperator[index + 1] == -1 ) )
                    {
                        // E.g. choosing a field on row 2 sets row 3's operator to AND if it had
                        // none, so the next row already shows an operator; the fifth row has no
                        // next row.
                        _selectedOperator[index + 1] = 0;
                    }
                }
                else
                {
                    // 無効の場合は、パラメータをクリア
                    if( _isEnables[index] )
                    {
                        // Blanking an enabled row deletes its entries from the five per-row
                        // collections and appends a fresh disabled row at the end, shifting later
                        // rows up. E.g. with fields on rows 0, 1 and 2, blanking row 1 moves old
                        // row 2 to index 1 and leaves rows 2 to 4 blank and disabled. Blanking a
                        // row that is already disabled changes nothing.
                        _isEnables.RemoveAt( index );
                        _selectedOperator.RemoveAt( index );
                        _selectedField.RemoveAt( index );
                        _selectedCondition.RemoveAt( index );
                        _filterValue.RemoveAt( index );

                        _isEnables.Add( false );
                        _selectedOperator.Add( -1 );
                        _selectedField.Add( 0 );
                        _selectedCondition.Add( DefaultCondition );
                        _filterValue.Add( String.Empty );

                        // After the shift, every enabled row except the last gives its next row
                        // AND when that row has no operator, as the field-chosen branch does.
                        for( int i = 0; i < MaxSettingCount; i++ )
                        {
                            if( _isEnables[i] && ( i != MaxSettingCount - 1 ) && ( _selectedOperator[i + 1] == -1 ) )
                            {
                                _selectedOperator[i + 1] = 0;
                            }
                        }
                    }
                }

                NotifyPropertyChanged( "IsEnables" );
                NotifyPropertyChanged( "SelectedOperator" );
                NotifyPropertyChanged( "SelectedCondition" );
                NotifyPropertyChanged( "FilterValue" );
                NotifyPropertyChanged( "SelectedField" );
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd( MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name );
            }
        }

        public ICommand ConditionSelectionChangedCommand
        {
            get
            {
                if( _conditionSelectionChangedCommand == null )
                {
                    _conditionSelectionChangedCommand = new CDtIntegrateRelayCommand( conditionSelectionChangedExecute, false );
                }
                return _conditionSelectionChangedCommand;
            }
        }
        CDtIntegrateRelayCommand _conditionSelectionChangedCommand;

        /// <summary>
        /// Maps the text chosen in a row's condition combo back to its condition by searching the
        /// glossary values, storing the first match for the row named by the combo's Tag. A null
        /// selection, text not in the glossary or a Tag that does not parse leaves the row
        /// unchanged.
        /// </summary>
        private void conditionSelectionChangedExecute( object parameter )
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart( MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", parameter );

                ComboBox comboBox = parameter as ComboBox;

                string selectedItem = comboBox.SelectedItem as string;

                if( selectedItem == null )
                {
                    return;
                }

                foreach( DtFilterCondition condition in ConditionGlossaryDict.Keys )
                {
                    if( selectedItem == ConditionGlossaryDict[condition] )
                    {
                        int index;
                        if( ( !int.TryParse( comboBox.Tag as string, out index ) ) )
                        {
                            break;
                        }

                        this.SelectedCondition[index] = condition;
                        this.NotifyPropertyChanged( "SelectedCondition" );
                        return;
                    }
                }
                return;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd( MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name );
            }
        }
        #endregion Commands


        #region FilterSettings


        /// <summary>選択データが存在する場合は、選択状態を表示させます</summary>
        private void SetFilteringSettingsUI()
        {
            // Copies stored settings into the rows in order, setting n into row n. With no stored
            // list the rows keep their constructor defaults: enabled, blank field, Equal and an
            // empty value.
            if( _variableDataBase.FilteringSettings != null )
            {
                for( int index = 0; index < _variableDataBase.FilteringSettings.Count; index++ )
                {
                    int value = 0;
                    // TryGetValue leaves 0 (AND) in value when the stored operator is not one of
                    // the three mapped ones.
                    m_reverseLogicOperator.TryGetValue( _variableDataBase.FilteringSettings[index].LogicOperator, out value );
                    _selectedOperator[index] = value;

                    // A stored field name no longer among the fields maps to 0, the blank entry,
                    // and that row is disabled in the second pass below.
                    _selectedField[index] = SeekDBFieldName( _variableDataBase.FilteringSettings[index].DBFieldName );
                    setSelectableCollection( index, getFilterConditionCollection( ( getTypeFromName( _variableDataBase.FilteringSettings[index].DBFieldName ) ) ) );
                    _selectedCondition[index] = _variableDataBase.FilteringSettings[index].FilterCondition;
                    _filterValue[index] = _variableDataBase.FilteringSettings[index].FilteringValue;
                }

                // 必要ないものを無効に
                for( int index = 0; index < MaxSettingCount; index++ )
                {
                    // Rows past the stored count, or without a field, are disabled. E.g. two
                    // stored settings with known fields leave rows 0 and 1 enabled, give row 2 the
                    // operator AND, and disable rows 2 to 4.
                    if( index >= _variableDataBase.FilteringSettings.Count )
                    {
                        _isEnables[index] = false;
                        continue;
                    }
                    if( ( _selectedField[index] == -1 ) || ( _selectedField[index] == 0 ) )
                    {
                        _isEnables[index] = false;
                        continue;
                    }

                    if( ( ( index + 1 ) == _variableDataBase.FilteringSettings.Count ) && ( index != MaxSettingCount - 1 ) )
                    {
                        _selectedOperator[index + 1] = 0;
                    }
                }
            }
        }

        /// <summary>データベースのフィールド名からインデックスをサーチ</summary>
        private int SeekDBFieldName( string i_fieldName )
        {
            // Returns the first position whose name matches exactly, by ordinal and case-sensitive
            // comparison; 0 when nothing matches, which is also the blank entry's position.
            int result = 0;
            for( int index = 0; index < _dbFieldNames.Count; index++ )
            {
                if( i_fieldName.Equals( _dbFieldNames[index], StringComparison.Ordinal ) )
                {
                    result = index;
                    break;
                }
            }
            return result;
        }

        /// <summary>DataTableFilter用データ取得</summary>
        private void SetFilteringSettings()
        {
            // Rows are read from 0 and reading stops at the first row without a field, so filled
            // rows after a blank one are not sent. E.g. fields on rows 0 and 2 but not on row 1
            // give a single setting.
            m_filteringSettings.Clear();

            for( int index = 0; index < MaxSettingCount; index++ )
            {
                if( ( _selectedField[index] == 0 ) || ( _selectedField[index] == -1 ) )
                {
                    break;
                }

                DtLogicOperator logicOperator = DtLogicOperator.NONE;
                // Operators are always -1, 0 or 1 here. A first row with -1 becomes
                // DtLogicOperator.NONE.
                m_logicOperator.TryGetValue( _selectedOperator[index], out logicOperator );

                // The field name is taken by index from DBFieldNames, which holds because the loop
                // has already stopped at indices 0 and -1; condition and value are used as they
                // stand.
                CDtFilteringSetting setting = new CDtFilteringSetting( logicOperator, _dbFieldNames[_selectedField[index]], _selectedCondition[index], _filterValue[index] );

                m_filteringSettings.Add( setting );
            }
        }




        /// <summary>
        /// Refills ConditionGlossaryDict from the FilterConditions combo box in the window
        /// resources. An item counts only if its content is a key starting with GL_, its Tag is a
        /// DtFilterCondition and the key exists in the resources; the stored text is that
        /// resource's string. Two items with the same condition Tag would make Add throw.
        /// </summary>
        void loadConditionGlossary()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart( MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name );

                if( _conditionGlossaryDict != null )
                {
                    _conditionGlossaryDict.Clear();
                }
                else
                {
                    _conditionGlossaryDict = new Dictionary<DtFilterCondition, string>();
                }

                // Data DBconnectで保管してあるリソースを取得してくる。
                ComboBox comboBox = ( ComboBox )CDtViewProperties.WindowResourceDictionary["FilterConditions"];
                foreach( ComboBoxItem item in comboBox.Items )
                {
                    if( item.Content != null )
                    {
                        string resourceString = item.Content.ToString();
                        if( resourceString.StartsWith( "GL_", StringComparison.Ordinal ) && ( item.Tag is DtFilterCondition ) && ( CDtViewProperties.WindowResourceDictionary.Contains( resourceString ) ) )
                        {
                            _conditionGlossaryDict.Add( ( DtFilterCondition )item.Tag, ( string )CDtViewProperties.WindowResourceDictionary[resourceString] );
                        }
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd( MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name );
            }
        }


        /// <summary>変数の型から使用できるフィルタリング条件のコレクションを取得</summary>
        private static Collection<DtFilterCondition> getFilterConditionCollection( string i_variableType )
        {
            // Walks the same resource items as loadConditionGlossary, in their order, but does not
            // require the GL_ key to exist as a resource of its own.
            Collection<DtFilterCondition> collection = new Collection<DtFilterCondition>();

            ComboBox comboBox = ( ComboBox )CDtViewProperties.WindowResourceDictionary["FilterConditions"];
            foreach( ComboBoxItem item in comboBox.Items )
            {
                if( ( item.Content != null ) && ( item.Content.ToString().StartsWith( "GL_", StringComparison.Ordinal ) ) && ( item.Tag is DtFilterCondition ) )
                {
                    DtFilterCondition condition = ( DtFilterCondition )item.Tag;
                    // LIKE (a contains match) is offered only for string fields, where the type text is
                    // "System.String". Every other type, and the empty string from an unknown
                    // field, gets all other conditions.
                    if( ( i_variableType == typeof( String ).ToString() ) || ( condition != DtFilterCondition.LIKE ) )
                    {
                        collection.Add( condition );
                    }
                }
            }
            return collection;
        }

        /// <summary>フィールド名から型を取得</summary>
        private string getTypeFromName( string i_name )
        {
            // Every field is checked without stopping, so with duplicate names the last one's type
            // wins; an unknown name gives the empty string.
            string result = String.Empty;

            foreach( CDtDBField fieldItem in m_dbFieldCollection )
            {
                if( fieldItem.Name == i_name )
                {
                    result = fieldItem.VariableType;
                }
            }
            return result;
        }

        /// <summary>型ごとの条件コレクションをセット</summary>
        private void setSelectableCollection( int i_index, Collection<DtFilterCondition> i_collection )
        {
            // Rows 0 to 4 map to the matching SelectableConditions property, whose change is
            // raised so that row's condition combo reloads its list; any other index is ignored.
            switch( i_index )
            {
                case 0:
                    {
                        _selectableConditions0 = i_collection;
                        this.NotifyPropertyChanged( "SelectableConditions0" );
                    }
                    break;
                case 1:
                    {
                        _selectableConditions1 = i_collection;
                        this.NotifyPropertyChanged( "SelectableConditions1" );
                    }
                    break;
                case 2:
                    {
                        _selectableConditions2 = i_collection;
                        this.NotifyPropertyChanged( "SelectableConditions2" );
                    }
                    break;
                case 3:
                    {
                        _selectableConditions3 = i_collection;
                        this.NotifyPropertyChanged( "SelectableConditions3" );
                    }
                    break;
                case 4:
                    {
                        _selectableConditions4 = i_collection;
                        this.NotifyPropertyChanged( "SelectableConditions4" );
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion FilterSettings
    }
}
