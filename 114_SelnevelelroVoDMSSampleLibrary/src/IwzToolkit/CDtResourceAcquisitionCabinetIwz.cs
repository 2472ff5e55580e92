/*
 * Cabinet file variant whose new files receive thirty fixed strings for template placeholders {4}
 * to {33}, in the order listed. Some strings appear twice in a row, so neighbouring placeholders
 * receive the same text. Opening, loading and property access all come unchanged from
 * CDtCabinetIwz.
 */
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.DMS.SampleLibrary.IwzToolkit
{
    internal class CDtResourceAcquisitionCabinetIwz : CDtCabinetIwz
    {
        public CDtResourceAcquisitionCabinetIwz(string filePath) : base(filePath)
        {
        }

        /// <summary>
        /// Order matters: the first entry fills {4}, the second {5} and so on, and the last fills
        /// {33}. Reordering shifts every later value, and a template index past {33} makes
        /// CreateNewIwz throw FormatException.
        /// </summary>
        protected override object[] getDisplayNames()
        {
            return new object[] { "GL_PTY_0001_0037",
                            "GL_PTY_0001_0037",
                            "GL_PTY_0001_0013",
                            "Selnevel.elroVo.Id",
                            "GL_PTY_0001_0009",
                            "GL_PTY_0001_0038",
                            "GL_PTY_0001_0039",
                            "GL_PTY_0001_0040",
                            "GL_PTY_0001_0040",
                            "GL_PTY_0001_0041",
                            "GL_PTY_0001_0041",
                            "GL_PTY_0001_0042",
                            "GL_SEA_0002_0022",
                            "Selnevel.elroVo.ThumbnailL",
                            "Selnevel.elroVo.ThumbnailM",
                            "Selnevel.elroVo.ThumbnailS",
                            "Selnevel.elroVo.FolderColor",
                            "GL_PTY_0001_0014",
                            "GL_PTY_0001_0015",
                            "GL_PTY_0001_0016",
                            "GL_PTY_0001_0017",
                            "GL_PTY_0001_0018",
                            "GL_PTY_0001_0019",
                            "GL_PTY_0001_0020",
                            "GL_PTY_0001_0021",
                            "GL_PTY_0001_0022",
                            "Selnevel.elroVo.Name",
                            "GL_PTY_0001_0007",
                            "GL_PTY_0001_0008",
                            "Selnevel.elroVo.Author",
                           };
        }
    }
}
