/*
 * Normalizes header and footer settings so each left, center and right position keeps only the
 * data of its chosen drawing type, and keeps the page-number buttons' enabled state in step with
 * the current texts. setHeaderFooterTextOrImage picks the areas to visit from the header and
 * footer setting types, either one whole-document area or one area per chapter, and hands each
 * area to setHeaderFooterAreaTextOrImage, which edits its positions in place.
 * updatePageNumberButtonEnabled reads the dialog's SettingsData for either the header or the
 * footer side and enables or disables both page-number buttons together. Each method logs its
 * start and, in a finally block, its end.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.HeaderFooter {
    /// <summary>
    /// The logic or action object for Dialog CDtHeaderFooterDetailDialog
    /// </summary>
    public partial class CDtHeaderFooterDetailDialog :
        Selnevel.elroVo.Editor.Integrate.Editor.Controls.CDtFunctionableDialog,
        Selnevel.elroVo.Editor.Integrate.Common.IDeviceSettingChange {

        /// <summary>
        /// Set Header Footer Setting Data to Header Footer Text
        /// </summary>
        /// <param name="i_headerFooter">Header Footer Setting Data</param>
        private static void setHeaderFooterTextOrImage( Selnevel.elroVo.Binder.Common.CDtHeaderFooter i_headerFooter ) {

            // The log label joins the class name with the name returned by GetMethodName, so the
            // start and end entries of this call share one label.
            string l_className = "CDtHeaderFooterDetailDialog." +
                Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName() ;
            // The try/finally makes sure the end entry is logged even when reading or changing a
            // setting throws.
            try {
                CDtDefines.Logger.LogLocalFunctionStart( l_className,
                    "Argument1 = {0}", new object[] {
                    i_headerFooter
                } ) ;

                // A null setting object is skipped; only the start and end entries are written.
                if ( i_headerFooter != null ) {

                    // Set Header Setting Data
                    switch ( i_headerFooter.HeaderSettingType ) {
                    // In this case only the single whole-document header area is normalized, and
                    // any per-chapter header areas are left as they are.
                    case Selnevel.elroVo.Binder.Common.DtHeaderFooterSettingType.EntireDocument:
                        // Whole print job
                        setHeaderFooterAreaTextOrImage(
                            i_headerFooter.EntireDocumentHeader
                        ) ;
                        break ;

                    // Every chapter's header area is visited. Only the values of the collection
                    // are used, and its keys are ignored. A null collection is skipped, and an
                    // empty one changes nothing.
                    case Selnevel.elroVo.Binder.Common.DtHeaderFooterSettingType.EveryChapter:
                        // Each Chapters
                        if ( i_headerFooter.EveryChapterHeaders != null ) {
                            foreach ( var l_keyPair in i_headerFooter.EveryChapterHeaders ) {
                                setHeaderFooterAreaTextOrImage(
                                    l_keyPair.Value
                                ) ;
                            }
                        }
                        break ;
                    // Any other header setting type, None included, changes nothing.
                    default:
                        break;
                    }

                    // Set Footer Setting Data
                    switch ( i_headerFooter.FooterSettingType ) {
                    // With no footer setting there is nothing to normalize.
                    case Selnevel.elroVo.Binder.Common.DtHeaderFooterSettingType.None:
                        break ;
                    case Selnevel.elroVo.Binder.Common.DtHeaderFooterSettingType.EntireDocument:
                        // Whole print job
                        setHeaderFooterAreaTextOrImage(
                            i_headerFooter.EntireDocumentFooter
                        ) ;
                        break ;
                    // As for headers, each per-chapter footer area is normalized in turn. A null
                    // or empty collection changes nothing.
                    case Selnevel.elroVo.Binder.Common.DtHeaderFooterSettingType.EveryChapter:
                        // Each Chapters
                        if ( i_headerFooter.EveryChapterFooters != null ) {
                            foreach ( var l_keyPair in i_headerFooter.EveryChapterFooters ) {
                                setHeaderFooterAreaTextOrImage(
                                    l_keyPair.Value
                                ) ;
                            }
                        }
                        break ;
                    default:
                        break;
                    }

                }
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd( l_className ) ;
            }
        }

        /// <summary>
        /// Set Header Footer Setting Data (Area)
        /// </summary>
        /// <param name="i_headerFooterArea">Header Footer Setting Data (Area)</param>
        private static void setHeaderFooterAreaTextOrImage( Selnevel.elroVo.Binder.Common.CDtHeaderFooterArea i_headerFooterArea ) {

            string l_className = "CDtHeaderFooterDetailDialog." +
                Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName() ;
            try {
                CDtDefines.Logger.LogLocalFunctionStart( l_className,
                    "Argument1 = {0}", new object[] {
                    i_headerFooterArea
                } ) ;

                // The area is changed in place, so the caller's setting object holds the cleaned
                // data afterwards. A null area is skipped.
                if ( i_headerFooterArea != null ) {

                    // Left
                    if ( i_headerFooterArea.Left != null ) {
                        // A Text position loses its image path, its scaling type (set to None) and
                        // its scale (set to 0). An Image position loses its text. A None position,
                        // or any other value, keeps all of its fields. As a result, the stored
                        // setting carries only the fields of the chosen type.
                        switch ( i_headerFooterArea.Left.DrawingDataType ) {
                        case Selnevel.elroVo.Binder.Common.CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.None:

                            break;
                        case Selnevel.elroVo.Binder.Common.CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Text:
                            i_headerFooterArea.Left.ImageFilePath = string.Empty;
                            i_headerFooterArea.Left.ImageScalingType = Selnevel.elroVo.Binder.Common.CDtHeaderFooterPosition.DtHeaderFooterImageScalingType.None;
                            i_headerFooterArea.Left.Scale = 0;
                            break;

                        case Selnevel.elroVo.Binder.Common.CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Image:

                            i_headerFooterArea.Left.Text = string.Empty;
                            break;
                        default:
                            break;
                        }
                    }

                    // Center
                    if ( i_headerFooterArea.Center != null ) {
                        // Center follows the same rules as Left, and a null Center is skipped.
                        switch ( i_headerFooterArea.Center.DrawingDataType ) {
                        case Selnevel.elroVo.Binder.Common.CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.None:

                            break;
                        case Selnevel.elroVo.Binder.Common.CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Text:
                            i_headerFooterArea.Center.ImageFilePath = string.Empty;
                            i_headerFooterArea.Center.ImageScalingType = Selnevel.elroVo.Binder.Common.CDtHeaderFooterPosition.DtHeaderFooterImageScalingType.None;
                            i_headerFooterArea.Center.Scale = 0;
                            break;

                        case Selnevel.elroVo.Binder.Common.CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Image:

                            i_headerFooterArea.Center.Text = string.Empty;
                            break;
                        default:
                            break;
                        }
                    }

                    // Right
                    if ( i_headerFooterArea.Right != null ) {
                        // Right follows the same rules as Left and Center, and a null Right is
                        // skipped.
                        switch ( i_headerFooterArea.Right.DrawingDataType ) {
                        case Selnevel.elroVo.Binder.Common.CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.None:

                            break ;
                        case Selnevel.elroVo.Binder.Common.CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Text:
                            i_headerFooterArea.Right.ImageFilePath = string.Empty;
                            i_headerFooterArea.Right.ImageScalingType = Selnevel.elroVo.Binder.Common.CDtHeaderFooterPosition.DtHeaderFooterImageScalingType.None;
                            i_headerFooterArea.Right.Scale = 0;
                            break ;

                        case Selnevel.elroVo.Binder.Common.CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Image:

                            i_headerFooterArea.Right.Text = string.Empty ;
                            break ;
                        default:
                            break ;
                        }
                    }

                }
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd( l_className ) ;
            }
        }

        /// <summary>
        /// Update the "Insert Page No." button state
        /// </summary>
        private void updatePageNumberButtonEnabled() {

            string l_className = "CDtHeaderFooterDetailDialog." +
                Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName();
            try {
                // Log Local Function Start
                CDtDefines.Logger.LogLocalFunctionStart( l_className);

                // All three start as false, so a position counts only when isWithPageNoMacro
                // returns true for it.
                bool l_isEnabledLeft = false;
                bool l_isEnabledCenter = false;
                bool l_isEnabledRight = false;
                // Each Text Macro contains Page Number or not
                if ( isSettingPositionHeader( m_commandParameter) ) {
                    // The side is chosen by isSettingPositionHeader on m_commandParameter. Each
                    // position passes its text from the TextData object and its drawing type from
                    // the matching ImageData object.
                    l_isEnabledLeft = isWithPageNoMacro( SettingsData.HeaderLeftTextData.Text, SettingsData.HeaderLeftImageData.DrawingDataType);
                    l_isEnabledCenter = isWithPageNoMacro( SettingsData.HeaderCenterTextData.Text, SettingsData.HeaderCenterImageData.DrawingDataType);
                    l_isEnabledRight = isWithPageNoMacro( SettingsData.HeaderRightTextData.Text, SettingsData.HeaderRightImageData.DrawingDataType);
                }
                else {
                    // Whenever isSettingPositionHeader returns false, the footer's three positions
                    // are read instead.
                    l_isEnabledLeft = isWithPageNoMacro( SettingsData.FooterLeftTextData.Text, SettingsData.FooterLeftImageData.DrawingDataType);
                    l_isEnabledCenter = isWithPageNoMacro( SettingsData.FooterCenterTextData.Text, SettingsData.FooterCenterImageData.DrawingDataType);
                    l_isEnabledRight = isWithPageNoMacro( SettingsData.FooterRightTextData.Text, SettingsData.FooterRightImageData.DrawingDataType);
                }

                // At least 1 position has Page Number
                if ( l_isEnabledLeft|| l_isEnabledCenter || l_isEnabledRight) {
                    // Both buttons always get the same state. For example, a left text with a
                    // page-number macro and center and right texts without one gives true, false
                    // and false, and a single true is enough to enable both.
                    PageNoSettingButton.IsEnabled = true;
                    HeaderPageNoSettingButton.IsEnabled = true;
                }
                // All positions don't have Page Number
                else {
                    // Both buttons are disabled only when all three positions return false.
                    PageNoSettingButton.IsEnabled = false;
                    HeaderPageNoSettingButton.IsEnabled = false;
                }
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd( l_className);
            }
        }
    }
}
