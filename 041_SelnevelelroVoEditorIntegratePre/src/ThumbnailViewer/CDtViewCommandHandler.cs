#if DEBUG
#define WITH_LOG
#endif // DEBUG

using System;
using Selnevel.elroVo.Editor.Integrate.Common;

using System.Windows.Input;

namespace Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer
{
    using DtZoomMode = Selnevel.elroVo.Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.DtZoomMode;
    /// <summary>CDtMainWindow CommandHandler</summary>
    public class CDtViewCommandHandler
    {
        /// <summary>Constructor.</summary>
        /// <remarks>Perform initialization of CDtViewCommandHandler.</remarks>
        public CDtViewCommandHandler()
        {
        }

        /// <summary>Initialize Commands</summary>
        /// <exception cref="InvalidOperationException">Invalid Operation</exception>
        /// <param name="i_commandBindingCollection">CommandBindingCollection List attached to current window</param>
        public void InitializeCommands(CommandBindingCollection i_commandBindingCollection)
        {
#if WITH_LOG
            CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
#endif // WITH_LOG
            try
            {
                /////////////////
                // Process :
                /////////////////
                if (i_commandBindingCollection != null)
                {
                    i_commandBindingCollection.Add(new CommandBinding(NavigationCommands.Zoom, this.zoomCommandExeHandler, this.zoomCommandCanExeHandler));
                    i_commandBindingCollection.Add(new CommandBinding(CDtMainWindow.RightRotatePageCommand, this.rotatePageCommandExeHandler, this.rotatePageCommandCanExeHandler));
                    i_commandBindingCollection.Add(new CommandBinding(CDtMainWindow.LeftRotatePageCommand, this.rotatePageCommandExeHandler, this.rotatePageCommandCanExeHandler));
                    i_commandBindingCollection.Add(new CommandBinding(ApplicationCommands.SelectAll, this.selectAllCommandExeHandler, this.selectAllCommandCanExeHandler));
                }
            }
            finally
            {
#if WITH_LOG
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
#endif // WITH_LOG
            }
        }

