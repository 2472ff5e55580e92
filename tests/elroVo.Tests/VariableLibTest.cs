using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using Selnevel.elroVo.Editor.Variable.Common.Exception;
using Selnevel.elroVo.Editor.Variable.DBConnectiorWow64Exe;
using Selnevel.elroVo.Editor.Variable.DBConnector;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataBase;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;
using Xunit;

namespace elroVo.Tests
{
    /// <summary>
    /// The variable-print library (082) and its database connector (088).
    /// </summary>
    public class VariableLibTest
    {
        [Fact]
        public void OpeningAMissingVariableDatabaseReportsItsPath()
        {
            // The output handler turns this exception into "variable DB file not found" with the path.
            string path = Path.Combine(Path.GetTempPath(), "vdb_" + Guid.NewGuid().ToString("N") + ".xlsx");
            using (var dataBase = new CDtVariableDataBase())
            {
                var ex = Assert.Throws<CDtFileNotFoundException>(() => dataBase.Open(path));
                Assert.Equal(path, ex.FilePath);
                Assert.False(dataBase.IsOpened());
            }
        }

        [Fact]
        public void AnExceptionTheDBHelperSendsIsCaughtAsItsTypeByTheConnectorsCaller()
        {
            // The 32-bit helper's command loop (098) and the editor's connector (088) in this one process, on the three
            // pipe names the connector makes and hands the helper. The helper's own start is not run: its watch on the
            // parent process ends the process when it stops.
            const BindingFlags ANY = BindingFlags.NonPublic | BindingFlags.Instance;
            string id = Process.GetCurrentProcess().Id + "_" + Guid.NewGuid().ToString();
            string toChild = "VARIABLE_EDITOR_PIPENAME_" + id + "_SENDMSG_TO_CHILD";
            string messageFromChild = "VARIABLE_EDITOR_PIPENAME_" + id + "_RECEIVEMSG_FROM_CHILD";
            string dataFromChild = "VARIABLE_EDITOR_PIPENAME_" + id + "_RECEIVEDATA_FROM_CHILD";

            var child = (CDtDBConnectorForWow64Child)FormatterServices.GetUninitializedObject(typeof(CDtDBConnectorForWow64Child));
            typeof(CDtDBConnectorForWow64Child).GetField("m_ReceiveMessagePipeName", ANY).SetValue(child, toChild);
            typeof(CDtDBConnectorForWow64Child).GetField("m_SendMessagePipeName", ANY).SetValue(child, messageFromChild);
            typeof(CDtDBConnectorForWow64Child).GetField("m_SendDataPipeName", ANY).SetValue(child, dataFromChild);
            typeof(CDtDBConnectorForWow64Child).GetField("m_DBConnector", ANY).SetValue(child, new CDtDBConnector());
            MethodInfo cycle = typeof(CDtDBConnectorForWow64Child).GetMethod("Cycle", ANY);
            var helper = new Thread(() => cycle.Invoke(child, null)) { IsBackground = true };
            helper.Start();

            var connector = new CDtDBConnectorForWow64();
            typeof(CDtDBConnectorForWow64).GetField("m_ChildProcess", ANY).SetValue(connector, Process.GetCurrentProcess());
            typeof(CDtDBConnectorForWow64).GetField("m_Initialized", ANY).SetValue(connector, true);
            typeof(CDtDBConnectorForWow64).GetField("m_SendMessagePipeName", ANY).SetValue(connector, toChild);
            typeof(CDtDBConnectorForWow64).GetField("m_ReceiveMessagePipeName", ANY).SetValue(connector, messageFromChild);
            typeof(CDtDBConnectorForWow64).GetField("m_ReceiveDataPipeName", ANY).SetValue(connector, dataFromChild);

            // A table asked for before any file is open: the helper's connector throws, the helper answers FAIL and
            // sends the exception on the data pipe, and the editor's connector throws what it reads back.
            CDtInvalidOperationException caught = null;
            Exception other = null;
            var editor = new Thread(() =>
            {
                try
                {
                    connector.GetDataTable("Sheet1$");
                }
                catch (CDtInvalidOperationException e)
                {
                    caught = e;
                }
                catch (Exception e)
                {
                    other = e;
                }
            }) { IsBackground = true };
            editor.Start();
            Assert.True(editor.Join(30000));
            Assert.Null(other);
            Assert.NotNull(caught);
            Assert.Equal("VDB", caught._ModuleId);

            // EXIT ends the helper's loop.
            connector.Dispose();
            Assert.True(helper.Join(30000));
            child.Dispose();
        }

        [Fact]
        public void ChangingTheImageSettingOfAPropertyCopyLeavesTheImageFieldAsItWas()
        {
            // GetProperty hands out a copy to edit; an edit reaches the field only through SetImageSetting.
            var field = (CDtImageField)Activator.CreateInstance(typeof(CDtImageField), BindingFlags.NonPublic | BindingFlags.Instance,
                null, new object[] { "Image1", "1", new CDtImageFieldProperty() }, null);
            ((CDtImageFieldProperty)field.GetProperty()).ImageSetting.ImageFolderPath = "images";
            Assert.Equal(string.Empty, ((CDtImageFieldProperty)field.GetProperty()).ImageSetting.ImageFolderPath);
        }
    }
}
