/*
 * Serves as an editor plugin exported to the host under the "OLEEditor" key. The host passes its
 * parameter to Initialize, which stores it, and GetEditMode later hands that stored parameter to a
 * newly created edit-mode manager to build the list of editing modes.
 * GetRibbonApplicationMenuItemList contributes an empty menu list. Dispose clears and then
 * disposes the manager created by the most recent GetEditMode call. Every method logs its start
 * and end, and wraps failures in an LE_Exception tagged with CLASS_ID and a Method_ID value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Collections.ObjectModel;

using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Layout.UI;
using Selnevel.elroVo.Editor.Layout.UI.View;
using Selnevel.elroVo.Editor.Layout.UI.ViewModel;

namespace Selnevel.elroVo.Editor.Layout.Plugin
{
    /// <summary>
    /// This class should be "single instance" because of "CDtEditorPluginExportAttribute" and some member-variable.
    /// </summary>
    [CDtEditorPluginExportAttribute("OLEEditor", 5d)]
    public class LE_LayoutPlugin : IDtEditorPlugin, IDisposable
    {
#region Member variables...

        /// <summary>Defines scope of class object distinction [0::LE_LayoutPlugin: Plugin/LayoutUI]</summary>
        private const Int32 CLASS_ID = 0;/// DO NOT USE "public const Int32" keyword!
        /// <summary>
        /// Built once per instance by reflection as "LE_LayoutPlugin.", so that adding a method
        /// name gives log keys such as "LE_LayoutPlugin.GetEditMode".
        /// </summary>
        private readonly String DeclaringTypeString = MethodBase.GetCurrentMethod().DeclaringType.Name + ".";

        LE_EditModeManager editModeManager;
        CDtEditorParameter m_editorParameter;

#endregion

#region Enumerators...

        /// <summary>
        /// Each value is paired with CLASS_ID in LE_Exception to say where a failure arose; for
        /// example, a failure in Dispose is reported as (0, 3).
        /// </summary>
        private enum Method_ID
        {
            GetEditMode = 0,
            Initialize = 1,
            GetRibbonApplicationMenuItemList = 2,
            Dispose = 3
        }

#endregion

#region Interface methods [IDtEditorPlugin]...
       
        /// <summary>[IDtEditorPlugin::IDtEditorPlugin.GetEditMode]</summary>
        public Collection<CDtEditingMode> GetEditMode()
        {
            Collection<CDtEditingMode> editModes = null;
            try
            {
                LE_Defines.LogFunctionStart(DeclaringTypeString + MethodBase.GetCurrentMethod().Name);

                // Each call replaces the stored manager with a new one, so Dispose only reaches
                // the manager from the latest call.
                editModeManager = new LE_EditModeManager();
                // If Initialize has not run yet, m_editorParameter is still null and null is what
                // gets passed here.
                editModes = editModeManager.GetEditModes(this.m_editorParameter);
                return editModes;
            }
            catch (LE_Exception lex)
            {
                // An LE_Exception is already tagged, so it is handled as it is rather than wrapped
                // again, and the original is then rethrown.
                LE_Defines.LogErrorException(lex);
                lex.HandleException();
                throw;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                (new LE_Exception(CLASS_ID, (Int32) Method_ID.GetEditMode, e)).HandleException();
                throw;
            }
            finally
            {
                // Logs the result as well; this is null when GetEditModes threw.
                LE_Defines.LogFunctionEnd(DeclaringTypeString + MethodBase.GetCurrentMethod().Name, editModes);
            }
        }

        /// <summary>[IDtEditorPlugin::Initialize]</summary>
        public void Initialize(CDtEditorParameter i_editorParameter)
        {
            try
            {
                LE_Defines.LogFunctionStart(DeclaringTypeString + MethodBase.GetCurrentMethod().Name, i_editorParameter);

                // Only the reference is kept; GetEditMode reads this field later.
                this.m_editorParameter = i_editorParameter;
                return;
            }
            catch (Exception e)
            {
                (new LE_Exception(CLASS_ID, (Int32)Method_ID.Initialize, e)).HandleException();
                throw;
            }
            finally
            {
                LE_Defines.LogFunctionEnd(DeclaringTypeString + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>[IDtEditorPlugin::GetRibbonApplicationMenuItemList]</summary>
        public IList<CDtApplicationMenuItemData> GetRibbonApplicationMenuItemList()
        {
            Collection<CDtApplicationMenuItemData> rtnCol = null;
            try
            {
                LE_Defines.LogFunctionStart(DeclaringTypeString + MethodBase.GetCurrentMethod().Name);

                // The list is always empty, so this plugin adds no application-menu items.
                rtnCol = new Collection<CDtApplicationMenuItemData>();
                return rtnCol;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                (new LE_Exception(CLASS_ID, (Int32)Method_ID.GetRibbonApplicationMenuItemList, e)).HandleException();
                // Failures are swallowed here rather than rethrown, so a caller gets whatever
                // rtnCol holds, which is null if the collection was never created.
                return rtnCol;
            }
            finally
            {
                LE_Defines.LogFunctionEnd(DeclaringTypeString + MethodBase.GetCurrentMethod().Name, rtnCol);
            }
        }

#endregion

#region IDisposable methods...

        /// <summary>[IDisposable::Dispose] -> Releases all resources used by this object.</summary>
        public void Dispose()
        {
            // If Dispose(true) rethrows, SuppressFinalize below is not reached.
            Dispose(true);

            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// [IDisposable::] -> Releases unmanaged resources and optionally releases managed resources
        /// </summary>
        /// <param name="i_isDisposing">
        /// Private Flag to indicate if the method is called from our code or the runtime.
        /// </param>
        protected virtual void Dispose(bool i_isDisposing)
        {
            try
            {
                LE_Defines.LogFunctionStart(DeclaringTypeString + MethodBase.GetCurrentMethod().Name, i_isDisposing);

                // Managed cleanup runs only on the explicit path; with i_isDisposing false, or
                // before any GetEditMode call, nothing is released.
                if (i_isDisposing && editModeManager != null)
                {
                    // The manager is cleared before it is disposed.
                    editModeManager.Clear();
                    editModeManager.Dispose();
                }
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                (new LE_Exception(CLASS_ID, (Int32)Method_ID.Dispose, e)).HandleException();
                throw;
            }
            finally
            {
                LE_Defines.LogFunctionEnd(DeclaringTypeString + MethodBase.GetCurrentMethod().Name);
            }
        }

#endregion

    }
}
