/*
 * Presents an application icon in the output bar: it builds the icon's large, small and tooltip
 * images and runs the configured executable on selected items. When the icon is on its default
 * image, the images come from the executable's own icon, or from bundled default image files if
 * the executable is missing. Otherwise they come from a user image file, and a user image that
 * fails to load switches the icon back to default for later calls. CanExecute screens a selection.
 * Execute either hands a non-empty selection to the logic view model's icon helper and turns a
 * failed result into an exception, or starts the executable on its own when there are no items.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Permissions;
using System.Windows.Media;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.Library.UI;
using System.Diagnostics;
namespace Selnevel.elroVo.Browser.Output.Application
{
    [System.CLSCompliant(false)]
    public class CDtOutputApplicationIconViewModel : CDtOutputIconViewModel<CDtOutputApplicationIconInfo>
    {
        /// <summary>
        /// Logic-layer view model whose output bar manager's icon helper runs the application and
        /// waits for it.
        /// </summary>
        CDtLogicViewModel m_logicVM;
        CIwLogger m_logger = CIwLogManager.GetLogger("MOA");
        /// <summary>
        /// Large icons taken from executables, keyed by executable path and shared by every
        /// instance; only the default-image branch reads and fills this cache, so icons for the
        /// same path reuse one image.
        /// </summary>
        private static readonly Dictionary<string, ImageSource> s_applicationIconDictionary = new Dictionary<string, ImageSource>();
        /// <summary>
        /// Same as the large cache, but for small icons; only GetSmallImageSource fills it.
        /// </summary>
        private static readonly Dictionary<string, ImageSource> s_applicationSmallIconDictionary = new Dictionary<string, ImageSource>();

        public CDtOutputApplicationIconViewModel(CDtLogicViewModel i_logicVM, CDtOutputApplicationIconInfo i_iconInfo)
            : base(i_iconInfo)
        {
            this.m_logicVM = i_logicVM;
        }

        /// <summary>
        /// Returns the main image and also stores it in CachedImageSource and sets
        /// ToolTipImageSource. Sources are tried in order: the default flag, then the user image
        /// file, then the default fallback.
        /// </summary>
        protected override ImageSource GetImageSource()
        {
            try
            {
                CDtOutputApplicationIconInfo t_iconInfo = this.IconInfo;
                if (this.IconInfo.IsDefaultImage == true)
                {

                    // The executable's own icon is used when the file exists. Otherwise the
                    // default files named in the icon info, under the image data folder, stand in.
                    if (File.Exists(t_iconInfo.ApplicationPath))
                    {
                        ImageSource t_imageSource = null;
                        if (s_applicationIconDictionary.ContainsKey(t_iconInfo.ApplicationPath) == true)
                        {
                            t_imageSource = s_applicationIconDictionary[t_iconInfo.ApplicationPath];
                        }
                        else
                        {
                            t_imageSource = CDtIconManager.Instance.GetLargeIconFromFilePath(t_iconInfo.ApplicationPath);
                            // Reached only when the key is absent, so Add never meets a duplicate
                            // key here.
                            s_applicationIconDictionary.Add(t_iconInfo.ApplicationPath, t_imageSource);
                        }
                        this.CachedImageSource = t_imageSource;
                        // Executable icons use one image for both the tile and the tooltip.
                        this.ToolTipImageSource = this.CachedImageSource;
                    }
                    else
                    {
                        this.CachedImageSource = CDtOutputBarCommon.CreateBitmapImage(
                            CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + this.IconInfo.DefaultImageFile);
                        this.ToolTipImageSource = CDtOutputBarCommon.CreateBitmapImage(
                            CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + this.IconInfo.DefaultToolTipImageFile);
                    }

                    return this.CachedImageSource;
                }


                // A user image is drawn at Medium size for the tile and at Large size for the
                // tooltip.
                if (File.Exists(this.IconInfo.UserImagePath) == true)
                {
                    try
                    {
                        this.CachedImageSource = CDtOutputBarCommon.CreateBitmapImage(
                            this.IconInfo.UserImagePath, DtIconSize.Medium);
                        this.ToolTipImageSource = CDtOutputBarCommon.CreateBitmapImage(
                            this.IconInfo.UserImagePath, DtIconSize.Large);
                        return this.CachedImageSource;
                    }
                    catch (CDtOutputBarException)
                    {
                        //important hide this ex log. this ex will change default image.
                    }
                }

                // Reached when the user image file is missing or failed to load. The flag is set
                // so later calls go straight to the default branch; this call fetches the
                // executable icon directly without adding it to the cache.
                this.IconInfo.IsDefaultImage = true;
                if (File.Exists(t_iconInfo.ApplicationPath))
                {
                    this.CachedImageSource = CDtIconManager.Instance.GetLargeIconFromFilePath(t_iconInfo.ApplicationPath);
                    this.ToolTipImageSource = this.CachedImageSource;
                }
                else
                {
                    this.CachedImageSource = CDtOutputBarCommon.CreateBitmapImage(
                    CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + this.IconInfo.DefaultImageFile);
                    this.ToolTipImageSource = CDtOutputBarCommon.CreateBitmapImage(
                        CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + this.IconInfo.DefaultToolTipImageFile);
                }
                return this.CachedImageSource;
            }
            catch (CDtOutputBarException)
            {
                // An output-bar failure while building the images leaves both images null instead
                // of propagating.
                this.CachedImageSource = null;
                this.ToolTipImageSource = null;
                return this.CachedImageSource;
            }
        }

        /// <summary>
        /// Follows the same order as GetImageSource for the small image: default flag, then the
        /// user image at Small size, then the fallback. No tooltip image is set here.
        /// </summary>
        protected override ImageSource GetSmallImageSource()
        {
            try
            {
                CDtOutputApplicationIconInfo t_iconInfo = this.IconInfo;
                if (this.IconInfo.IsDefaultImage == true)
                {

                    if (File.Exists(t_iconInfo.ApplicationPath))
                    {
                        ImageSource t_imageSource = null;
                        if (s_applicationSmallIconDictionary.ContainsKey(t_iconInfo.ApplicationPath) == true)
                        {
                            t_imageSource = s_applicationSmallIconDictionary[t_iconInfo.ApplicationPath];
                        }
                        else
                        {
                            t_imageSource = CDtIconManager.Instance.GetSmallIconFromFilePath(t_iconInfo.ApplicationPath);
                                s_applicationSmallIconDictionary.Add(t_iconInfo.ApplicationPath, t_imageSource);
                        }
                        this.CachedSmallImageSource = t_imageSource;
                    }
                    else
                    {
                        this.CachedSmallImageSource = CDtOutputBarCommon.CreateBitmapImage(
                            CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + this.IconInfo.DefaultSmallImageFile);
                    }

                    return this.CachedSmallImageSource;
                }

                if (File.Exists(this.IconInfo.UserImagePath) == true)
                {
                    try
                    {
                        this.CachedSmallImageSource = CDtOutputBarCommon.CreateBitmapImage(
                            this.IconInfo.UserImagePath, DtIconSize.Small);
                        return this.CachedSmallImageSource;
                    }
                    catch (CDtOutputBarException)
                    {
                        //important hide this ex log. this ex will change default image.
                    }
                }

                // Same fallback as for the large image: marks the icon as default for later calls.
                this.IconInfo.IsDefaultImage = true;
                if (File.Exists(t_iconInfo.ApplicationPath))
                {
                    this.CachedSmallImageSource = CDtIconManager.Instance.GetSmallIconFromFilePath(t_iconInfo.ApplicationPath);
                }
                else
                {
                    this.CachedSmallImageSource = CDtOutputBarCommon.CreateBitmapImage(
                        CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + this.IconInfo.DefaultSmallImageFile);
                }
                return this.CachedSmallImageSource;
            }
            catch (CDtOutputBarException)
            {
                // A failure leaves the small image null.
                this.CachedSmallImageSource = null;
                return this.CachedSmallImageSource;
            }
        }

        /// <summary>
        /// Checks a selection without throwing, for example to decide whether the icon is enabled.
        /// </summary>
        internal static bool CanExecute(IList<IDtViewItemInfo> i_targetItems)
        {
            return CanExecute(i_targetItems, false);
        }
        /// <summary>
        /// A null or empty list returns true, since running with no items just starts the program.
        /// A non-empty list fails if it is a fax item list (code "005") or fails the file/folder
        /// check (code "004"). With i_isBeforeExecute set, these cases throw a
        /// CDtOutputBarException with the message and code instead of returning false. The fax
        /// check runs first, so a fax list reports "005".
        /// </summary>
        internal static bool CanExecute(IList<IDtViewItemInfo> i_targetItems, bool i_isBeforeExecute)
        {
            if (i_targetItems != null && i_targetItems.Count > 0)
            {
                if (CDtOutputBarCheckCommon.IsFaxItemList(i_targetItems))
                {
                    if (i_isBeforeExecute)
                    {
                        string t_errorCode = CDtOutputBarException.GetErrorCode("005");
                        throw new CDtOutputBarException(
                            CDtOutputBarException.GetErrorMessage("MG_OTB_0151", t_errorCode),
                            t_errorCode);
                    }
                    return false;
                }

                if (CDtOutputBarCheckCommon.IsFileFolerItemList(i_targetItems) == false)
                {
                    if (i_isBeforeExecute)
                    {
                        string t_errorCode = CDtOutputBarException.GetErrorCode("004");
                        throw new CDtOutputBarException(
                            CDtOutputBarException.GetErrorMessage("MG_OTB_0127", t_errorCode),
                            t_errorCode);
                    }
                    return false;
                }
            }
            return true;//Execute by this Icon has no judgement
        }


        /// <summary>
        /// Code-access security demands unmanaged code permission of callers before this method
        /// runs.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        internal void Execute(IList<IDtViewItemInfo> i_targetItems)
        {
            try
            {
                // Start and end are logged as a try/finally pair, so the end entry is written on
                // every return and throw, including the early null return.
                this.m_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + '.' + MethodInfo.GetCurrentMethod().Name);

                // A null list does nothing, while an empty list launches the program below.
                if (i_targetItems == null)
                {
                    return;
                }

                // This check runs before either branch, so both the item run and the bare launch
                // fail with code "001" when the path is empty or the file is missing.
                if (string.IsNullOrEmpty(this.IconInfo.ApplicationPath) == true ||
                    System.IO.File.Exists(this.IconInfo.ApplicationPath) == false)
                {
                    string t_errorCode = CDtOutputBarException.GetErrorCode("001");
                    throw new CDtOutputBarException(
                        CDtOutputBarException.GetErrorMessage("MG_OTB_0045", t_errorCode),
                        t_errorCode);
                }

                if (i_targetItems.Count > 0)
                {
                    try
                    {
                        bool t_isServerRunForVirtualFiles = true;
                        // Single maps to false; every other execute type, including the Multi
                        // default, maps to true. The flag is passed to the worker as its
                        // server-run setting for virtual files.
                        if (DtApplicationExecuteType.Single.Equals(this.IconInfo.ExecuteType))
                        {
                            t_isServerRunForVirtualFiles = false;
                        }
                        else
                        {
                            t_isServerRunForVirtualFiles = true;
                        }
                        this.m_logicVM.OutputBarManager.IconHelper.RunApplicationWorker(
                            i_targetItems,
                            this.IconInfo.ApplicationPath,
                            t_isServerRunForVirtualFiles);
                        // Blocks until the worker finishes. The outcome is read from
                        // ApplicationResult afterwards instead of being returned.
                        this.m_logicVM.OutputBarManager.IconHelper.WaitApplicationWorker(this);
                    }
                    catch (CDtOutputBarException t_exception)
                    {
                        // Exceptions that already carry a code pass through unchanged. Others get
                        // a code derived from the exception and the generic message "MG_OTB_0046",
                        // then are rethrown with their stack intact.
                        if (string.IsNullOrEmpty(t_exception.ErrorCode))
                        {
                            t_exception.ErrorCode = CDtOutputBarException.GetErrorCode(t_exception);
                            t_exception.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0046", t_exception.ErrorCode);
                        }
                        throw;
                    }


                    // Only a Failure result raises an error; a null result or any other result
                    // type ends the method normally.
                    var t_applicationResult = this.m_logicVM.OutputBarManager.IconHelper.ApplicationResult;
                    if (t_applicationResult != null && t_applicationResult.Result == DtResultType.Failure)
                    {
                        //カスタムAPの場合Detailに入れて、exceptionでthrowする
                        if (t_applicationResult.DetailData is CIwException)
                        {
                            // The detail exception becomes the inner exception, with a code
                            // derived from it. The result's own message data is used only when its
                            // ErrorMessage text is non-empty; otherwise the message "MG_OTB_0046"
                            // is built.
                            CIwException t_exception = t_applicationResult.DetailData as CIwException;

                            string t_errorCode = CDtOutputBarException.GetErrorCode(t_exception);
                            CDtMessageData t_messageData;
                            if (string.IsNullOrEmpty(t_applicationResult.ErrorMessage))
                            {
                                t_messageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0046", t_errorCode);
                            }
                            else
                            {
                                t_messageData = t_applicationResult.ErrorMessageData;
                            }

                            throw new CDtOutputBarException(
                                t_messageData,
                                t_exception, t_errorCode);
                        }
                        // Without an exception detail, the result's message data is thrown as is,
                        // or, if it is absent, the generic message with code "002".
                        if (t_applicationResult.ErrorMessageData != null)
                        {
                            throw new CDtOutputBarException(t_applicationResult.ErrorMessageData);
                        }
                        else
                        {
                            string t_errorCode = CDtOutputBarException.GetErrorCode("002");

                            throw new CDtOutputBarException(
                                CDtOutputBarException.GetErrorMessage("MG_OTB_0046", t_errorCode),
                                t_errorCode);
                        }

                    }
                }
                else
                {
                    try
                    {
                        // With an empty selection the executable is started on its own, with no
                        // arguments, and the method returns without waiting for it.
                        Process t_process = new Process();

                        t_process.StartInfo.FileName = this.IconInfo.ApplicationPath;

                        t_process.Start();
                        return;
                    }
                    catch (System.ComponentModel.Win32Exception t_ex)
                    {
                        // Launch failures from the OS are logged with their message and code, then
                        // rethrown as code "003" with the original as the inner exception.
                        this.m_logger.LogError("Win32Exception:Message = {0}, ErrorCode = {1}", t_ex.Message, t_ex.ErrorCode);
                        string t_errorCode = CDtOutputBarException.GetErrorCode("003");
                        throw new CDtOutputBarException(
                            CDtOutputBarException.GetErrorMessage("MG_OTB_0046", t_errorCode), 
                            t_ex, t_errorCode);
                    }


                }
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + '.' + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Application icons do not handle navigation items.
        /// </summary>
        public override bool CanExecuteNavigationItem
        {
            get
            {
                return false;
            }
        }
    }
}
