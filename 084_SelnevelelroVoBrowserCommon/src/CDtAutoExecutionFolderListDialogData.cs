using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;
using System;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Data for auto-conversion/auto-print folder registration and workflow execution monitoring folder settings list dialog.
    /// </summary>
    public class CDtAutoExecutionFolderListDialogData
    {
        /// <summary>
        /// Gets folder name.
        /// </summary>
        public string FolderName
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets Automatic execution type.
        /// </summary>
        public DtAutoExecutionType AutoExecutionType 
        { 
            get; 
            private set;
        }

        /// <summary>
        /// Gets a value Automatic execution type over a display string.
        /// </summary>
        public string AutoExecutionTypeLabel
        {
            // Retrieve the automatic execution type display string.
            get
            {
                // Only Print and ConvertPdf have a label; any other type shows an empty
                // string.
                string autoExecutionTypeLabel = string.Empty;
                if(AutoExecutionType.Equals(DtAutoExecutionType.Print))
                {
                    autoExecutionTypeLabel = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0065_0005");
                }
                else if(AutoExecutionType.Equals(DtAutoExecutionType.ConvertPdf))
                {
                    autoExecutionTypeLabel = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0065_0006");
                }

                return autoExecutionTypeLabel;
            }
        }

        /// <summary>
        /// Gets execution status from the workflow.
        /// </summary>
        /// <remarks>
        /// Workflow execution monitoring is valid while the workflow runs.
        /// If AutoExecutionState is the start contention script error, become. Otherwise, while the workflow stops, 
        /// either states invalid monitoring execution we become.
        /// </remarks>
        public string State
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether to startup error workflow monitoring execution.
        /// 　Returns True if this is the contention error.
        /// </summary>
        public bool IsStartError
        {
            get
            {
                // State holds localized text, not a flag. This is true only after
                // SetStateToStartError, and only while the localized text it returns is unchanged.
                if (State.Equals(CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0064_0019")))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Get the path of the folder was set.
        /// </summary>
        public string Location
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the details of the contention error.
        /// </summary>
        public string ToolTipStartErrorDetail
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the pdf settings on the workflow.
        /// </summary>
        public CDtAutoExecutionConvertPdfSettings ConvertPdfSettings
        { 
            get; 
            private set; 
        }

        /// <summary>
        /// Gets  print settings on the workflow. 
        /// </summary>
        public CDtAutoExecutionPrintSettings PrintSettings
        { 
            get; 
            private set; 
        }

        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="i_folderPath">Folder path on the current workflow definition.</param>
        /// <param name="i_autoExecutionType">Automatic execution type.</param>
        /// <param name="i_isSuspended">Workflow state is valid monitoring execution if True.</param>
        /// <param name="i_convertPdfSettings">Pdf settings on the workflow.</param>
        /// <param name="i_printSetttings">Print settings on the workflow.</param>
        public CDtAutoExecutionFolderListDialogData(
            string i_folderPath, 
            DtAutoExecutionType i_autoExecutionType, 
            bool i_isSuspended, 
            CDtAutoExecutionConvertPdfSettings i_convertPdfSettings,
            CDtAutoExecutionPrintSettings i_printSetttings)
        {
            // FolderName is only the last part of the path; Location keeps the full path.
            FolderName = CDtBrowserPathUtility.GetFolderName(i_folderPath);
            this.AutoExecutionType = i_autoExecutionType;
            // The suspended flag is turned into one of two localized texts and is not kept itself.
            State = (i_isSuspended)
                ? CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0064_0010")
                : CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0064_0009");
            Location = i_folderPath;
            ConvertPdfSettings = i_convertPdfSettings;
            PrintSettings = i_printSetttings;
        }

        /// <summary>
        /// Set to the state of execution monitoring workflow start error.
        /// </summary>
        public void SetStateToStartError()
        {
            // Replaces the running/suspended text. Nothing on this instance restores it
            // afterwards.
            State = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0064_0019");
        }

        /// <summary>
        /// Information to the string that appears when you hover the mouse in the start contention error column.
        /// </summary>
        /// <param name="i_errorDetail">Details of the contention error.</param>
        public void SetToolTipStartErrorDetail(string i_errorDetail)
        {
            // Stored independently of State; setting it does not change IsStartError.
            ToolTipStartErrorDetail = i_errorDetail;
        }
    }
}
