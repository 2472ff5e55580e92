/*
 * Turns binder, import and page-image requests into work for separate file-maker objects, and
 * converts a file that is read by CDtIwdConverter into an open binder. Each instance method builds
 * a new maker for the call and passes it the default print settings held by this handler, so no
 * other state is shared between calls. MakeBinder first turns the caller's import list into an
 * array of DT_IMPORT_FILE. ConvertIwd is static: it creates and initializes a binder, converts the
 * file into it, and then keeps or disposes it depending on the result. When it keeps the binder,
 * it also picks a printer and swaps custom paper sizes for paper sizes the binder knows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Drawing;
using System.Globalization;
using Selnevel.elroVo.Binder;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Convert;
using Selnevel.elroVo.Binder.Import;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Utility;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler
{
    internal class CDtBinderConvertHandler
    {
        /// <summary>
        /// Set once by the public constructor and never null after that. Every maker created by the
        /// methods below receives it.
        /// </summary>
        private CDtPrintSettings m_defaultPrintSettings;

        /// <summary>
        /// Private, so a handler can only be built with default print settings.
        /// </summary>
        private CDtBinderConvertHandler()
        {
        }

        public CDtBinderConvertHandler(CDtPrintSettings i_defaultPrintSettings)
        {
            if (i_defaultPrintSettings == null)
            {
                throw new ArgumentNullException("i_defaultPrintSettings");
            }

            this.m_defaultPrintSettings = i_defaultPrintSettings;
        }

        public bool MakeBinder(string i_outputBinderFilePath, CDtReadOnlyImportFileList i_importFileList, Size i_reduceLargePaperSize, CDtPrintSettings i_printSettings, EventHandler<CDtTimeoutEventArgs> i_timeoutEventHandler, string i_authorName, Collection<CDtImportFile> o_errorImportFileList)
        {
            // A null list raises ArgumentException rather than ArgumentNullException, and it is
            // logged before the throw.
            if (i_importFileList == null)
            {
                CDtDefines.LOGGER.LogError("{0}がnullです", i_importFileList);
                throw new ArgumentException("i_importFileListがnullです", "i_importFileList");
            }

            if (o_errorImportFileList == null)
            {
                CDtDefines.LOGGER.LogError("{0}がnullです", o_errorImportFileList);
                throw new ArgumentException("o_errorImportFileListがnullです", "o_errorImportFileList");
            }

            // The array is sized from Count, and the items are filled in the order the list
            // enumerates them, so each index matches the list position. With three import files,
            // the indexes are 0, 1 and 2, and count ends at 3.
            Selnevel.elroVo.Binder.Import.DT_IMPORT_FILE[] importFileArray = new Selnevel.elroVo.Binder.Import.DT_IMPORT_FILE[i_importFileList.Count];
            int count = 0;
            foreach (CDtImportFile importFile in i_importFileList)
            {
                importFileArray[count] = CDtImportHandler.convertFrom(importFile);
                // A checked block makes an int overflow of the counter throw OverflowException
                // instead of wrapping round to a negative index.
                checked
                {
                    ++count;
                }
            }

            // The caller's error collection is passed through unchanged, so whatever the maker
            // adds to it is visible to the caller after the call returns.
            return new CDtBinderFileMaker(this.m_defaultPrintSettings).MakeBinder(i_outputBinderFilePath, importFileArray, i_reduceLargePaperSize, i_printSettings, i_timeoutEventHandler, i_authorName, o_errorImportFileList);
        }

        public CDtMakePdfResult MakePdf(CDtMakePdfSettings i_makePdfSettings)
        {
            // Delegates to the Bates-number overload with no Bates settings, and returns the
            // result as the base result type.
            return this.MakePdf(i_makePdfSettings, null);
        }

        public CDtMakeBatesNumberPdfResult MakePdf(CDtMakePdfSettings i_makePdfSettings, CDtMakeBatesNumberPdfSettings i_batesNumberSettings)
        {
            return new CDtPdfFileMaker(this.m_defaultPrintSettings).MakePdf(i_makePdfSettings, i_batesNumberSettings);
        }

        public CDtMakeWordResult MakeWord(CDtMakeWordSettings i_makeWordSettings)
        {
            return new CDtOfficeFileMaker(this.m_defaultPrintSettings).MakeWord(i_makeWordSettings);
        }

        public CDtMakeExcelResult MakeExcel(CDtMakeExcelSettings i_makeExcelSettings)
        {
            return new CDtOfficeFileMaker(this.m_defaultPrintSettings).MakeExcel(i_makeExcelSettings);
        }

        public void ConvertMultiPageTiffToPdf(string i_pdfPath, string i_tiffPath, IList<int> i_excludePageList)
        {
            new CDtPdfFileMaker(this.m_defaultPrintSettings).ConvertMultiPageTiffToPdf(i_pdfPath, i_tiffPath, i_excludePageList);
        }

        public CDtMakeTiffResult MakeTiff(CDtMakeTiffSettings i_makeTiffSettings)
        {
            // Null settings are logged and rejected before any maker is built.
            if (i_makeTiffSettings == null)
            {
                var message = FormattableString.Invariant($"{i_makeTiffSettings}がnullです");
                CDtDefines.LOGGER.LogError(message);
                throw new ArgumentException(message, "i_makeTiffSettings");
            }

            return new CDtTiffFileMaker(this.m_defaultPrintSettings).MakeTiff(i_makeTiffSettings);
        }

        public CDtMakeJpegResult MakeJpeg(CDtMakeJpegSettings i_makeJpegSettings)
        {
            // Same null guard as MakeTiff, applied to the JPEG settings.
            if (i_makeJpegSettings == null)
            {
                var message = FormattableString.Invariant($"{i_makeJpegSettings}がnullです");
                CDtDefines.LOGGER.LogError(message);
                throw new ArgumentException(message, "i_makeJpegSettings");
            }

            return new CDtJpegFileMaker(this.m_defaultPrintSettings).MakeJpeg(i_makeJpegSettings);
        }

        /// <summary>
        /// Static pass-through, so the supported color modes can be queried without print settings
        /// or an instance.
        /// </summary>
        public static IList<DtImageColorMode> EnumSupportTiffColorModes()
        {
            return CDtTiffFileMaker.EnumSupportTiffColorModes();
        }

        /// <summary>
        /// The list of compression formats depends on the color mode that is passed in.
        /// </summary>
        public static IList<DtTiffCopmpressionFormat> EnumSupportTiffCopmpressionFormats(DtImageColorMode i_colorMode)
        {
            return CDtTiffFileMaker.EnumSupportTiffCopmpressionFormats(i_colorMode);
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "更新系設計書に準拠予定")]
        public static CDtIwdConvertResult ConvertIwd(ref CDtBinderFile io_binderFile, string i_modelId, CDtPrintSettings i_defaultPrintSettings, string i_openFilePath, EventHandler<CDtOpenIwdEventArgs> i_openIwdEventHandler, UpdateVariableDataDelegate i_updateVariableDataDelegate)
        {
            CDtIwdConvertResult result = null;
            // Tells the general catch whether the binder referenced by io_binderFile still has to
            // be disposed when an exception occurs.
            bool closeBinder = false;
            try
            {
                // Set before the binder is constructed, so that a failure in Initialize, Create or
                // the conversion leaves cleanup to the catch block.
                closeBinder = true;

                io_binderFile = new CDtBinderFile(i_modelId, i_defaultPrintSettings, i_updateVariableDataDelegate);
                io_binderFile.Initialize();
                // The new binder is named with only the file-name part of the opened path, with no
                // directory.
                io_binderFile.Create(true, i_defaultPrintSettings, System.IO.Path.GetFileName(i_openFilePath), true);

                CDtIwdConvertInformation iwdConvertInformation = new CDtIwdConverter(i_openFilePath).ConvertIwd(i_openIwdEventHandler, io_binderFile);

                bool materialsExist = false;
                switch (iwdConvertInformation.Result)
                {
                    // ConvertAndOpened and Success both mean the file produced materials. Any other result
                    // drops the binder.
                    case DtOpenIwdResult.ConvertAndOpened:
                    case DtOpenIwdResult.Success:
                        materialsExist = true;
                        break;
                    default:
                        break;
                }

                if (!materialsExist)
                {
                    // With no materials, the binder is disposed here. Clearing closeBinder keeps
                    // the catch from disposing it a second time.
                    io_binderFile.Dispose();
                    io_binderFile = null;
                    closeBinder = false;
                }
                else
                {
                    string firstPrinterName = iwdConvertInformation.BinderFile.CurrentDevice.Name;
                    // Asks the printer utility which printer to use, starting from the printer the
                    // converted binder reports.
                    string printerName = CDtPrinterUtility.GetOpenIwdPrinterName(firstPrinterName);

                    // The printer is only changed when setting the stored device failed or when
                    // the utility proposes a different name.
                    if (iwdConvertInformation.BinderFile.IsFailedSetCurrentDeviceName || !string.Equals(firstPrinterName, printerName))
                    {
                        // Tries names one after another. It stops at the first name for which
                        // CurrentDevice.Name comes back non-empty, or when the utility returns
                        // null or an empty string. In that second case, printerName stays empty
                        // and is used as it is for the paper lookups and SelectPrinterName below.
                        while (!string.IsNullOrEmpty(printerName))
                        {
                            iwdConvertInformation.BinderFile.SetPrinterName(printerName);
                            if (!string.IsNullOrEmpty(iwdConvertInformation.BinderFile.CurrentDevice.Name))
                            {
                                break;
                            }

                            printerName = CDtPrinterUtility.GetOpenIwdPrinterName(printerName);
                        }
                    }

                    CDtDocumentStructureEditor documentStructureEditor = iwdConvertInformation.BinderFile.EditDocument;
                    CDtUnSupportedDocumentSettings unSupportedDocumentSettings = iwdConvertInformation.UnSupportedDocumentSettings;
                    if (unSupportedDocumentSettings.IsDocumentCustomPaper)
                    {
                        // Width and height are read as document values and parsed with the
                        // invariant culture, so the result does not depend on the machine's
                        // regional settings.
                        int origWidth = Convert.ToInt32(documentStructureEditor.GetDocumentValue(DtAttribute.PaperWidth), CultureInfo.InvariantCulture);
                        int origHeight = Convert.ToInt32(documentStructureEditor.GetDocumentValue(DtAttribute.PaperHeight), CultureInfo.InvariantCulture);
                        // The paper is only swapped when the custom paper name and its size match
                        // a known custom paper. GetBinderPaperSize can still return null, and in
                        // that case the document keeps its custom paper and the flag stays set.
                        if (CDtPaperUtility.IsExistCustomPaper(unSupportedDocumentSettings.CustomPaperName, origWidth, origHeight))
                        {
                            DT_PAPERSIZE? binderPaperSize = CDtPaperUtility.GetBinderPaperSize(printerName, unSupportedDocumentSettings.CustomPaperName, origWidth, origHeight);
                            if (binderPaperSize != null)
                            {
                                documentStructureEditor.SetDocumentValue(DtAttribute.PaperSize, binderPaperSize.Value.PaperSizeID);
                                documentStructureEditor.SetDocumentValue(DtAttribute.PaperWidth, binderPaperSize.Value.Width);
                                documentStructureEditor.SetDocumentValue(DtAttribute.PaperHeight, binderPaperSize.Value.Height);

                                // Clearing the flag marks the document's paper as handled, so the
                                // caller reading this result no longer treats it as unsupported.
                                unSupportedDocumentSettings.IsDocumentCustomPaper = false;
                            }
                        }
                    }

                    foreach (CDtUnSupportedChapterSettings unSupportedChapterSettings in iwdConvertInformation.UnSupportedChapterSettingsList)
                    {
                        if (unSupportedChapterSettings.IsChapterCustomPaper)
                        {
                            // ChapterNo is one-based but the editor indexes chapters from zero, so
                            // chapter 1 is index 0. The checked block throws on overflow instead
                            // of wrapping.
                            int chapterNo = checked(unSupportedChapterSettings.ChapterNo - 1);
                            int origWidth = Convert.ToInt32(documentStructureEditor.GetChapterValue(chapterNo, DtAttribute.PaperWidth), CultureInfo.InvariantCulture);
                            int origHeight = Convert.ToInt32(documentStructureEditor.GetChapterValue(chapterNo, DtAttribute.PaperHeight), CultureInfo.InvariantCulture);
                            if (CDtPaperUtility.IsExistCustomPaper(unSupportedChapterSettings.CustomPaperName, origWidth, origHeight))
                            {
                                DT_PAPERSIZE? binderPaperSize = CDtPaperUtility.GetBinderPaperSize(printerName, unSupportedChapterSettings.CustomPaperName, origWidth, origHeight);
                                if (binderPaperSize != null)
                                {
                                    documentStructureEditor.SetChapterValue(chapterNo, DtAttribute.PaperSize, binderPaperSize.Value.PaperSizeID);
                                    documentStructureEditor.SetChapterValue(chapterNo, DtAttribute.PaperWidth, binderPaperSize.Value.Width);
                                    documentStructureEditor.SetChapterValue(chapterNo, DtAttribute.PaperHeight, binderPaperSize.Value.Height);

                                    // As at the document level, the chapter flag is cleared only
                                    // after all three values have been written.
                                    unSupportedChapterSettings.IsChapterCustomPaper = false;
                                }
                            }
                        }
                    }

                    iwdConvertInformation.SelectPrinterName = printerName;
                }

                // The conversion information is returned even when no materials exist, so the
                // caller can read its Result.
                result = iwdConvertInformation;
                // On success, the reference passed in is replaced with the binder held by the
                // conversion information.
                io_binderFile = materialsExist ? iwdConvertInformation.BinderFile : null;
            }
            catch (CDtProgramDataException progData)
            {
                // Program-data errors are wrapped in CDtInvalidProgramDataException, with the
                // original exception kept as the inner exception.
                throw new CDtInvalidProgramDataException("ProgramDataが不正なためIWDコンバートに失敗.", progData, "MBL", 2);
            }
            catch (Exception)
            {
                // Any other exception disposes the binder still referenced by io_binderFile while
                // closeBinder is set, and then rethrows the exception with its original stack.
                if (closeBinder)
                {
                    if (io_binderFile != null)
                    {
                        io_binderFile.Dispose();
                        io_binderFile = null;
                    }
                }

                throw;
            }

            return result;
        }
    }
}
