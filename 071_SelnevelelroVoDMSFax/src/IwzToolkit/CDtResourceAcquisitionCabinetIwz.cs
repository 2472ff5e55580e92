namespace Selnevel.elroVo.DMS.Fax.IwzToolkit
{
    using System;
    using Selnevel.elroVo.DMS.Utility.IwzToolkit.Fax;

    /// <summary>
    /// Class of resource acquisition cabinet iwz.
    /// </summary>
    internal class CDtResourceAcquisitionCabinetIwz : CDtCabinetIwz
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtResourceAcquisitionCabinetIwz"/> class.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="templateType">Type of the template.</param>
        public CDtResourceAcquisitionCabinetIwz(string filePath, Type templateType)
                : base(filePath, templateType)
        {
        }

        /// <summary>
        /// Gets the display names.
        /// </summary>
        /// <returns>Array of display name</returns>
        protected override object[] getDisplayNames()
        {
            // NOTE:スーパークラスでもOKなのだが、表示名が変わる可能性があるのでこのクラスで保持。
            return new object[]
                {
                    "GL_PTY_0002_0001",
                    "GL_PTY_0002_0012",
                    "GL_PTY_0002_0002",
                    "GL_PTY_0002_0006",
                    "GL_PTY_0002_0003",
                    "GL_PTY_0002_0013",
                    "GL_PTY_0002_0016",
                    "GL_PTY_0002_0015",
                    "GL_PTY_0002_0009",
                    "GL_PTY_0002_0008",
                    "GL_PTY_0002_0010",
                    "GL_PTY_0002_0011",
                    "GL_PTY_0002_0017",
                    "GL_PTY_0002_0007",
                    "GL_PTY_0002_0004",
                    "GL_PTY_0002_0014",
                    "GL_PTY_0002_0005"
                };
        }
    }
}
