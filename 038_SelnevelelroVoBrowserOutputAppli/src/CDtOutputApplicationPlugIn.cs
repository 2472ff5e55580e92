/*
 * Plugs a set of application-launcher icons into an output bar and handles each icon action by its
 * command ID. Initialize stores the logic view model and returns the commands this plugin answers,
 * so it must run before the other methods, which read m_iconList and m_logicVM. Icon data is
 * created and stored in the user and basic XML nodes by the manager from
 * CDtOutputApplicationManager.GetInstance. The view models made here are kept in m_iconList so
 * that Execute and RemoveIcon can find them again. A file added by drop is accepted as an
 * executable or as a shortcut whose target is an executable; other files raise
 * CDtOutputBarException with a message and error code.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Xml.XPath;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Output.Application
{
    public class CDtOutputApplicationPlugIn : IDtOutputBarPlugIn
    {
        private CIwLogger m_logger = CIwLogManager.GetLogger("MOA");
        /// <summary>
        /// Set by Initialize through an 'as' cast, so it is null if another type is passed; the
        /// dialog and color paths read Agent.OwnerWindow from it.
        /// </summary>
        private CDtLogicViewModel m_logicVM = null;
        private CDtOutputApplicationManager m_manager = null;
        private IList<DtCommandId> m_commandList;
        /// <summary>
        /// Holds the view models from GetIcon and AddIcon; Execute and RemoveIcon look icons up
        /// here through CDtOutputIconHelper.
        /// </summary>
        private IList<CDtOutputApplicationIconViewModel> m_iconList;
        public CDtOutputApplicationPlugIn()
        {
            try
            {
                // The try/finally writes the end log entry even when GetInstance throws.
                this.m_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"), null, null);

                this.m_manager = CDtOutputApplicationManager.GetInstance();
            }
            finally
            {
                this.m_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"), null, null);
            }
        }
        /// <summary>
        /// Each call replaces both lists, dropping any icon view models registered earlier.
        /// ApplyIcon and CreateNewNameIcon are handled by EditIcon but are not returned here.
        /// </summary>
        public IList<DtCommandId> Initialize(object i_logicVM)
        {
            this.m_logicVM = i_logicVM as CDtLogicViewModel;

            this.m_iconList = new System.Collections.ObjectModel.Collection<CDtOutputApplicationIconViewModel>();
            this.m_commandList = new System.Collections.ObjectModel.Collection<DtCommandId>()
            {
                DtCommandId.OutputIconExecute,
                DtCommandId.OutputIconDrop,
                DtCommandId.AddFileIcon,
                DtCommandId.OutputIconAdd,
                DtCommandId.OutputIconEdit,
                DtCommandId.OutputIconRemove,
                DtCommandId.OutputIconColorEdit,
            };
            return this.m_commandList;
        }

        /// <summary>
        /// The manager builds the icon info from both XML nodes. The wrapped view model is then
        /// passed to SetIcon together with the list, so Execute can find it later.
        /// </summary>
        public object GetIcon(IXPathNavigable io_userXmlNode, IXPathNavigable i_basicXmlNode)
        {
            var item = (this.m_manager.CreateIcon(io_userXmlNode, i_basicXmlNode) as CDtOutputApplicationIconInfo);
            var icon = getIconViewModel(item);
            CDtOutputIconHelper.SetIcon(this.m_iconList, icon);
            return icon;
        }

        [System.Security.SecurityCriticalAttribute]
        public object AddIcon(IXPathNavigable io_userXmlNode, IXPathNavigable i_basicXmlNode, string i_fileName, DtCommandId i_commandId)
        {
            if (i_commandId == DtCommandId.OutputIconAdd)
            {
                // The dialog gets a fresh icon info with no file path and the flag true; EditIcon
                // passes the existing info and false.
                var data = new CDtDialogData(this.m_logicVM.Agent.OwnerWindow, null, null, new object[] { this.m_manager.CreateIconInfo(null, i_basicXmlNode), true });

                var dialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtOutputApplicationSetDialog), data) as CDtOutputApplicationSetDialog;
                dialog.ShowDialog();
                // Only a confirmed dialog stores and registers the icon; a cancel falls through to
                // return null.
                if (dialog.DialogResult.Value)
                {
                    this.m_manager.AddIcon(dialog.IconInfo, io_userXmlNode, i_basicXmlNode);
                    var item = new CDtOutputApplicationIconViewModel(this.m_logicVM, dialog.IconInfo);
                    this.m_iconList.Add(item);
                    return item;
                }
            }
            else if(i_commandId == DtCommandId.AddFileIcon)
            {
                if (i_fileName != null)
                {
                    // Dropping a folder is ignored and adds nothing, with no error.
                    if (Directory.Exists(i_fileName))
                    {
                        return null;
                    }
                    string filePath = null;
                    // Executables are used as they are, shortcuts are resolved to their target,
                    // and any other file type fails with code "002".
                    if (CDtBrowserCheckUtility.IsExe(i_fileName))
                    {
                        filePath = i_fileName;
                    }
                    else if (CDtBrowserCheckUtility.IsLnk(i_fileName))
                    {
                        try
                        {
                            filePath = CDtOutputApplicationManager.GetLinkTargetPath(i_fileName);
                            if (Directory.Exists(filePath))
                            {
                                return null;
                            }
                        }
                        catch (CDtOutputBarException e)
                        {
                            // The manager's exception is given an error code and the MG_OTB_0004
                            // message, then rethrown with 'throw;' so its stack trace is kept.
                            e.ErrorCode = CDtOutputBarException.GetErrorCode(e as CIwException);
                            e.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0004", e.ErrorCode);
                            throw;
                        }
                        // A shortcut that resolves to a non-executable file fails with code "001".
                        if (!CDtBrowserCheckUtility.IsExe(filePath))
                        {
                            string c = CDtOutputBarException.GetErrorCode("001");
                            throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0001", c), c);
                        }
                    }
                    else
                    {
                        string c = CDtOutputBarException.GetErrorCode("002");
                        throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0001", c), c);
                    }

                    if (filePath != null)
                    {
                        // A path that no longer exists, such as a shortcut whose program was
                        // deleted, fails with MG_OTB_0005 and code "003".
                        if (!File.Exists(filePath))
                        {
                            string errorCode = CDtOutputBarException.GetErrorCode("003");
                            throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0005", errorCode), errorCode);
                        }
                        var iconInfo = this.m_manager.CreateIconInfo(filePath, i_basicXmlNode);
                        // The icon is written to the XML first and only then added to m_iconList,
                        // so a failed save leaves the list unchanged.
                        this.m_manager.AddIcon(iconInfo, io_userXmlNode, i_basicXmlNode);
                        var item = new CDtOutputApplicationIconViewModel(this.m_logicVM, iconInfo);
                        this.m_iconList.Add(item);
                        return item;
                    }
                }
            }
            return null;
        }

        [System.Security.SecurityCriticalAttribute]
        public bool EditIcon(object io_iconInfo, IXPathNavigable i_userXmlNode, DtCommandId i_commandId)
        {
            // The apply, rename and color branches use this general cast. The dialog branch casts
            // to the application-specific info type instead.
            CDtOutputIconInfo iconInfo = io_iconInfo as CDtOutputIconInfo;
            if(i_commandId == DtCommandId.OutputIconEdit)
            {
                var data = new CDtDialogData(this.m_logicVM.Agent.OwnerWindow, null, null, new object[] { (io_iconInfo as CDtOutputApplicationIconInfo), false });
                var dialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtOutputApplicationSetDialog), data) as CDtOutputApplicationSetDialog;

                dialog.ShowDialog();
                if (dialog.DialogResult.Value)
                {
                    try
                    {
                        // A save failure turns into a false result instead of an exception.
                        this.m_manager.EditIcon(dialog.IconInfo, i_userXmlNode);
                    }
                    catch(CDtOutputBarException)
                    {
                        return false;
                    }
                    return true;
                }
            }
            else if(i_commandId == DtCommandId.ApplyIcon || i_commandId == DtCommandId.CreateNewNameIcon)
            {
                try
                {
                    this.m_manager.EditIcon(iconInfo, i_userXmlNode);
                }
                catch (CDtOutputBarException)
                {
                    return false;
                }
                return true;
            }
            else if (i_commandId == DtCommandId.OutputIconColorEdit)
            {
                // Color editing is handed off along with the manager and owner window, and its
                // result is returned unchanged.
                return CDtOutputIconColorEditor.Edit(iconInfo, i_userXmlNode, this.m_manager, this.m_logicVM.Agent.OwnerWindow);
            }
            return false;
        }

        public bool RemoveIcon(object io_iconInfo, DtCommandId i_commandId)
        {
            if(i_commandId == DtCommandId.OutputIconRemove)
            {
                // Only the in-memory list is touched; this method makes no manager or XML call.
                return CDtOutputIconHelper.RemoveIcon(this.m_iconList, io_iconInfo as CDtOutputIconInfo);
            }
            return false;
        }

        [System.Security.SecurityCriticalAttribute]
        public DtOutputExecuteCommandResult Execute(object i_iconInfo, IList<IDtViewItemInfo> i_targetItems, DtCommandId i_commandId, IXPathNavigable io_userXmlNode)
        {
            if (i_commandId == DtCommandId.OutputIconExecute ||
                i_commandId == DtCommandId.OutputIconDrop)
            {
                // An icon that was never registered through GetIcon or AddIcon yields NotExecuted.
                var icon = CDtOutputIconHelper.GetIcon(this.m_iconList, i_iconInfo as CDtOutputIconInfo);
                if(icon != null)
                {
                    // Here CanExecute gets true as its second argument, while the CanExecute
                    // method below calls the one-argument form. On success the caller is asked to
                    // refresh.
                    if (CDtOutputApplicationIconViewModel.CanExecute(i_targetItems, true))
                    {
                        icon.Execute(i_targetItems);
                        return DtOutputExecuteCommandResult.SuccessRefreshRequested;
                    }
                }
            }
            return DtOutputExecuteCommandResult.NotExecuted;
        }

        [System.Security.SecurityCriticalAttribute]
        public bool CanExecute(object i_iconInfo, IList<IDtViewItemInfo> i_targetItems, DtCommandId i_commandId)
        {
            if(i_commandId == DtCommandId.OutputIconExecute ||
               i_commandId == DtCommandId.OutputIconDrop)
            {
                // Availability depends only on the target items, not on whether the icon is
                // registered in m_iconList.
                return CDtOutputApplicationIconViewModel.CanExecute(i_targetItems);
            }
            else if (i_commandId == DtCommandId.OutputIconAdd)
            {
                // Adding is offered whatever the targets, because it opens a dialog and needs no
                // selection.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Suspend and resume need no work, as the plugin holds no state to release or restore.
        /// </summary>
        public void PreSuspend()
        {
        }
        public void PreResume()
        {
        }
        public void Shutdown()
        {
            // After this, Execute returns NotExecuted for every icon until the icons are
            // registered again.
            this.m_iconList.Clear();
        }
        /// <summary>
        /// The view model is bound to the current logic view model, so icons made before Initialize
        /// get null.
        /// </summary>
        private CDtOutputApplicationIconViewModel getIconViewModel(CDtOutputApplicationIconInfo i_iconInfo)
        {
            return new CDtOutputApplicationIconViewModel(this.m_logicVM, i_iconInfo);
        }
    }
}
