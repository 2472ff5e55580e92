using System;
using System.ComponentModel;
using System.Globalization;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.OptionSystemSettings.Model;
using Selnevel.elroVo.Common.SystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.ViewModel;

namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.OptionSystemSettings.ViewModel
{
    /// <summary>
    /// ViewModel for general
    /// </summary>
    internal class CDtOptionGeneralViewModel : ViewModelBase, IViewModelInterFace
    {
        /// <summary>
        /// binding name of pdf ocument is imported ass is for linked node
        /// </summary>
        public const string PREPERTY_NAME_IS_IMPORT_ORIGINAL_DOCUMENT = "IsImportOriginalDocument";
        /// <summary>
        /// binding name of option dialog
        /// </summary>
        public const string PREPERTY_NAME_IS_SHOW_IMPORT_DIALOG = "IsShowImportDialog";
        /// <summary>
        /// binding name of clip by valid printable area
        /// </summary>
        public const string PREPERTY_NAME_IS_CLIP_BY_PRINTABLE_AREA = "IsClipByPrintableArea";
        /// <summary>
        /// binding name of remind confirm when printsetting atrribute is reset
        /// </summary>
        public const string PROPERTY_NAME_IS_CONFIRM_PRINT_SETTINGS_RESET = "IsConfirmPrintSettingsReset";
        /// <summary>
        /// binding name of maximum over side message visible setting
        /// </summary>
        public const string PROPERTY_NAME_IS_SHOW_ECO_STAPLE_MAXIMUM_OVER_SIDE_MESSAGE = "IsShowEcoStapleMaximumOverSideMessage";
        /// <summary>
        /// binding name of display message when layouted print is set
        /// </summary>
        public const string PROPERTY_NAME_IS_NOTIFY_LAYOUTED_PRINT = "IsNotifyLayoutedPrint";
        /// <summary>
        /// binding name of display message when exporting PDF/A
        /// </summary>
        public const string PROPERTY_NAME_IS_CONFIRM_EXPORT_PDFA = "IsConfirmExportPdfA";
        /// <summary>
        /// binding name of show library destination in the settings dialog
        /// </summary>
        public const string PROPERTY_NAME_IS_VISIBLE_LIBRARY_DESTINATION = "IsVisibleLibraryDestination";
        /// <summary>
        /// binding name of show windows folder destination in the settings dialog
        /// </summary>
        public const string PROPERTY_NAME_IS_VISIBLE_WINDOWSFOLDER_DESTINATION = "IsVisibleWindowsFolderDestination";
        /// <summary>
        /// binding name of show Therefore destination in the settings dialog
        /// </summary>
        public const string PROPERTY_NAME_IS_VISIBLE_THEREFORE_DESTINATION = "IsVisibleThereforeDestination";

        /// <summary>
        /// model of this viewmodel
        /// </summary>
        private CDtOptionSystemSettingsModel m_optionSystemSettingsModel;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="i_model">model of this viewmodel</param>
        public CDtOptionGeneralViewModel(CDtOptionSystemSettingsModel i_model)
        {
            m_optionSystemSettingsModel = i_model;
            // The view depends on this subscription for every change notification. The setters
            // below only write to the model and never notify by themselves. The model keeps this
            // view model reachable for as long as the handler stays attached. A null i_model
            // throws NullReferenceException here.
            m_optionSystemSettingsModel.PropertyChanged += optionSystemSettingsModel_PropertyChanged;
        }

        /// <summary>
        /// pdf/ocument is imported ass is for linked node setting
        /// </summary>
        public bool IsImportOriginalDocument
        {
            get
            {
                return m_optionSystemSettingsModel.IsImportOriginalDocument;
            }
            set
            {
                // The model is written only when the value really differs. A binding that pushes
                // back the same value therefore causes no model event and no notification loop.
                if (!IsImportOriginalDocument.Equals(value))
                {
                    // Writing here makes the model raise PropertyChanged, and the handler below
                    // relays that back to the view under the same name.
                    m_optionSystemSettingsModel.IsImportOriginalDocument = value;
                }
            }
        }

        /// <summary>
        /// option dialog setting
        /// </summary>
        public bool IsShowImportDialog
        {
            get
            {
                return m_optionSystemSettingsModel.IsShowImportDialog;
            }
            set
            {
                if (!IsShowImportDialog.Equals(value))
                {
                    m_optionSystemSettingsModel.IsShowImportDialog = value;
                }
            }
        }

        /// <summary>
        /// clip by valid printable area
        /// </summary>
        public bool IsClipByPrintableArea
        {
            get
            {
                return m_optionSystemSettingsModel.IsClipByPrintableArea;
            }
            set
            {
                // The static object.Equals boxes both bools but compares them the same way as
                // bool.Equals in the setters above.
                if (!Equals(m_optionSystemSettingsModel.IsClipByPrintableArea, value))
                {
                    m_optionSystemSettingsModel.IsClipByPrintableArea = value;
                }
            }
        }

        /// <summary>
        /// remind confirm when printsettings attribute is reset
        /// </summary>
        public bool IsConfirmPrintSettingsReset
        {
            get
            {
                return m_optionSystemSettingsModel.IsConfirmPrintSettingsReset;
            }
            set
            {
                if (!Equals(m_optionSystemSettingsModel.IsConfirmPrintSettingsReset, value))
                {
                    m_optionSystemSettingsModel.IsConfirmPrintSettingsReset = value;
                }
            }
        }

        /// <summary>
        /// visibility setting of maximum over side message 
        /// </summary>
        public bool IsShowEcoStapleMaximumOverSideMessage
        {
            get
            {
                return m_optionSystemSettingsModel.IsShowEcoStapleMaximumOverSideMessage;
            }
            set
            {
                // Same write-through pattern. The notification to the view depends on this name
                // being listed in the relay switch.
                if (!Equals(m_optionSystemSettingsModel.IsShowEcoStapleMaximumOverSideMessage, value))
                {
                    m_optionSystemSettingsModel.IsShowEcoStapleMaximumOverSideMessage = value;
                }
            }
        }

        /// <summary>
        /// whether or not to display message when layouted print is set
        /// </summary>
        public bool IsNotifyLayoutedPrint
        {
            get
            {
                return m_optionSystemSettingsModel.IsNotifyLayoutedPrint;
            }
            set
            {
                // Same write-through pattern. The view is notified only if the relay switch lists
                // this property's name.
                if (!Equals(m_optionSystemSettingsModel.IsNotifyLayoutedPrint, value))
                {
                    m_optionSystemSettingsModel.IsNotifyLayoutedPrint = value;
                }
            }
        }

        /// <summary>
        /// whether or not to display message when exporting PDF/A
        /// </summary>
        public bool IsConfirmExportPdfA
        {
            get
            {
                return m_optionSystemSettingsModel.IsConfirmExportPdfA;
            }
            set
            {
                if (!Equals(m_optionSystemSettingsModel.IsConfirmExportPdfA, value))
                {
                    m_optionSystemSettingsModel.IsConfirmExportPdfA = value;
                }
            }
        }

        /// <summary>
        /// show destination in the settings dialog
        /// </summary>
        public bool IsVisibleLibraryDestination
        {
            get
            {
                return m_optionSystemSettingsModel.IsVisibleLibraryDestination;
            }
            set
            {
                // Turning off the last visible destination is accepted here. It is only rejected
                // later by the unit's IsValidData.
                if (!Equals(m_optionSystemSettingsModel.IsVisibleLibraryDestination, value))
                {
                    m_optionSystemSettingsModel.IsVisibleLibraryDestination = value;
                }
            }
        }

        /// <summary>
        /// show windows folder destination in the settings dialog
        /// </summary>
        public bool IsVisibleWindowsFolderDestination
        {
            get
            {
                return m_optionSystemSettingsModel.IsVisibleWindowsFolderDestination;
            }
            set
            {
                if (!Equals(m_optionSystemSettingsModel.IsVisibleWindowsFolderDestination, value))
                {
                    m_optionSystemSettingsModel.IsVisibleWindowsFolderDestination = value;
                }
            }
        }

        /// <summary>
        /// show Therefore destination in the settings dialog
        /// </summary>
        public bool IsVisibleThereforeDestination
        {
            get
            {
                return m_optionSystemSettingsModel.IsVisibleThereforeDestination;
            }
            set
            {
                if (!Equals(m_optionSystemSettingsModel.IsVisibleThereforeDestination, value))
                {
                    m_optionSystemSettingsModel.IsVisibleThereforeDestination = value;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the edition is the standard edition.
        /// </summary>
        public bool IsStandardEdition
        {
            // This is read-only and taken straight from the model. It decides whether the library
            // destination counts when saving is checked.
            get
            {
                return m_optionSystemSettingsModel.IsStandardEdition;
            }
        }

        /// <summary>
        /// Gets a value indicating whether Therefore is use management system.
        /// </summary>
        public bool IsExistTherefore
        {
            // This is read-only. When false, the Therefore visibility switch does not count as a
            // shown destination.
            get
            {
                return m_optionSystemSettingsModel.IsExistTherefore;
            }
        }

        /// <summary>
        /// to string override
        /// </summary>
        /// <returns>information of this class</returns>
        public override string ToString()
        {
            // The bools print as True or False in any culture. CurrentCulture only affects what
            // base.ToString writes.
            return string.Format(
                CultureInfo.CurrentCulture,
                "Base: {0}, " +
                "IsImportOriginalDocument: {1}, " +
                "IsShowImportDialog: {2}, " +
                "IsClipByPrintableArea: {3}, " +
                "IsConfirmPrintSettingsReset: {4}, " +
                "IsShowEcoStapleMaximumOverSideMessage: {5}, " +
                "IsNotifyLayoutedPrint: {6}, " +
                "IsConfirmExportPdfA: {7}, " +
                "IsVisibleLibraryDestination: {8}, " +
                "IsVisibleWindowsFolderDestination: {9}, " +
                "IsVisibleThereforeDestination: {10}",
                base.ToString(),
                IsImportOriginalDocument,
                IsShowImportDialog,
                IsClipByPrintableArea,
                IsConfirmPrintSettingsReset,
                IsShowEcoStapleMaximumOverSideMessage,
                IsNotifyLayoutedPrint,
                IsConfirmExportPdfA,
                IsVisibleLibraryDestination,
                IsVisibleWindowsFolderDestination,
                IsVisibleThereforeDestination);
        }

        /// <summary>
        /// is data valid
        /// </summary>
        /// <returns>is data is valid</returns>
        public bool IsValid()
        {
            // This always reports valid. The check that refuses to save with no shown destination
            // is made by CDtOptionGeneralUnit.IsValidData on the model.
            return true;
        }

        /// <summary>
        /// property changed of model
        /// </summary>
        /// <param name="i_sender">sender</param>
        /// <param name="i_args">event arg</param>
        private void optionSystemSettingsModel_PropertyChanged(object i_sender, PropertyChangedEventArgs i_args)
        {
            // Each constant is both a model property name and a view-model property name. Relaying
            // therefore works only while the two sets of names stay identical. Renaming one side
            // silences the binding.
            switch (i_args.PropertyName)
            {
                case PREPERTY_NAME_IS_IMPORT_ORIGINAL_DOCUMENT:
                    NotifyPropertyChanged(PREPERTY_NAME_IS_IMPORT_ORIGINAL_DOCUMENT);
                    break;

                case PREPERTY_NAME_IS_SHOW_IMPORT_DIALOG:
                    NotifyPropertyChanged(PREPERTY_NAME_IS_SHOW_IMPORT_DIALOG);
                    break;

                case PREPERTY_NAME_IS_CLIP_BY_PRINTABLE_AREA:
                    NotifyPropertyChanged(PREPERTY_NAME_IS_CLIP_BY_PRINTABLE_AREA);
                    break;

                case PROPERTY_NAME_IS_CONFIRM_PRINT_SETTINGS_RESET:
                    NotifyPropertyChanged(PROPERTY_NAME_IS_CONFIRM_PRINT_SETTINGS_RESET);
                    break;

                case PROPERTY_NAME_IS_SHOW_ECO_STAPLE_MAXIMUM_OVER_SIDE_MESSAGE:
                    NotifyPropertyChanged(PROPERTY_NAME_IS_SHOW_ECO_STAPLE_MAXIMUM_OVER_SIDE_MESSAGE);
                    break;

                case PROPERTY_NAME_IS_NOTIFY_LAYOUTED_PRINT:
                    NotifyPropertyChanged(PROPERTY_NAME_IS_NOTIFY_LAYOUTED_PRINT);
                    break;

                case PROPERTY_NAME_IS_CONFIRM_EXPORT_PDFA:
                    NotifyPropertyChanged(PROPERTY_NAME_IS_CONFIRM_EXPORT_PDFA);
                    break;

                case PROPERTY_NAME_IS_VISIBLE_LIBRARY_DESTINATION:
                    NotifyPropertyChanged(PROPERTY_NAME_IS_VISIBLE_LIBRARY_DESTINATION);
                    break;

                case PROPERTY_NAME_IS_VISIBLE_WINDOWSFOLDER_DESTINATION:
                    NotifyPropertyChanged(PROPERTY_NAME_IS_VISIBLE_WINDOWSFOLDER_DESTINATION);
                    break;

                case PROPERTY_NAME_IS_VISIBLE_THEREFORE_DESTINATION:
                    NotifyPropertyChanged(PROPERTY_NAME_IS_VISIBLE_THEREFORE_DESTINATION);
                    break;

                // Model property names not listed above are ignored here, so the view gets no
                // change notification for them.
                default:
                    break;
            }
        }
    }
}