        /// <summary>Keyboard forcus static method.</summary>
        /// <exception cref="ArgumentException">Invalid Argument</exception>
        /// <exception cref="System.Runtime.InteropServices.COMException">COMException</exception>
        /// <exception cref="InvalidOperationException">Invalid Operation</exception>
        /// <exception cref="SystemException">SystemException</exception>
        public static void SetKeyboardFocus()
        {
            CDtMainWindow thumbnailViwer = null;
#if WITH_LOG
            CDtDefines.Logger.LogLocalFunctionStart("CDtViewCommandHandler." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
#endif // WITH_LOG
            try
            {
                /////////////////
                // Process :
                /////////////////
                thumbnailViwer = CDtEditorPreviewManager.GetThumbnailViewer();
                if (thumbnailViwer != null)
                {
                    // Save the style settings of the thumbnail parent element (ListView type) of the target element and erase it temporarily
                    System.Windows.Style previewAreaStyle = thumbnailViwer.PreviewPanel.PreviewArea.FocusVisualStyle;
                    thumbnailViwer.PreviewPanel.PreviewArea.FocusVisualStyle = null;

                    // Set the focus on the target element without the dashed focus style, then restore the style setting.
                    // Reason: When a keyboard is pressed after implementation of a focus in the ListView, ListBoxItem is focused, but a style is displayed in the state which changed the selected item, 
                    // When it returns to PreviewPanel, a selection state is again reset normally
                    Keyboard.Focus(thumbnailViwer.PreviewPanel.PreviewArea);

                    // Replace the style with the one before deleting the style first.
                    thumbnailViwer.PreviewPanel.PreviewArea.FocusVisualStyle = previewAreaStyle;
                }
            }
            finally
            {
#if WITH_LOG
                CDtDefines.Logger.LogLocalFunctionEnd("CDtViewCommandHandler." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
#endif // WITH_LOG
            }
        }

        /// <summary>Character string information conversion function.</summary>
        /// <returns>Character string in which the information of this object is represented.</returns> 
        public override string ToString()
        {
            return this.GetType().FullName;
        }

        #region Zoom
        /// <summary>Method invoked when ZoomCommand executed</summary>
        /// <param name="i_target">The command target element</param>
        /// <param name="io_args">The ExecutedRoutedEventArgs</param>
        private void zoomCommandExeHandler(object i_target, ExecutedRoutedEventArgs io_args)
        {
#if WITH_LOG
            CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
#endif // WITH_LOG
            try
            {
                /////////////////
                // Process :
                /////////////////
                CDtMainWindow thumbnailViwer = CDtEditorPreviewManager.GetThumbnailViewer();
                if ((thumbnailViwer != null) && thumbnailViwer.IsLoaded)
                {
                    string param = io_args.Parameter as string;
                    if (!string.IsNullOrEmpty(param))
                    {
                        int toInt = 0;

                        // Convert to int if parameters can be converted to int.
                        bool ok = int.TryParse(param, out toInt);
                        if (ok)
                        {
                            // Set zoom ratio to ZoomFactor
                            thumbnailViwer.ZoomMode = DtZoomMode.Normal;
                            thumbnailViwer.Zoom = toInt;
                            io_args.Handled = true;
                        }
                    }
                    else
                    {
                        ArgumentException nullExpetion = new ArgumentException("io_args.Parameter");
                        CDtDefines.Logger.LogError("{0}, InnerException : {1}", nullExpetion.Message, nullExpetion.InnerException);
                        throw nullExpetion;
                    }
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
#if WITH_LOG
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
#endif // WITH_LOG
            }
        }
        
        /// <summary>Method invoked when ZoomCommand query</summary>
        /// <param name="i_sender">The command target element</param>
        /// <param name="io_args">The CanExecuteRoutedEventArgs</param>
        private void zoomCommandCanExeHandler(object i_sender, CanExecuteRoutedEventArgs io_args)
        {
            try
            {
                /////////////////
                // Process :
                /////////////////
                CDtMainWindow thumbnailViwer = CDtEditorPreviewManager.GetThumbnailViewer();
                if ((thumbnailViwer != null) && thumbnailViwer.IsLoaded)
                {
                    io_args.CanExecute = true;
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                io_args.CanExecute = false;
            }
        }
        #endregion Zoom

        #region Rotate Page
        /// <summary>Method invoked when RotatePageCommand executed</summary>
        /// <param name="i_target">The command target element</param>
        /// <param name="io_args">The ExecutedRoutedEventArgs</param>
        private void rotatePageCommandExeHandler(object i_target, ExecutedRoutedEventArgs io_args)
        {
#if WITH_LOG
            CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
#endif // WITH_LOG
            try
            {
                /////////////////
                // Process :
                /////////////////

                // Retrieve thumbnail main window
                CDtMainWindow thumbnailViwer = CDtEditorPreviewManager.GetThumbnailViewer();

                // default init
                Browser.Common.DtRotateAngleType rAngle = thumbnailViwer.ShowPreviewData.RotateAngleType;

                if (CDtMainWindow.RightRotatePageCommand.Equals(io_args.Command))
                {
                    if (thumbnailViwer.ShowPreviewData.RotateAngleType == Browser.Common.DtRotateAngleType.Rotate0)
                    {
                        rAngle = Browser.Common.DtRotateAngleType.Rotate90;
                    }
                    else if (thumbnailViwer.ShowPreviewData.RotateAngleType == Browser.Common.DtRotateAngleType.Rotate90)
                    {
                        rAngle = Browser.Common.DtRotateAngleType.Rotate180;
                    }
                    else if (thumbnailViwer.ShowPreviewData.RotateAngleType == Browser.Common.DtRotateAngleType.Rotate180)
                    {
                        rAngle = Browser.Common.DtRotateAngleType.Rotate270;
                    }
                    else if (thumbnailViwer.ShowPreviewData.RotateAngleType == Browser.Common.DtRotateAngleType.Rotate270)
                    {
                        rAngle = Browser.Common.DtRotateAngleType.Rotate0;
                    }
                }
                else
                {
                    if (thumbnailViwer.ShowPreviewData.RotateAngleType == Browser.Common.DtRotateAngleType.Rotate0)
                    {
                        rAngle = Browser.Common.DtRotateAngleType.Rotate270;
                    }
                    else if (thumbnailViwer.ShowPreviewData.RotateAngleType == Browser.Common.DtRotateAngleType.Rotate90)
                    {
                        rAngle = Browser.Common.DtRotateAngleType.Rotate0;
                    }
                    else if (thumbnailViwer.ShowPreviewData.RotateAngleType == Browser.Common.DtRotateAngleType.Rotate180)
                    {
                        rAngle = Browser.Common.DtRotateAngleType.Rotate90;
                    }
                    else if (thumbnailViwer.ShowPreviewData.RotateAngleType == Browser.Common.DtRotateAngleType.Rotate270)
                    {
                        rAngle = Browser.Common.DtRotateAngleType.Rotate180;
                    }
                }
                thumbnailViwer.ShowPreviewData.RotateAngleType = rAngle;

                thumbnailViwer.PreviewPanel.UpdateAllPreviewPageData(false, thumbnailViwer.PreviewData.PreviewInfoList.Count);

                SetKeyboardFocus();
                thumbnailViwer.PreviewPanel.ScrollSelectedFirstItemIntoView();
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
#if WITH_LOG
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
#endif // WITH_LOG
            }
        }

        /// <summary>Method invoked when RotatePageCommand query</summary>
        /// <param name="i_sender">The command target element</param>
        /// <param name="io_args">The CanExecuteRoutedEventArgs</param>
        private void rotatePageCommandCanExeHandler(object i_sender, CanExecuteRoutedEventArgs io_args)
        {
            /////////////////
            // Process :
            /////////////////
            io_args.CanExecute = true;
        }
        #endregion Rotate Page

        #region Select All
        /// <summary>Method invoked when SelectAllCommand executed</summary>
        /// <param name="i_target">The command target element</param>
        /// <param name="io_args">The ExecutedRoutedEventArgs</param>
        private void selectAllCommandExeHandler(object i_target, ExecutedRoutedEventArgs io_args)
        {
#if WITH_LOG
            CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
#endif // WITH_LOG
            try
            {
                /////////////////
                // Check Argument :  Not Necessary
                /////////////////
                /////////////////
                // Process :
                /////////////////
                CDtMainWindow thumbnailViwer = CDtEditorPreviewManager.GetThumbnailViewer();
                thumbnailViwer.SelectDocumentAll();
            }
            finally
            {
#if WITH_LOG
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
#endif // WITH_LOG
            }
        }

        /// <summary>Method invoked when SelectAllCommand query</summary>
        /// <param name="i_sender">The command target element</param>
        /// <param name="io_args">The CanExecuteRoutedEventArgs</param>
        private void selectAllCommandCanExeHandler(object i_sender, CanExecuteRoutedEventArgs io_args)
        {
            /////////////////
            // Check Argument :  Not Necessary
            /////////////////
            /////////////////
            // Process :
            /////////////////
            io_args.CanExecute = true;
        }
        #endregion Select All
    }
}
