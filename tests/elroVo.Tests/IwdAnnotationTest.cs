using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The desktop document model's reader of an old-format D&amp;T document's annotations (040): the index file
    /// and data file it takes the page marks from, by category, before they become PDF annotations. Its classes
    /// are internal, so they are reached by name.
    /// </summary>
    [Collection("CIwLib")]
    public class IwdAnnotationTest
    {
        private const string NS = "Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter.Internal.";

        private const uint FILE_VERSION = 20000;

        private const uint UNICODE_OBJECT_VERSION = 10011;

        /// <summary>
        /// Reading a document's annotations gives, by annotation id, the page marks of the categories asked for
        /// (here annotations, 3): the line comes back with its points and color, the header (category 2) does not.
        /// </summary>
        [Fact]
        public void LoadGivesThePageMarksOfTheCategoriesAskedFor()
        {
            withFiles(FILE_VERSION, new[]
            {
                mark(7, 3, 33, "DT_PM_LINE_W",
                    "Start", make("DT_PM_POINT", "X", 100, "Y", 200), "End", make("DT_PM_POINT", "X", 300, "Y", 400),
                    "LineType", (short)2, "LineColor", 0xFF0000u),
                mark(8, 2, 20, "DT_PM_HEADER_W", "Position", (short)2, "Text", "Page \tp", "FontName", "Arial"),
            },
            delegate(string i_index, string i_data)
            {
                Hashtable marks;
                Assert.Equal(0, load(i_index, i_data, new short[] { 3 }, out marks));

                Assert.Equal(new object[] { 7 }, new ArrayList(marks.Keys).ToArray());
                object line = marks[7];
                Assert.Equal("DT_PM_LINE_W", line.GetType().Name);
                Assert.Equal(300, field(field(line, "End"), "X"));
                Assert.Equal(400, field(field(line, "End"), "Y"));
                Assert.Equal(0xFF0000u, field(line, "LineColor"));
            });
        }

        /// <summary>
        /// Files of a newer major version are not read: the load says so and gives no page marks.
        /// </summary>
        [Fact]
        public void ANewerMajorVersionIsNotRead()
        {
            withFiles(30000, new[] { mark(1, 3, 37, "DT_PM_IMAGE_W", "SourceFilePath", "stamp.bmp") },
            delegate(string i_index, string i_data)
            {
                Hashtable marks;
                Assert.Equal(1 /* MajorUp */, load(i_index, i_data, new short[] { 3 }, out marks));
                Assert.Empty(marks);
            });
        }

        /// <summary>
        /// A page mark of a type this version does not know is skipped and the load reports a minor version up;
        /// the marks after it are still read, a frame stored right to left coming back left to right.
        /// </summary>
        [Fact]
        public void AnUnknownTypeIsSkippedAndTheRestRead()
        {
            withFiles(FILE_VERSION, new[]
            {
                mark(1, 3, 60, "DT_PM_EXTRAFILL_W", "FillColor", 0x00FF00u),
                mark(2, 3, 34, "DT_PM_RECT_W", "Frame", make("DT_PM_RECT", "Left", 500, "Top", 400, "Right", 100, "Bottom", 50)),
            },
            delegate(string i_index, string i_data)
            {
                Hashtable marks;
                Assert.Equal(0x10 /* MinorUp */, load(i_index, i_data, new short[] { 3 }, out marks));

                Assert.Equal(new object[] { 2 }, new ArrayList(marks.Keys).ToArray());
                object frame = field(marks[2], "Frame");
                Assert.Equal(new object[] { 100, 50, 500, 400 },
                    new[] { field(frame, "Left"), field(frame, "Top"), field(frame, "Right"), field(frame, "Bottom") });
            });
        }

        #region helpers

        private static Type type(string i_name)
        {
            return typeof(DtPMCategory).Assembly.GetType(NS + i_name, true);
        }

        private static object make(string i_type, params object[] i_fieldValues)
        {
            Type t = type(i_type);
            object value = Activator.CreateInstance(t);
            for (int i = 0; i < i_fieldValues.Length; i += 2)
            {
                t.GetField((string)i_fieldValues[i]).SetValue(value, i_fieldValues[i + 1]);
            }
            return value;
        }

        private static object field(object i_value, string i_name)
        {
            return i_value.GetType().GetField(i_name).GetValue(i_value);
        }

        private static byte[] bytes(object i_value)
        {
            int size = Marshal.SizeOf(i_value.GetType());
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.StructureToPtr(i_value, buffer, false);
                byte[] result = new byte[size];
                Marshal.Copy(buffer, result, 0, size);
                return result;
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>One page mark: its id, category, type code and structure.</summary>
        private static object[] mark(int i_id, short i_category, short i_type, string i_structure, params object[] i_fieldValues)
        {
            return new object[] { i_id, i_category, i_type, make(i_structure, i_fieldValues) };
        }

        /// <summary>Writes the index and data files of the given page marks and runs the body on them.</summary>
        private static void withFiles(uint i_fileVersion, object[][] i_marks, Action<string, string> i_body)
        {
            string folder = Path.Combine(Path.GetTempPath(), "iwd-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string index = Path.Combine(folder, "annotation.idx");
                string data = Path.Combine(folder, "annotation.dat");
                using (FileStream indexStream = File.Create(index))
                using (FileStream dataStream = File.Create(data))
                {
                    write(indexStream, make("DT_INDEX_FILEHEADER", "Identifier", "dPOD Annotation Index File",
                        "FileVersion", i_fileVersion, "DataNumber", (uint)i_marks.Length));
                    write(dataStream, make("DT_DATA_FILEHEADER", "Identifier", "dPOD Annotation Data File",
                        "FileVersion", i_fileVersion));
                    for (int i = 0; i < i_marks.Length; i++)
                    {
                        byte[] header = bytes(make("DT_OBJECT_HEADER", "Index", i));
                        byte[] common = bytes(make("DT_OBJECT_COMMON", "Version", UNICODE_OBJECT_VERSION, "Id", i_marks[i][0]));
                        byte[] body = bytes(i_marks[i][3]);
                        write(indexStream, make("DT_INDEX_RECORD", "DataIndex", i,
                            "RecordSize", (uint)(header.Length + common.Length + body.Length),
                            "ObjectCategory", i_marks[i][1], "ObjectType", i_marks[i][2]));
                        dataStream.Write(header, 0, header.Length);
                        dataStream.Write(common, 0, common.Length);
                        dataStream.Write(body, 0, body.Length);
                    }
                }
                i_body(index, data);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        private static void write(Stream i_stream, object i_value)
        {
            byte[] value = bytes(i_value);
            i_stream.Write(value, 0, value.Length);
        }

        /// <summary>Loads the files as the document model does; returns the version status.</summary>
        private static int load(string i_index, string i_data, IList<short> i_categories, out Hashtable o_marks)
        {
            object annotation = Activator.CreateInstance(type("CDtIwdAnnotation"), true);
            object status;
            try
            {
                status = annotation.GetType().GetMethod("Load").Invoke(annotation, new object[] { i_index, i_data, i_categories });
            }
            catch (TargetInvocationException exception)
            {
                throw exception.InnerException;
            }
            finally
            {
                // The reader's constructor starts the common library, as its host program's Main would; end it likewise.
                Selnevel.iW.Common.Library.Control.CIwLib.Shutdown();
            }
            o_marks = (Hashtable)annotation.GetType().GetProperty("PageObjectList").GetValue(annotation, null);
            return Convert.ToInt32(status);
        }

        #endregion
    }
}
