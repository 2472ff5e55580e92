using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Variable.Common.Exception;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Configuration;
using Selnevel.elroVo.Editor.Variable.VariableEditor.View;
using Selnevel.elroVo.Editor.Variable.VariableLib;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel
{
    /// <summary>
    /// Model of editor.
    /// </summary>
    public class CDtVariableStatusViewModel : CDtViewModelBase, IDisposable
    {
        /// <summary>
        /// Whether variable has been disposed.
        /// </summary>
        private bool m_disposed;

        #region Argument for operation field.
        /// <summary>
        /// Editor parameter information class.
        /// </summary>
        CDtEditorParameter m_editorParameter;
        #endregion

        #region Member

        #region Integrate Editor Framework Member
        /// <summary>
        /// Database register status.
        /// </summary>
        DtDBRegisterStatus m_dBRegisterStatus;

        /// <summary>
        /// Editor identify ID.
        /// </summary>
        string m_EditorID;

        /// <summary>
        /// ViewModel for degree of completion.
        /// </summary>
        CDtEditStatusViewModel _editStatusViewModel;
        #endregion

        #region Variable specific member.
        /// <summary>
        /// Interface for the variable editing library.
        /// </summary>
        CDtVariableLib _variableLib;

        /// <summary>
        /// View model for common state.
        /// </summary>
        CDtCommonStatusViewModel _commonStatusViewModel;

        /// <summary>
        /// Database setting dialog ViewModel.
        /// </summary>
        CDtDBSettingDialogViewModel _dbSettingDialogViewModel;

        /// <summary>
        /// Setting data class.
        /// </summary>        
        CDtSettingData _SettingData;

        /// <summary>
        /// Field copy data class.
        /// </summary>        
        CDtFieldCopyData _FieldCopyData;
        #endregion

        #region Command member
        /// <summary>
        /// Update navigation variable field command.
        /// </summary>        
        CDtIntegrateRelayCommand m_updateNavigationVariableFieldCommand;
        #endregion
        #endregion

        #region Property

        #region Integrate Editor Framework Property
        /// <summary>
        /// Get or set the editing degree of a document.<br/>
        /// Do not EditStatusViewModel.SetIncompleteField during DocumentViewModel974<br/>
        /// I have to call it outside the set process of DocumentViewModel<br/>
        /// Because if do not, the status at change can not be reflected.<br/>
        /// CDtViewModelBase mounting is also OK, but light weight
        /// </summary>
        /// <value>Degree of document edit and completion</value>
        public CDtEditStatusViewModel EditStatusViewModel
        {
            get
            {
                return _editStatusViewModel;
            }

            set
            {
                _editStatusViewModel = value;

                NotifyPropertyChanged("EditStatusViewModel");
            }
        }
        #endregion

        #region Variable specific Property.
        /// <summary>
        /// The interface for the variable editing library.
        /// </summary>        
        public CDtVariableLib VariableLib
        {
            get { return _variableLib; }
        }

        /// <summary>
        /// Common state View model.
        /// </summary>
        [CLSCompliant(false)]
        public CDtCommonStatusViewModel CommonStatusViewModel
        {
            get { return _commonStatusViewModel; }
            private set
            {
                if (_commonStatusViewModel != value)
                {
                    _commonStatusViewModel = value;

                    NotifyPropertyChanged("CommonStatusViewModel");
                }
            }
        }

        /// <summary>
        /// Access to the control class of the variable editing library that ties.<br></br>
        /// Since the accessors are classes of several variable lib, access via here.
        /// </summary>
        internal CDtVariableEditIFManager VariableEditIFManager { get; private set; }

        /// <summary>
        /// Whether displays the field duplicate message box.
        /// </summary>
        public bool IsShowingFieldCheckDialog { get; set; }

        /// <summary>
        /// Whether has raised a unhandled exception. 
        /// </summary>
        public bool IsOnUnhandledException { get; set; }

        /// <summary>
        /// Database Setting Dialog ViewModel.
        /// </summary>
        public CDtDBSettingDialogViewModel DBSettingDialogViewModel
        {
            get { return _dbSettingDialogViewModel; }
            set
            {
                _dbSettingDialogViewModel = value;

                NotifyPropertyChanged("DBSettingDialogViewModel");
            }
        }
        /// <summary>
        /// Setting Data.
        /// </summary>
        internal CDtSettingData SettingData
        {
            get
            {
                return _SettingData;
            }
        }

        /// <summary>
        /// FieldCopyData
        /// </summary>
        internal CDtFieldCopyData FieldCopyData
        {
            get
            {
                return _FieldCopyData;
            }
        }
        #endregion

        #region Command Property
        /// <summary>
        /// Get or set the UpdateNavigationVariableFieldCommand.
        /// </summary>        
        public ICommand UpdateNavigationVariableFieldCommand
        {
            get
            {
                return m_updateNavigationVariableFieldCommand;
            }
            set
            {
                m_updateNavigationVariableFieldCommand = value as CDtIntegrateRelayCommand;
            }
        }
        #endregion
        #endregion

        #region Internal
        /// <summary>
        /// Construct.
        /// </summary>                
        /// <param name="i_variableLib">Variable lib object.</param>
        /// <param name="i_registerStatus">DB Register status.</param>
        /// <param name="i_editorParameter">Editor argument.</param>
        /// <param name="settingData">SettingData</param>
        /// <param name="copyData">FieldCopyData</param>
        internal CDtVariableStatusViewModel(CDtVariableLib i_variableLib, DtDBRegisterStatus i_registerStatus, CDtEditorParameter i_editorParameter, CDtSettingData settingData, CDtFieldCopyData copyData)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name
                    , "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_variableLib, i_registerStatus, i_editorParameter);

                //Argument variable
                _variableLib = i_variableLib;
                VariableEditIFManager = new CDtVariableEditIFManager(_variableLib.GetVariableEditIF(), i_editorParameter.CommonStatusViewModel.DocumentViewModel, i_editorParameter.UndoRedoManager);
                m_dBRegisterStatus = i_registerStatus;
                m_editorParameter = i_editorParameter;
                _commonStatusViewModel = m_editorParameter.CommonStatusViewModel;

                // Setting editor type
                m_EditorID = m_editorParameter.Utility.GetEditorID();

                // Local variable.
                _editStatusViewModel = new CDtEditStatusViewModel(VariableEditIFManager, CommonStatusViewModel);
                IsShowingFieldCheckDialog = false;
                IsOnUnhandledException = false;

                // Set setting data
                _SettingData = settingData;

                // Set Field Copy Data
                _FieldCopyData = copyData;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Gets the type of editor identifier that you are leaving.
        /// The type of editor, such as editor, only do you return the I / F. 
        /// There is also a regulation in the return value of the document model.
        /// <see cref="CDtIntegrateEditor.Save"/>
        /// </summary>
        /// <returns>Type of editor identifier.</returns>
        internal string GetEditorID()
        {
            return m_EditorID;
        }

        /// <summary>
        /// To add a field.
        /// </summary>
        /// <param name="i_fieldKind">Field kind.</param>
        /// <param name="i_fpVM">Field property.</param>
        /// <param name="i_rtbXaml">The contents of the RichTextBox XAML.</param>
        /// <returns>Added field.</returns>
        internal CDtField AddField(DtFieldKind i_fieldKind, CDtFieldPropertyViewModel i_fpVM, string i_rtbXaml)
        {
            CDtField addedField = null;

            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name
                    , "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_fieldKind, i_fpVM, i_rtbXaml);

                if (i_fpVM == null)
                {
                    throw new CDtArgumentException("i_fpVM is null", "VRE", MethodBase.GetCurrentMethod());
                }

                // The field creation.
                CDtFieldPositionSetting fps = i_fpVM.FieldPropertySizePositionViewModel.GetFieldPositionSetting();
                CDtFieldDecorationSetting fds = i_fpVM.FieldPropertyDecorationViewModel.GetFieldDecorationSetting();

                CDtFieldProperty fieldProperty = null;

                switch (i_fieldKind)
                {
                    case DtFieldKind.Text:
                        CDtTextPositionSetting ts = i_fpVM.FieldPropertyArrangementViewModel.GetTextPositionSetting();
                        fieldProperty = new CDtTextFieldProperty(fps, fds, ts, i_rtbXaml);

                        break;
                    case DtFieldKind.Image:

                        CDtImageSetting imgSetting = i_fpVM.FieldPropertyImageViewModel.GetImageSetting();
                        fieldProperty = new CDtImageFieldProperty(fps, fds, imgSetting);

                        break;
                }

                int currentPageIndex = CommonStatusViewModel.DocumentViewModel.CurrentPageIndex;
                addedField = VariableEditIFManager.AddField(currentPageIndex, fieldProperty);

                return addedField;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name
                + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", addedField);
            }
        }

        /// <summary>
        /// To delete the field.
        /// </summary>
        /// <param name="i_field">Target field class.</param>
        internal void DeleteField(CDtField i_field)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name
                    , "Argument1 = {0}", i_field);

                VariableEditIFManager.DeleteField(CommonStatusViewModel.DocumentViewModel.CurrentPageIndex, i_field);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            }
        }

        /// <summary>
        /// To change the position of the field.
        /// </summary>
        /// <param name="i_field">Field</param>
        /// <param name="i_x">Horizontal position. Pixel value.</param>
        /// <param name="i_y">Vertical position. Pixel value.</param>
        /// <param name="i_width">Width of field. Pixel value.</param>
        /// <param name="i_height">Height of field. Pixel value.</param>
        /// <param name="i_paddingLeft">Left padding. Pixel value.</param>
        /// <param name="i_paddingTop">Top padding. Pixel value.</param>
        /// <param name="i_paddingRight">Right padding. Pixel value.</param>
        /// <param name="i_paddingBottom">Bottom padding. Pixel value.</param>
        /// <param name="i_angle">Angle.</param>
        public void UpdateFieldPosition(CDtField i_field, double i_x, double i_y, double i_width, double i_height, double i_paddingLeft, double i_paddingTop, double i_paddingRight, double i_paddingBottom, double i_angle)
        {
            CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name
                , "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7} : Argument9 = {8} : Argument10 = {9}"
                , i_field, i_x, i_y, i_width, i_height, i_paddingLeft, i_paddingTop, i_paddingRight, i_paddingBottom, i_angle
                );

            CIwDALVINIAFixedRect padding = new CIwDALVINIAFixedRect();
            padding.Left = (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(i_paddingLeft);
            padding.Top = (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(i_paddingTop);
            padding.Right = (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(i_paddingRight);
            padding.Bottom = (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(i_paddingBottom);

            this.UpdateFieldPosition(i_field, i_x, i_y, i_width, i_height, padding, i_angle);
        }

        /// <summary>
        /// To change the position of the field.
        /// </summary>
        /// <param name="i_field">Field.</param>
        /// <param name="i_x">Horizontal position. Pixel value.</param>
        /// <param name="i_y">Vertical position. Pixel value.</param>
        /// <param name="i_width">Width of field. Pixel value.</param>
        /// <param name="i_height">Height of field. Pixel value.</param>
        /// <param name="i_padding">Padding. Pt value.</param>
        /// <param name="i_angle">Angle.</param>
        internal void UpdateFieldPosition(CDtField i_field, double i_x, double i_y, double i_width, double i_height, CIwDALVINIAFixedRect i_padding, double i_angle)
        {
            CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name
                , "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}"
                , i_field, i_x, i_y, i_width, i_height, i_padding, i_angle
                );
            CDtFieldPositionSetting fps = new CDtFieldPositionSetting((IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(i_x), (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(i_y), (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(i_width), (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(i_height), i_padding, i_angle);
            VariableEditIFManager.SetFieldPositionSetting(i_field, fps);
        }

        /// <summary>
        /// To change the position of the text inside the field.
        /// </summary>
        /// <param name="i_field">Target field.</param>
        /// <param name="i_isKerningEmptyDBField">Whether planarization to empty field of DB value.</param>
        internal void UpdateTextPosition(CDtTextField i_field, bool i_isKerningEmptyDBField)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                    + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_field, i_isKerningEmptyDBField);

                CDtTextFieldProperty tp = (CDtTextFieldProperty)i_field.GetProperty();
                CDtTextPositionSetting ts = tp.TextPositionSetting;
                ts.IsKerningEmptyDBField = i_isKerningEmptyDBField;
                VariableEditIFManager.SetTextPositionSetting(i_field, ts);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                    + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// To change the order of the fields.
        /// </summary>
        /// <param name="i_field">Field.</param>
        /// <param name="i_index">Target index.</param>
        public void ChangeFieldOrder(CDtField i_field, int i_index)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name
                    , "Argument1 = {0} : Argument2 = {1}", i_field, i_index);

                VariableEditIFManager.ChangeFieldOrder(CommonStatusViewModel.DocumentViewModel.CurrentPageIndex, i_field, i_index);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// When you change any value, to save the settings and passage.
        /// </summary>
        internal void EditedExceptUndoRedo()
        {
            m_editorParameter.SaveManager.ModifiedExceptUndoRedo();
        }


        /// <summary>
        /// Applies a setting of database registration state.<br></br>
        /// The dialog is shown only on the first call.
        /// </summary>
        internal void ReflectRegisterDBSettingStatus()
        {
            try
            {
                // Database selection state dialog display in just the first time.
                if (DtDBRegisterStatus.DBSelectNow == m_dBRegisterStatus)
                {
                    // Progress the database selection later.
                    m_dBRegisterStatus = DtDBRegisterStatus.DBSelectLater;

                    CDtDBSettingDialog dlg = null;

                    // The center display of the window.
                    Window parent = CDtUIUtility.GetCurrentThreadWindow();

                    try
                    {
                        //  The database setting dialog displays.
                        dlg = new CDtDBSettingDialog(this, null);

                        dlg.Owner = parent;
                        dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;


                        // Locked the parent window.
                        parent.IsEnabled = false;

                        dlg.ShowDialog();


                        // Unlocked the parent window.
                        parent.IsEnabled = true;

                        DBSettingDialogViewModel = (CDtDBSettingDialogViewModel)dlg.DataContext;
                    }
                    catch (Exception exception)
                    {
                        CDtVariableEditorDefines.Logger.LogErrorException(exception);

                        string messageID = "MG_VRE_0003";
                        if (CDtErrorAnalysis.IsNotEnoughMemoryOrHDDException(exception) == DtNotEnoughError.NoneNotEnough)
                        {
                            messageID = "MG_VRE_0002";
                        }
                        CDtShowMessageBox.ShowMessageBox(messageID, CDtVariableEditorDefines.GetMessageID(exception, messageID));

                        parent.Close();
                        return;
                    }
                    finally
                    {
                        if (null != dlg)
                        {
                            dlg.Dispose();
                        }
                    }
                }

                // Processed to create it if .net not created database setting dialog one.
                if (null == DBSettingDialogViewModel)
                {
                    DBSettingDialogViewModel = new CDtDBSettingDialogViewModel(this);
                }

            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region IDisposable メンバ

        /// <summary>
        /// Release of Dispose Pattern.
        /// </summary>
        public void Dispose()
        {
            // Unmanaged resources and managed resources.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Close resources.
        /// </summary>
        /// <param name="i_isDisposing">Whether to include managed resources to Dispose.</param>
        protected virtual void Dispose(bool i_isDisposing)
        {
            if (!m_disposed)
            {
                if (i_isDisposing)
                {
                    // Release of member variable.
                    if (_variableLib != null)
                    {
                        _variableLib = null;
                    }

                    if (VariableEditIFManager != null)
                    {
                        VariableEditIFManager = null;
                    }

                    if (_editStatusViewModel != null)
                    {
                        _editStatusViewModel = null;
                    }

                    if (m_editorParameter != null)
                    {
                        m_editorParameter = null;
                    }

                    if (_commonStatusViewModel != null)
                    {
                        _commonStatusViewModel = null;
                    }
                    m_disposed = true;
                }
            }
        }
        #endregion
    }
}
