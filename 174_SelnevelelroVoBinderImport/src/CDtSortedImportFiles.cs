/*
 * Sorts import file entries into buckets by the file type that CDtFileUtility.CheckFileType
 * reports for each path: binder, IWD, PDF, application, image, and one bucket for files that are
 * missing or unsupported. Callers construct an instance, call Add for each entry, then call Sort
 * to order every bucket by file path, and read the buckets through read-only properties. Before an
 * entry goes into the not-supported bucket, its Result is set to the matching error code. The five
 * supported buckets are also held, in that order, in one outer list, so callers can iterate over
 * them without naming each type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Reflection;
using Selnevel.elroVo.DocumentModel.Common.Import;

namespace Selnevel.elroVo.Binder.Import
{
    /// <summary>
    /// Contain list of each import file types.
    /// </summary>
    public class CDtSortedImportFiles
    {
        /// <summary>
        /// Each bucket is created once in the constructor and never replaced, so wrappers returned
        /// by the properties keep seeing later additions.
        /// </summary>
        private List<DT_IMPORT_FILE> _binderFiles = null;
        private List<DT_IMPORT_FILE> _iwdFiles = null;
        private List<DT_IMPORT_FILE> _pdfFiles = null;
        private List<DT_IMPORT_FILE> _appFiles = null;
        private List<DT_IMPORT_FILE> _imageFiles = null;
        private List<DT_IMPORT_FILE> _notSupportedFiles = null;
        /// <summary>
        /// Holds the same list objects as the five supported buckets, not copies, so Add and Sort
        /// affect it too; the not-supported bucket is left out.
        /// </summary>
        private List<List<DT_IMPORT_FILE>> _supportedFileTypeList = null;

        /// <summary>
        /// A single comparer instance is shared by every Sort call. It orders entries by FilePath
        /// using a culture-aware, case-sensitive comparison and puts null paths first.
        /// </summary>
        private CDtImportFileComparer importFileComparer = null;

        /// <summary>
        /// Get Binder files.
        /// </summary>
        public ReadOnlyCollection<DT_IMPORT_FILE> BinderFiles
        {
            get
            {
                // Each call returns a new wrapper over the live list; the wrapper blocks changes
                // made through it but still reflects later Add or Sort calls on this instance.
                return new ReadOnlyCollection<DT_IMPORT_FILE>(_binderFiles);
            }
        }

        /// <summary>
        /// Get IWD files.
        /// </summary>
        public ReadOnlyCollection<DT_IMPORT_FILE> IwdFiles
        {
            get
            {
                return new ReadOnlyCollection<DT_IMPORT_FILE>(_iwdFiles);
            }
        }

        /// <summary>
        /// Get PDF files.
        /// </summary>
        public ReadOnlyCollection<DT_IMPORT_FILE> PdfFiles
        {
            get
            {
                return new ReadOnlyCollection<DT_IMPORT_FILE>(_pdfFiles);
            }
        }


        /// <summary>
        /// Get application files.
        /// </summary>
        public ReadOnlyCollection<DT_IMPORT_FILE> AppFiles
        {
            get
            {
                return new ReadOnlyCollection<DT_IMPORT_FILE>(_appFiles);
            }
        }

        /// <summary>
        /// Get image files.
        /// </summary>
        public ReadOnlyCollection<DT_IMPORT_FILE> ImageFiles
        {
            get
            {
                return new ReadOnlyCollection<DT_IMPORT_FILE>(_imageFiles);
            }
        }

        /// <summary>
        /// Get not supported files.
        /// </summary>
        public ReadOnlyCollection<DT_IMPORT_FILE> NotSupportedFiles
        {
            get
            {
                return new ReadOnlyCollection<DT_IMPORT_FILE>(_notSupportedFiles);
            }
        }

        /// <summary>
        /// Get all supported file types
        /// </summary>
        public ReadOnlyCollection<List<DT_IMPORT_FILE>> SupportedFileTypeList
        {
            get
            {
                // Only the outer list is read-only. The inner List objects are the live buckets,
                // so a caller can still add to or reorder them through this property.
                return new ReadOnlyCollection<List<DT_IMPORT_FILE>>(_supportedFileTypeList);
            }
        }


        /// <summary>
        /// Constructor.
        /// Initialize field data.
        /// </summary>
        public CDtSortedImportFiles()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + Type.Delimiter + MethodBase.GetCurrentMethod().Name);

                _binderFiles = new List<DT_IMPORT_FILE>();
                _iwdFiles = new List<DT_IMPORT_FILE>();
                _pdfFiles = new List<DT_IMPORT_FILE>();
                _appFiles = new List<DT_IMPORT_FILE>();
                _imageFiles = new List<DT_IMPORT_FILE>();
                _notSupportedFiles = new List<DT_IMPORT_FILE>();
                _supportedFileTypeList = new List<List<DT_IMPORT_FILE>>();

                importFileComparer = new CDtImportFileComparer();

                // The order of these calls fixes the iteration order of SupportedFileTypeList:
                // binder, IWD, PDF, application, image.
                _supportedFileTypeList.Add(_binderFiles);
                _supportedFileTypeList.Add(_iwdFiles);
                _supportedFileTypeList.Add(_pdfFiles);
                _supportedFileTypeList.Add(_appFiles);
                _supportedFileTypeList.Add(_imageFiles);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + Type.Delimiter + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Add import file
        /// </summary>
        /// <param name="i_importFile">Import file.</param>
        public void Add(DT_IMPORT_FILE i_importFile)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + Type.Delimiter + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_importFile);

                // DT_IMPORT_FILE is a struct, so i_importFile is a copy. A Result set below is
                // stored with that copy in the list, while the caller's own variable keeps its old
                // Result.
                switch (CDtFileUtility.CheckFileType(i_importFile.FilePath))
                {
                    case DtImportFileType.IWB:
                        _binderFiles.Add(i_importFile);
                        break;
                    case DtImportFileType.IWD:
                        _iwdFiles.Add(i_importFile);
                        break;
                    case DtImportFileType.PDF:
                        _pdfFiles.Add(i_importFile);
                        break;
                    case DtImportFileType.ApplicationFile:
                        _appFiles.Add(i_importFile);
                        break;
                    case DtImportFileType.ImageFile:
                        _imageFiles.Add(i_importFile);
                        break;
                    // Missing files go into the same bucket as unsupported ones; only the Result
                    // code tells them apart.
                    case DtImportFileType.NotExist:
                        i_importFile.Result = DtImportResult.ERROR_FILE_NOT_FOUND;
                        _notSupportedFiles.Add(i_importFile);
                        break;
                    case DtImportFileType.NotSupportedFile:
                        i_importFile.Result = DtImportResult.ERROR_INVALID_SOURCE_FILE_ID;
                        _notSupportedFiles.Add(i_importFile);
                        break;
                    // Any other file type value puts the entry in no bucket and leaves its Result
                    // unchanged.
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + Type.Delimiter + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Sort each file lists by ascending order.
        /// </summary>
        public void Sort()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + Type.Delimiter + MethodBase.GetCurrentMethod().Name);
                // Each bucket is sorted in place. List.Sort is not stable, so entries with equal
                // paths may change their relative order. Because the buckets are the same objects,
                // this also reorders the lists seen through SupportedFileTypeList.
                _binderFiles.Sort(importFileComparer);
                _iwdFiles.Sort(importFileComparer);
                _pdfFiles.Sort(importFileComparer);
                _appFiles.Sort(importFileComparer);
                _imageFiles.Sort(importFileComparer);
                _notSupportedFiles.Sort(importFileComparer);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + Type.Delimiter + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Return this instance information as System.String.
        /// </summary>
        /// <returns>Instance information as System.String.</returns>
        public override string ToString()
        {
            // ReadOnlyCollection does not override ToString, so each placeholder prints the
            // collection type name, not the files it holds.
            return string.Format(CultureInfo.CurrentCulture, "BinderFiles: {0} IwdFiles: {1} PdfFiles: {2} AppFiles: {3} ImageFiles: {4} NotSupportedFiles: {5} SupportedFileTypeList: {6}", BinderFiles, IwdFiles, PdfFiles, AppFiles, ImageFiles, NotSupportedFiles, SupportedFileTypeList);
        }
    }
}
