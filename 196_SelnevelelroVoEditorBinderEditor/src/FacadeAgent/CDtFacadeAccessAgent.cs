using System;
using System.Collections.Generic;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler.Conflict;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent.Facade;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls;
using System.Windows;

namespace Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent
{
    /// <summary>
    /// [ Document model Facade agent ]
    /// </summary>
    public class CDtFacadeAccessAgent : CDtModelFacade
    {
     // Response delegate definition (conflict resolution screen)
     // (Value is to be stored as the set value, saved in the template)
     // <CDtConflictResultSet.CDtPrintSettingsConflictResult> Use if the conflict resolution result (which attributes to apply) is obtained. 
     // Use when return value and new dt attribute definition.
        internal delegate bool DocumentConflictResultCallback(DtAttribute i_attribute, object i_value, IDtPrintSettings i_previousPrintSettings);

     // Response delegate definition (conflict resolution screen)
     // <CDtConflictResultSet.CDtPrintSettingsConflictResult> Use if the conflict resolution result (which attributes to apply) is obtained.
     // Return value is used.
        internal delegate bool DocumentMultiConflictResultCallback(
                       IDictionary<DtAttribute, object> i_attributeList);

   #region Constants

        /// <summary>
        /// Only RemoveApplyPageValue uses this. The other methods write the class name into their
        /// log text directly.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtFacadeAccessAgent";

   #endregion Constants

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtFacadeAccessAgent() : base()
        {
        }

   #region Document Method  (Thread asynchronous /  For displaying conflict screen)

        /// <summary>
        /// Conflict processing compatible method (For one attribute operation)
        /// Thread synchronization method for application.
        /// Conflict processing compatible.
        /// Gets conflictResult , and apply.
        /// </summary>
        /// <param name = "i_attribute"> apply attribute </param>
        /// <param name = "i_setValue"> set value </param>
        /// <param name = "i_documentConflictResultCallback"> Callback when conflicted </param>
        /// <returns> True: Conflict has resulted in application / False: There was a request for kancel </returns>
        internal bool SetApplyDocumentValue(
                          DtAttribute i_attribute,
                          object i_setValue,
                          DocumentConflictResultCallback i_documentConflictResultCallback)
        {
            // This stays false unless the callback returns true. If the callback throws, no value
            // is returned at all.
            bool applyResult = false;

            // The finally block only logs. Any exception raised through RunNew still reaches the
            // caller, and the logged return value is then the initial false.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtFacadeAccessAgent.SetApplyDocumentValue" ,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}" ,
                     i_attribute , i_setValue , i_documentConflictResultCallback);

                IDtPrintSettings previousPrintSettings = null;

                // The old settings are read and the new value is set in one model task. The
                // callback below therefore receives the settings as they were just before this
                // value was set.
                Action proc = () =>
                {
                    previousPrintSettings = this.getDocumentPrintSettings();
                    this.setDocumentValue(i_attribute, i_setValue);
                };

                // previousPrintSettings is read right after this call. This relies on RunNew
                // having finished proc before it returns.
                CDtModelTaskFactory.RunNew(
                                DesktopDocumentModel.TaskScheduler,
                                proc);

                // Judgment of print settings (generation of conflict confirmation screen)
                applyResult = i_documentConflictResultCallback.Invoke(
                                             i_attribute, i_setValue, previousPrintSettings);

                // The callback runs on the calling thread between the two model tasks, not inside
                // one, so a conflict screen can be shown from it. It is called without a null
                // check. A null callback throws here after the value has already been set on the
                // model.
                if (applyResult)
                {
                    // The apply step is a separate model task because it must wait for the
                    // callback's answer. It runs only when the callback returns true. When it
                    // returns false, nothing more is done here and false is returned.
                    Action applyProc = () =>
                    {
                        this.applyPrintSettings();
                    };

                    CDtModelTaskFactory.RunNew(
                                            DesktopDocumentModel.TaskScheduler,
                                            applyProc);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtFacadeAccessAgent.SetApplyDocumentValue" ,
                    "Return = {0}" , applyResult);
            }

