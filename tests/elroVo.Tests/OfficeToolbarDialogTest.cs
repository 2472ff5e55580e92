/*
 * Tests the Office toolbar dialog's operation config file and the dialog program's compiled
 * resources. The printer test writes to a named file under the local app data path and deletes it
 * afterwards. The print target test writes chapter-list files in the temp folder and deletes both
 * through DeleteTargetFile.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Xml;
using Selnevel.elroVo.OfficeToolbar.Dialog;
using Selnevel.iW.Common.Library.Data;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The Office toolbar dialog's operation config file (126 CDtOperationConfigFile): the printer last chosen in the
    /// print template dialog, kept per Office application, and the chapter list handed to the editor for a template print.
    /// </summary>
    public class OfficeToolbarDialogTest
    {
        [Fact]
        public void PrinterChosenForEachApplication_IsOfferedAgainForThatApplication()
        {
            const string configFile = "SelectPrinterInfoTest.xml";
            string path = Path.Combine(CIwAppEnvironment.GetLocalAppDataPath("OfficeToolbar", LocaleType.Neutral), configFile);
            try
            {
                var word = new CDtOperationConfigFile();
                word.TargetApplication = "Word";
                // The file does not exist yet, so loading fails. Word's and Excel's printers are
                // then saved to the same file.
                Assert.False(word.LoadTargetFile(configFile));
                Assert.True(word.SaveTargetFile(configFile, "Printer A"));
                var excel = new CDtOperationConfigFile();
                excel.TargetApplication = "Excel";
                Assert.True(excel.SaveTargetFile(configFile, "Printer B"));

                var again = new CDtOperationConfigFile();
                again.TargetApplication = "Word";
                // Loading for Word still gives Printer A, so saving Excel's printer kept Word's
                // entry instead of overwriting it.
                Assert.True(again.LoadTargetFile(configFile));
                Assert.Equal("Printer A", again.SelectPrinter);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void Start_FindsTheApplicationMarkupAndTheStartWindowInTheProgram()
        {
            // App.InitializeComponent (Program.cs) loads /elroVo.OfficeToolbar.Dialog;component/app.xaml, then its
            // StartupUri ModalMainWindow.xaml opens the window that connects the pipe: both compiled into the exe.
            var assembly = typeof(CDtOperationConfigFile).Assembly;
            // The resource stream name below is built from the assembly name followed by
            // ".g.resources", so the name is checked first.
            Assert.Equal("elroVo.OfficeToolbar.Dialog", assembly.GetName().Name);
            var names = new List<string>();
            using (var reader = new ResourceReader(assembly.GetManifestResourceStream("elroVo.OfficeToolbar.Dialog.g.resources")))
            {
                foreach (DictionaryEntry entry in reader)
                {
                    // The keys are the lower-case paths of the compiled XAML, as the .baml names
                    // below show.
                    names.Add((string)entry.Key);
                }
            }

            Assert.Contains("app.baml", names);
            Assert.Contains("modalmainwindow.baml", names);
        }

        [Fact]
        public void PrintTarget_ListsTheDocumentAsOneCheckedChapter_UnderAFreeName()
        {
            string document = Path.Combine(Path.GetTempPath(), "OfficeToolbarTest.docx");
            var config = new CDtOperationConfigFile();
            string first = null;
            try
            {
                Assert.True(config.CreatePrintTarget(document, "Chapter 1.docx"));
                first = config.TempFilePath;
                // The second call for the same document finds the first file already present and
                // takes the next free name, with " (1)" added.
                Assert.True(config.CreatePrintTarget(document, "Chapter 1.docx"));

                // The list file is named after the document's file name with ".XML" appended.
                Assert.Equal("OfficeToolbarTest.docx.XML", Path.GetFileName(first));
                Assert.Equal("OfficeToolbarTest.docx (1).XML", Path.GetFileName(config.TempFilePath));
                var xml = new XmlDocument();
                xml.Load(first);
                XmlElement item = (XmlElement)xml.SelectSingleNode("/BinderEditor/ImportItemList/ItemList/Item");
                // The chapter name has lost its ".docx" and is the first text node of ItemList.
                // The Item holds the document's path and is marked checked with "1".
                Assert.Equal("Chapter 1", ((XmlText)item.ParentNode.FirstChild).Value);
                Assert.Equal(document, item.InnerText);
                Assert.Equal("1", item.GetAttribute("check"));
            }
            finally
            {
                config.DeleteTargetFile(first, DtTargetDirectory.None);
                config.DeleteTargetFile(config.TempFilePath, DtTargetDirectory.None);
            }
        }
    }
}
