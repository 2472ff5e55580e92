using System;
using System.IO;
using Selnevel.elroVo.Editor.Variable.Common.Exception;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataBase;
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
    }
}