            return applyResult;
        }

        /// <summary>
        /// Conflict pass method (For one attribute operation)
        /// Method that applies without thread synchronization method underneath application.
        /// Conflict free.
        /// </summary>
        /// <param name = "i_attribute"> apply attribute </param>
        /// <param name = "i_setValue"> set value </param>
        internal void SetApplyDocumentValue(
                          DtAttribute i_attribute,
                          object i_setValue)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtFacadeAccessAgent.SetApplyDocumentValue" ,
                    "Argument1 = {0} : Argument2 = {1}" ,
                     i_attribute, i_setValue);

                // The set and the apply share one model task, and no conflict callback is
                // consulted, so the value is applied directly.
                Action proc = () =>
                {
                    this.setDocumentValue(i_attribute, i_setValue);
                    this.applyPrintSettings();
                };

                CDtModelTaskFactory.RunNew(
                                DesktopDocumentModel.TaskScheduler,
                                proc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtFacadeAccessAgent.SetApplyDocumentValue" );
            }
        }

        /// <summary>
        /// Conflict processing compatible method (For multiple attribute operation)
        /// Thread synchronization method for application.
        /// Conflict processing compatible.
        /// Gets conflictResult , and apply.
        /// </summary>
        /// <param name = "i_attributeList"> multi apply attribute </param>
        /// <param name = "i_documentMultiConflictResultCallback"> multi conflicted callback </param>
        /// <returns> True: Conflict has resulted in application / False: There was a request for kancel </returns>
        internal bool SetApplyDocumentValues(
                          IDictionary<DtAttribute, object> i_attributeList,
                          DocumentMultiConflictResultCallback i_documentMultiConflictResultCallback)
        {
            // This stays false for a null or empty list, and when the callback declines.
            bool applyResult = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtFacadeAccessAgent.SetApplyDocumentValues" ,
                    "Argument1 = {0} : Argument2 = {1}" ,
                     i_attributeList , "DocumentMultiConflictResultCallback" );

                // A null or empty list sets nothing and never calls the callback, so the method
                // returns false.
                if (i_attributeList != null
                    && i_attributeList.Count > 0)
                {
                    Action proc = () =>
                    {
                        this.setDocumentValues(i_attributeList);
                    };

                    // The callback is called after this returns, so it sees the values already
                    // set. Unlike the single-attribute form, it receives only the dictionary and
                    // no previous settings.
                    CDtModelTaskFactory.RunNew(
                                    DesktopDocumentModel.TaskScheduler,
                                    proc);

                    // Judgment of print settings (generation of conflict confirmation screen)
                    applyResult = i_documentMultiConflictResultCallback.Invoke(
                                            i_attributeList);

                    // This is reached only for a non-empty list. The callback is called without a
                    // null check, and applyPrintSettings runs only when the callback returns true.
                    if (applyResult)
                    {
                        Action applyProc = () =>
                        {
                            this.applyPrintSettings();
                        };

                        CDtModelTaskFactory.RunNew(
                                                DesktopDocumentModel.TaskScheduler,
                                                applyProc);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtFacadeAccessAgent.SetApplyDocumentValues" ,
                    "Return = {0}" , applyResult );
            }

            return applyResult;
        }

        /// <summary>
        /// Conflict pass method (For multiple attribute operation)
        /// Method that applies without thread synchronization method underneath application.
        /// Conflict free.
        /// </summary>
        /// <param name = "i_attributeList"> multi apply attribute </param>
        internal void SetApplyDocumentValues(
                          IDictionary<DtAttribute, object> i_attributeList)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtFacadeAccessAgent.SetApplyDocumentValues" ,
                    "Argument1 = {0}" ,
                    i_attributeList);

                // A null or empty list does nothing, not even applyPrintSettings.
                if (i_attributeList != null
                    && i_attributeList.Count > 0)
                {
                    Action proc = () =>
                    {
                        this.setDocumentValues(i_attributeList);
                        this.applyPrintSettings();
                    };

                    CDtModelTaskFactory.RunNew(
                                        DesktopDocumentModel.TaskScheduler,
                                        proc);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtFacadeAccessAgent.SetApplyDocumentValues");
            }
        }

        /// <summary>
        /// Conflict pass method
        /// Change print mode synchronization method.
        /// Conflict free.
        /// </summary>
        /// <param name = "i_printMode"> printMode </param>
        internal void SetApplyPrintMode(DtPrintMode i_printMode)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtFacadeAccessAgent.SetApplyPrintMode" ,
                    "Argument1 = {0}" ,
                    i_printMode);

                // The print mode is set and applied in one model task, without conflict handling.
                Action proc = () =>
                {
                    this.setPrintMode(i_printMode);
                    this.applyPrintSettings();
                };

                CDtModelTaskFactory.RunNew(
                                DesktopDocumentModel.TaskScheduler,
                                proc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtFacadeAccessAgent.SetApplyPrintMode" );
            }
        }

        /// <summary>
        /// Facade Preview mode is changed Method
        /// </summary>
        /// <param name = "i_previewWithColorMode" > Preview with color mode </ param>
        internal void SetPreviewWithColorMode(Boolean i_previewWithColorMode)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtFacadeAccessAgent.SetPreviewWithColorMode" ,
                    "Argument1 = {0}",
                    i_previewWithColorMode);

                // This only changes the preview color mode. applyPrintSettings is not called here.
                Action proc = () => this.setPreviewWithColorMode(i_previewWithColorMode);

                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, proc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtFacadeAccessAgent.SetPreviewWithColorMode");
            }
        }

        /// <summary>
        /// Initializes the document settings application methods with conflict
        /// Documents need to respond to CDtConflictResult delegate for application
        /// and returns the application action after asyn
        /// </summary>
        /// <param name = "i_conflictAsyncArgs" > <code> CDtConflictAsyncArgs </code> with information conflict </ param>
        /// <returns> Once returned document Application <code> System.Action </ code> </ returns>
        internal System.Action InitializeResolveConflictAsync(CDtConflictAsyncArgs i_conflictAsyncArgs)
        {
            // This is returned as null only if an exception leaves before the assignment below.
            // Otherwise the caller always gets a non-null action.
            System.Action applyAction = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtFacadeAccessAgent.InitializeResoloveConflictAsync" ,
                    "Argument1 = {0}" ,
                     i_conflictAsyncArgs );

                // The conflict data is set up now on the model thread. Applying it is deferred to
                // the action returned below.
                Action proc = () =>
                {
                    this.initializeResolveConflictAsync(i_conflictAsyncArgs);
                };

                CDtModelTaskFactory.RunNew(
                                DesktopDocumentModel.TaskScheduler,
                                proc);

                // Nothing is applied unless the caller invokes this action. Each call runs its own
                // new model task, so invoking it twice applies twice.
                applyAction = () =>
                {
                    Action applyProc = () =>
                    {
                        // Within the same task, applyPrintSettings runs before
                        // SetPrintSettingsConflictResult.
                        this.applyPrintSettings();
                        this.SetPrintSettingsConflictResult();
                    };

                    CDtModelTaskFactory.RunNew(
                                            DesktopDocumentModel.TaskScheduler,
                                            applyProc);
                };
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtFacadeAccessAgent.InitializeResoloveConflictAsync" ,
                    "Return = {0}" ,
                     applyAction );
            }

            return applyAction;
        }

        /// <summary>
        /// Change individual setup setting method (with conflict)
        /// </summary>
        /// <param name = "i_chapterIndex" > Chapter index </ param>
        /// <param name = "i_attribute" > <code> CDtAttribute </ code> Setting changes being </ param>
        /// <param name = "i_setValue" > <code> Object </ code> Set value </ param>
        /// <returns> After the conflict, Chapter <code> CDtConflictResultSet.CDtPrintSettingsConflictResult </ code> </ returns>
        internal CDtConflictResultSet.CDtPrintSettingsConflictResult SetChapterValue(
                          Int32 i_chapterIndex,
                          DtAttribute i_attribute,
                          Object i_setValue)
        {
            // This holds whatever setChapterValue produced on the model thread. It is read after
            // RunNew returns, so this relies on RunNew waiting for proc to finish.
            CDtConflictResultSet.CDtPrintSettingsConflictResult conflictResult = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtFacadeAccessAgent.SetChapterValue" ,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}" ,
                     i_chapterIndex , i_attribute , i_setValue );

                Action proc = () =>
                {
                    conflictResult = this.setChapterValue(
                                                i_chapterIndex,
                                                i_attribute,
                                                i_setValue);
                };

                CDtModelTaskFactory.RunNew(
                                DesktopDocumentModel.TaskScheduler,
                                proc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtFacadeAccessAgent.SetChapterValue" ,
                    "Return = {0}" ,
                     conflictResult );
            }

            return conflictResult;
        }

        /// <summary>
        /// Change individual setup setting method (with conflict)
        /// </summary>
        /// <param name = "i_chapterIndex" > Chapter index </ param>
        /// <param name = "i_attributeList" > <code> List <CDtAttribute> </ code> Setting changes being </ param>
        /// <returns> After the conflict, Chapter <code> CDtConflictResultSet.CDtPrintSettingsConflictResult </ code> </ returns>
        internal CDtConflictResultSet.CDtPrintSettingsConflictResult SetChapterValues(
                                                Int32 i_chapterIndex,
                                                IDictionary<DtAttribute, object> i_attributeList)
        {
            // This stays null when the list is null or empty, because then no model task runs.
            // Callers must handle a null result.
            CDtConflictResultSet.CDtPrintSettingsConflictResult conflictResult = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtFacadeAccessAgent.SetChapterValues" ,
                    "Argument1 = {0} : Argument2 = {1}" ,
                     i_chapterIndex , i_attributeList);

                if (i_attributeList != null
                    && i_attributeList.Count > 0)
                {
                    Action proc = () =>
                    {
                        conflictResult = this.setChapterValues(
                                                        i_chapterIndex,
                                                        i_attributeList);
                    };

                    CDtModelTaskFactory.RunNew(
                                    DesktopDocumentModel.TaskScheduler,
                                    proc);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtFacadeAccessAgent.SetChapterValues" ,
                    "Return = {0}" , conflictResult );
            }

            return conflictResult;
        }

        /// <summary>
        /// Change individual setup delete (with conflict)
        /// </summary>
        /// <param name = "i_targetChapterIndex" > Chapter index </ param>
        /// <param name = "i_attributeList" > <code> List <CDtAttribute> </ code> Setting changes being </ param>
        /// <returns> After the conflict, Chapter <code> CDtConflictResultSet.CDtPrintSettingsConflictResult </ code> </ returns>
        internal CDtConflictResultSet.CDtPrintSettingsConflictResult RemoveChapterValues(
                                                        Int32 i_targetChapterIndex,
                                                        IList<DtAttribute> i_attributeList)
        {
            // This stays null when the list is null or empty, because no removal task runs then.
            CDtConflictResultSet.CDtPrintSettingsConflictResult conflictResult = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtFacadeAccessAgent.RemoveChapterValues" ,
                    "Argument1 = {0} : Argument2 = {1}" ,
                     i_targetChapterIndex , i_attributeList );

                if (i_attributeList != null
                    && i_attributeList.Count > 0)
                {
                    Action proc = () =>
                    {
                        conflictResult = this.removeChapterValues(
                                                        i_targetChapterIndex,
                                                        i_attributeList);
                    };

                    CDtModelTaskFactory.RunNew(
                                    DesktopDocumentModel.TaskScheduler,
                                    proc);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtFacadeAccessAgent.RemoveChapterValues" ,
                    "Return = {0}" , conflictResult );
            }

            return conflictResult;
        }

        /// <summary>
        /// Chapter Application Settings Method
        /// </summary>
        /// <param name = "i_currentChapterIndex" > Current index </ param>
        /// <param name = "i_targetChapterIndexList" > apply = target index </ param>
        internal void ApplyChapterValue(
                          Int32 i_currentChapterIndex,
                          IList<Int32> i_targetChapterIndexList)
        {
            // i_targetChapterIndexList is passed through without a null or empty check. How those
            // cases are handled is left to applyChapterPrintSettings.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtFacadeAccessAgent.ApplyChapterValue" ,
                    "Argument1 = {0} : Argument2 = {1}" ,
                     i_currentChapterIndex , i_targetChapterIndexList );

                Action proc = () =>
                {
                    this.applyChapterPrintSettings(
                                                i_currentChapterIndex,
                                                i_targetChapterIndexList);
                };

                CDtModelTaskFactory.RunNew(
                                DesktopDocumentModel.TaskScheduler,
                                proc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtFacadeAccessAgent.ApplyChapterValue" );
            }
        }

        /// <summary>
        /// Chapter individual initialization method (with conflict)
        /// </summary>
        internal void ClearAllChapterPrintSettings()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtFacadeAccessAgent.ClearAllChapterPrintSettings");

                // Clearing and re-applying share one model task, so the cleared chapter settings
                // take effect within this call.
                Action proc = () =>
                {
                    this.clearAllChapterPrintSettings();
                    this.applyPrintSettings();
                };

                CDtModelTaskFactory.RunNew(
                                DesktopDocumentModel.TaskScheduler,
                                proc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtFacadeAccessAgent.ClearAllChapterPrintSettings");
            }
        }

        /// <summary>
        /// Per-page individual changes to the acquisition methods (with conflict)
        /// </summary>
        /// <param name = "i_pageIndex" > Index </ param>
        /// <param name = "i_attribute" > <code> CDtAttribute </ code> Setting changes being </ param>
        /// <param name = "i_setValue" > <code> Object </ code> Set value </ param>
        /// <param name = "i_needConflictInPage" > true if even conflict in case of the same page </ param>
        /// <returns> After the conflict, Page <code> CDtConflictResultSet.CDtPrintSettingsConflictResult </ code> </ returns>
        internal CDtConflictResultSet.CDtPrintSettingsConflictResult SetPageValue(
                     Int32 i_pageIndex,
                     DtAttribute i_attribute,
                     Object i_setValue,
                     Boolean i_needConflictInPage)
        {
            // This is the result of setPageValue. i_needConflictInPage is passed through
            // unchanged, so whether a change within the same page counts as a conflict is decided
            // there.
            CDtConflictResultSet.CDtPrintSettingsConflictResult conflictResult = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtFacadeAccessAgent.SetChapterValue" ,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}" ,
                     i_pageIndex , i_attribute , i_setValue , i_needConflictInPage );

                Action proc = () =>
                {
                    conflictResult = this.setPageValue(
                                                    i_pageIndex,
                                                    i_attribute,
                                                    i_setValue,
                                                    i_needConflictInPage);
                };

                CDtModelTaskFactory.RunNew(
                                DesktopDocumentModel.TaskScheduler,
                                proc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtFacadeAccessAgent.SetChapterValue" ,
                    "Return = {0}" , conflictResult );
            }

            return conflictResult;
        }

        /// <summary>
        /// Per-page individual changes to the acquisition methods (with conflict)
        /// </summary>
        /// <param name = "i_pageIndex" > Pege index </ param>
        /// <param name = "i_attributeList" > <code> List <CDtAttribute> </ code> Setting changes being </ param>
        /// <returns> After the conflict, Page <code> CDtConflictResultSet.CDtPrintSettingsConflictResult </ code> </ returns>
        internal CDtConflictResultSet.CDtPrintSettingsConflictResult SetPageValues(
                                                Int32 i_pageIndex,
                                                IDictionary<DtAttribute, object> i_attributeList)
        {
            // This stays null when the list is null or empty, because no model task runs then.
            CDtConflictResultSet.CDtPrintSettingsConflictResult conflictResult = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtFacadeAccessAgent.SetPageValues" ,
                    "Argument1 = {0} : Argument2 = {1}" ,
                     i_pageIndex , i_attributeList );

                if (i_attributeList != null
                    && i_attributeList.Count > 0)
                {
                    Action proc = () =>
                    {
                        conflictResult = this.setPageValues(
                                                        i_pageIndex,
                                                        i_attributeList);
                    };

                    CDtModelTaskFactory.RunNew(
                                    DesktopDocumentModel.TaskScheduler,
                                    proc);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtFacadeAccessAgent.SetPageValues" ,
                    "Return = {0}" , conflictResult );
            }

            return conflictResult;
        }

        /// <summary>
        /// Per-page individual changes to the acquisition methods (with conflict)
        /// </summary>
        /// <param name = "i_targetPageIndex" > Pege index </ param>
        /// <param name = "i_attributeList" > <code> List <CDtAttribute> </ code> Setting changes being </ param>
        /// <returns> After the conflict, Page <code> CDtConflictResultSet.CDtPrintSettingsConflictResult </ code> </ returns>
        internal CDtConflictResultSet.CDtPrintSettingsConflictResult RemovePageValues(
                                                Int32 i_targetPageIndex,
                                                IList<DtAttribute> i_attributeList)
        {
            // This stays null when the list is null or empty, because no removal task runs then.
            CDtConflictResultSet.CDtPrintSettingsConflictResult conflictResult = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtFacadeAccessAgent.RemovePageValues" ,
                    "Argument1 = {0} : Argument2 = {1}" ,
                     i_targetPageIndex , i_attributeList );

                if (i_attributeList != null
                    && i_attributeList.Count > 0)
                {
                    Action proc = () =>
                    {
                        conflictResult = this.removePageValues(
                                                        i_targetPageIndex,
                                                        i_attributeList);
                    };

                    CDtModelTaskFactory.RunNew(
                                    DesktopDocumentModel.TaskScheduler,
                                    proc);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtFacadeAccessAgent.RemovePageValues" ,
                    "Return = {0}" , conflictResult );
            }

            return conflictResult;
        }

        /// <summary>
        /// Per-page individual apply to the acquisition methods (with conflict)
        /// </summary>
        /// <param name = "i_currentPageIndex" > Current index </ param>
        /// <param name = "i_targetPageIndexList" > Target Page index </ param>
        internal void ApplyPageValue(
                          Int32 i_currentPageIndex,
                          IList<Int32> i_targetPageIndexList)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtFacadeAccessAgent.ApplyPageValue" ,
                    "Argument1 = {0} : Argument2 = {1}" ,
                     i_currentPageIndex , i_targetPageIndexList);

                // The target page list is passed on without a null or empty check.
                Action proc = () =>
                {
                    // Page values en masse application
                    this.applyPagePrintSettings(
                                                i_currentPageIndex,
                                                i_targetPageIndexList);
                };
                CDtModelTaskFactory.RunNew(
                                DesktopDocumentModel.TaskScheduler,
                                proc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtFacadeAccessAgent.ApplyPageValue" );
            }
        }

        /// <summary>
        /// Change individual setup per-Page application methods (with conflict)
        /// </summary>
        /// <param name = "i_currentPageIndex" > Current index </ param>
        /// <param name = "i_targetPageIndexList" > apply = target index </ param>
        /// <param name = "i_setAttribute" > <code> CDtAttribute </ code> Attributes being set </ param>
        /// <param name = "i_setValue" > <code> Object </ code> set value </ param>
        internal void SetApplyPageValue(
                                Int32 i_currentPageIndex,
                                IList<Int32> i_targetPageIndexList,
                                DtAttribute i_setAttribute,
                                Object i_setValue)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtFacadeAccessAgent.SetApplyPageValue" ,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}" ,
                     i_currentPageIndex , i_targetPageIndexList , i_setAttribute , i_setValue );

                // The current page is set first with the page conflict flag false, and the result
                // is discarded. The same attribute and value are then spread from that page to the
                // target pages.
                Action proc = () =>
                {
                    this.setPageValue(
                                    i_currentPageIndex,
                                    i_setAttribute,
                                    i_setValue,
                                    false);

                    // Page values en masse application
                    this.applyPagePrintSettings(
                                                i_currentPageIndex,
                                                i_targetPageIndexList,
                                                i_setAttribute,
                                                i_setValue);
                };
                CDtModelTaskFactory.RunNew(
                                DesktopDocumentModel.TaskScheduler,
                                proc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtFacadeAccessAgent.SetApplyPageValue" );
            }
        }

        /// <summary>
        /// Changes removed individual setting methods apply Page
        /// </summary>
        /// <param name = "i_targetPageIndexList" > apply = target index </ param>
        /// <param name = "i_removeAttribute" > <code> CDtAttribute </ code> Attributes being set </ param>
        internal void RemoveApplyPageValue(
            IList<Int32> i_targetPageIndexList,
            DtAttribute i_removeAttribute)
        {
            // The name is built once so that the start and end log entries carry the same text.
            string printMessage = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("RemoveApplyPageValue");
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    printMessage,
                    "Argument1 = {0} : Argument2 = {1}",
                     i_targetPageIndexList, i_removeAttribute);

                // One single-attribute list is built once and reused for every target page. The
                // page apply step runs once, after all removals, with -1 and null given as the
                // current page and target list.
                Action proc = () =>
                {
                    // Since set single be unnecessary, removed
                    List<DtAttribute> removeAttributeList
                        = new List<DtAttribute> { i_removeAttribute };

                    // i_targetPageIndexList must not be null, or this foreach throws inside the
                    // model task. An empty list removes nothing but still reaches the apply call
                    // below.
                    foreach(int i_targetPageIndex in i_targetPageIndexList)
                    {
                        // Removal of Individual Setting Object Page
                        this.removePageValues(
                            i_targetPageIndex,
                            removeAttributeList);
                    }
                    
                    // Page values en masse application
                    this.applyPagePrintSettings(
                        -1,
                        null); // Target index 
                };
                CDtModelTaskFactory.RunNew(
                                DesktopDocumentModel.TaskScheduler,
                                proc);
            }
            finally
            {
                    CDtDefines.Logger.LogFunctionEnd(
                    printMessage);
            }
        }

        /// <summary>
        /// Page as a whole individual initialization method (with conflict)
        /// </summary>
        internal void ClearAllPagePrintSettings()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtFacadeAccessAgent.ClearAllPagePrintSettings");

                // Clearing and re-applying share one model task, so the cleared page settings take
                // effect within this call.
                Action proc = () =>
                {
                    this.clearAllPagePrintSettings();
                    this.applyPrintSettings();
                };

                CDtModelTaskFactory.RunNew(
                                DesktopDocumentModel.TaskScheduler,
                                proc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtFacadeAccessAgent.ClearAllPagePrintSettings");
            }
        }

        #region Print Template

        /// <summary>
        /// Print template to create and apply methods
        /// </summary>
        /// <param name = "i_templatePrintSettings"> Print template setting </ param>
        /// <param name = "i_isPresetTemplate"> Preset applies a template? </ param>
        /// <param name = "i_isAutoPaperOrient"> Automatically determined orientation of the paper? </ param>
        internal void ApplyPrintTemplate(IDtPrintSettings i_templatePrintSettings, Boolean i_isPresetTemplate, Boolean i_isAutoPaperOrient)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtFacadeAccessAgent.ApplyPrintTemplate" ,
                    "Argument1 = {0} : Argument2 = {1}" ,
                     "CDtPrintSettings" , i_isPresetTemplate);

                // The template is stored and applied in one model task. Both flags go to
                // setPrintTemplate unchanged.
                Action proc = () =>
                {
                    this.setPrintTemplate(i_templatePrintSettings, i_isPresetTemplate, i_isAutoPaperOrient);
                    this.applyPrintSettings();
                };

                CDtModelTaskFactory.RunNew(
                                DesktopDocumentModel.TaskScheduler,
                                proc);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtFacadeAccessAgent.ApplyPrintTemplate" );
            }
        }

        #endregion

        /// <summary>
        /// Inserts a blank page at the head of a chapter, sized to that chapter's default page
        /// size. The result of InsertBlankPage is read after RunNew returns, so this relies on
        /// RunNew waiting for proc.
        /// </summary>
        internal CDtChangeResultSet InsertBlankPageBySpecifyingChapterIndex(int i_chapterIndex)
        {
            CDtChangeResultSet changeResultSet = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                "CDtFacadeAccessAgent.InsertBlankPageBySpecifyingChapterIndex",
                "Argument1 = {0}",
                i_chapterIndex);

                // Place (i_chapterIndex, 0) is the first page slot of the chapter. For chapter 2,
                // the blank page goes in ahead of what was chapter 2's first page.
                Action proc = () =>
                {
                    //Specified chapter head page blank page is inserted before the page
                    CDtCompositionPlace position = new CDtCompositionPlace(i_chapterIndex, 0);
                    // The chapter's default size is read before the insert, so the blank page
                    // takes the size the chapter had without it.
                    var defaultPageSize = GetDefaultPageSizeOfChapter(i_chapterIndex);
                    changeResultSet = InsertBlankPage(position, defaultPageSize.Width, defaultPageSize.Height).ChangeResultSet;
                };

                CDtModelTaskFactory.RunNew(
                                DesktopDocumentModel.TaskScheduler,
                                proc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtFacadeAccessAgent.InsertBlankPageBySpecifyingChapterIndex",
                    "Return = {0}",
                    changeResultSet);
            }

            return changeResultSet;
        }

        /// <summary>
        /// Inserts a blank page directly after the page at i_pageIndex and gives it that page's
        /// size. As above, the result is read after RunNew returns.
        /// </summary>
        internal CDtChangeResultSet InsertBlankPageBySpecifyingPageIndex(int i_pageIndex)
        {
            CDtChangeResultSet changeResultSet = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                "CDtFacadeAccessAgent.InsertBlankPageBySpecifyingPageIndex",
                "Argument1 = {0}",
                i_pageIndex);

                Action proc = () =>
                {
                    //Specified page after the blank page is inserted
                    CDtCompositionPlace position = GetPositionFromPageIndex(i_pageIndex);
                    // Raising the page part by one puts the blank page after the given page. A
                    // page found at place (1, 3) gets the blank page at (1, 4), in the same
                    // chapter.
                    position.PageIndex += 1;
                    // The size is taken from the page at i_pageIndex. It is read before the
                    // insert, so it refers to the given page and not to the new blank one.
                    var defaultPageSize = GetPageSize(i_pageIndex);
                    changeResultSet = InsertBlankPage(position, defaultPageSize.Width, defaultPageSize.Height).ChangeResultSet;
                };

                CDtModelTaskFactory.RunNew(
                                DesktopDocumentModel.TaskScheduler,
                                proc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtFacadeAccessAgent.InsertBlankPageBySpecifyingPageIndex",
                    "Return = {0}",
                    changeResultSet);
            }

            return changeResultSet;
        }

        #endregion Document Method  
    }
}
