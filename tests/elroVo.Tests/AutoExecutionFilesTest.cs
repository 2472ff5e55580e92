using System;
using System.Collections.Generic;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The new-document monitor's auto execution file list (143), kept in step with the files of each folder.
    /// </summary>
    public class AutoExecutionFilesTest
    {
        [Fact]
        public void AFailedFolderListingKeepsTheTrackedFilesAndTheirStatus()
        {
            string folder = "/k4autoexec" + Guid.NewGuid().ToString("N");
            CDtAutoExecutionFilesManager manager = CDtAutoExecutionFilesManager.Instance;
            manager.SetAllFiles(folder, new List<CDtAutoExecutionFileItem> { CDtAutoExecutionUtility.CreateAutoExecutionFileItem(
                "a.pdf", folder + "/a.pdf", DtAutoExecutionTaskStatus.Completed, new CDtAutoExecutionResult()) });
            GetFileNameListDelegate before = CDtAutoExecutionUtility.DelegateGetFileNameList;
            CDtAutoExecutionUtility.DelegateGetFileNameList = path => null;
            try
            {
                CDtAutoExecutionUtility.UpdateAutoExecutionFiles(folder);

                Assert.Equal(DtAutoExecutionTaskStatus.Completed, Assert.Single(manager.GetAllFiles(folder)).AutoExecutionTaskStatus);
            }
            finally
            {
                CDtAutoExecutionUtility.DelegateGetFileNameList = before;
                manager.DeleteFolderItem(folder);
            }
        }
    }
}
