/*
 * Static helper for working-folder items that turns metadata files into item objects and keeps
 * each item's metadata and document file in step. GetItemList walks the metadata files returned by
 * CDtWorkingFolderIOHelperCore, skips hidden ones, builds a CDtWorkingFolderItem for each of the
 * rest and records metadata failures as CDtWorkingFolderErrorData. UpdateItemProperties validates,
 * loads, rewrites and saves an item's metadata; a change of name or extension first moves the
 * document file, and the move is undone if a later step fails. Delete checks and removes an item's
 * files, and the WorkingFolder* methods run update and delete through the core Retry. Every public
 * method except the MetaDataRestrict getter, GetItem and the WorkingFolder* wrappers pairs a
 * function-start log with a function-end log in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Library.UI;
using Microsoft.Win32.SafeHandles;
using System.ComponentModel;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Browser.ViewModel.Logic {
    public static class CDtWorkingFolderIOHelper {
        /// <summary>
        /// The class name for logging.
        /// </summary>
        private const string CLASS_NAME = "CDtWorkingFolderIOHelper";

        /// <summary>
        /// The log level of comments.
        /// </summary>
        private const uint LOG_COMMENT_15 = 15;

        /// <summary>
        /// Search pattern for metaData files.
        /// </summary>
        public static readonly string METADATA_SEARCH_PATTERN = "*" + CDtMetaDataUtility.MetaDataExtension;

        /// <summary>
        /// Gets the restriction data of metadata.
        /// </summary>
        [CLSCompliant(false)]
        public static CDtRestrictData MetaDataRestrict {
            // Delegates to the core helper on every call; nothing is cached here.
            get {
                return CDtWorkingFolderIOHelperCore.MetaDataRestrict;
            }
        }

        /// <summary>
        /// Gets working folder item list.
        /// </summary>
        /// <param name="i_thumbnailsRequest">Thumbnail acquisition requirements.</param>
        /// <param name="i_backgroundWorker">BackgroundWorker for completing control.</param>
        /// <param name="o_errorDataList">Errors data list.</param>
        /// <returns>Working folder item list.</returns>
        /// <version>elroVo1.0</version>
        [CLSCompliant(false)]
        public static IList<CDtWorkingFolderItem> GetItemList(
            CDtThumbnailsRequest i_thumbnailsRequest,
            BackgroundWorker i_backgroundWorker,
            IList<CDtWorkingFolderErrorData> o_errorDataList
        ) {
            try {
                CDtDefines.Logger.LogFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName("GetItemList"));

                // The checks run inside the try, so the function-end log is still written when an
                // argument is rejected.
                if (i_backgroundWorker == null) {
                    throw new ArgumentNullException("i_backgroundWorker", "i_backgroundWorker argument is null.");
                }
                if (o_errorDataList == null) {
                    throw new ArgumentNullException("o_errorDataList", "o_errorDataList argument is null.");
                }

                // The list is output only and must start empty, because it is cleared on
                // cancellation and the caller reads its contents as this call's errors.
                if (o_errorDataList.Count != 0) {
                    throw new ArgumentException("o_errorDataList argument is not Empty.");
                }

                // The core helper enumerates the metadata files and returns Win32 find data, so
                // the hidden-file check below needs no further file access.
                IList<FileIOWin32APIAdapter.WIN32_FIND_DATA> win32findDadaList = CDtWorkingFolderIOHelperCore.getMetaDataFiles(); // ファイル参照
                IList<CDtWorkingFolderItem> workingFolderItemList = new List<CDtWorkingFolderItem>();
                // A hidden file is recognised by a bitwise test on dwFileAttributes; it is logged
                // and skipped, and it gets neither an item nor an error entry.
                foreach (FileIOWin32APIAdapter.WIN32_FIND_DATA win32findData in win32findDadaList) {
//---------- elroVo2.1 no.242不具合対応 Start
                    if((win32findData.dwFileAttributes & CDtFileIconManager.FILE_ATTRIBUTE_HIDDEN) > 0){
                        //隠しファイルの場合は非表示表示
                        CDtDefines.Logger.LogComment(LOG_COMMENT_15, "This file is not displayed for the hidden file.: {0} at {1}", win32findData.cFileName, CLASS_NAME + "." + CIwLogger.GetMethodName("GetItemList"));
                    } else {
//---------- elroVo2.1 no.242不具合対応 End
                    
						try {
							// Cancellation is checked once per non-hidden file, before that file
							// is loaded. On cancel both lists are cleared, so the caller gets an
							// empty result rather than a partial one.
							if (i_backgroundWorker.CancellationPending) { // 処理のキャンセルの可能な箇所 ファイル数の多い場合を考慮
								workingFolderItemList.Clear();
								o_errorDataList.Clear();
								break;
							}

							//Llibrary処理
							CDtWorkingFolderItem new_workingFolderItem = CDtWorkingFolderIOHelperCore.getWorkingFolderItem(win32findData, i_thumbnailsRequest, true, false);
							// Only items that loaded without an exception are added, so the list
							// and the error list never describe the same file.
							workingFolderItemList.Add(new_workingFolderItem);

						}
						catch(CDtMetaDataException exception) {
                            // A metadata failure does not stop the loop; it becomes an error entry
                            // built from the exception's path, document ID, relative path, return
                            // code, message and transfer type, and the next file is processed.
                            CDtDefines.Logger.LogErrorException(exception);
							CDtWorkingFolderErrorData errorData = new CDtWorkingFolderErrorData(
								exception.MetaDataFilePath               , //メタデータのパス
								exception.DocumentId                     , //プレゼンテーションファイルのDocumentID
								exception.DocumentPath                   , //プレゼンテーションファイルの相対パス
								exception._ReturnCode , //エラーコード
								exception.Message                        , //エラー内容
								exception.TransferType
							);
							o_errorDataList.Add(errorData);
						}
						catch(FileNotFoundException exception) {
                            // A missing file is only logged and produces no error entry.
                            // Exceptions of any type not caught here leave the method and discard
                            // the items gathered so far.
                            CDtDefines.Logger.LogErrorException(exception);
						}
					}
				}
				return workingFolderItemList;
			}
			finally {
	            CDtDefines.Logger.LogFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName("GetItemList"));
			}
        }

//---------- elroVo2.0 Editor機能からの変更に遷移できるように修正 Start
        /// <summary>
        /// Gets working folder item by item path.
        /// </summary>
        /// <param name="i_workingFolderItem">WorkingFolder IO Helper item.</param>
        /// <param name="i_thumbnailsRequest">Thumbnail acquisition requirements.</param>
        /// <param name="isSyncHasAnnotationAndTotalPages">flag(check and set has annotation and total pages).</param>
        /// <returns>Working folder item.</returns>
        /// <version>elroVo1.0</version>
        [CLSCompliant(false)]
        public static CDtWorkingFolderItem GetItem(CDtWorkingFolderItem i_workingFolderItem, CDtThumbnailsRequest i_thumbnailsRequest, bool isSyncHasAnnotationAndTotalPages)
        {
            // Thin public entry to the core; the flag decides whether annotation presence and
            // total pages are checked and set on the loaded item.
            return CDtWorkingFolderIOHelperCore.GetItemCore(i_workingFolderItem, i_thumbnailsRequest, isSyncHasAnnotationAndTotalPages);
        }
//---------- elroVo2.0 Editor機能からの変更に遷移できるように修正 End

        /// <summary>
        /// Gets Item properties.
        /// </summary>
        /// <param name="i_workingFolderItem">WorkingFolder IO Helper item.</param>
        /// <param name="i_thumbnailsRequest">Thumbnail acquisition requirements.</param>
        /// <returns>Item properties.</returns>
        /// <version>elroVo1.0</version>
        [CLSCompliant(false)]
        public static IList<CDtItemProperty> GetItemProperties(
            CDtWorkingFolderItem i_workingFolderItem,
            CDtThumbnailsRequest i_thumbnailsRequest
        ) {
            // Reloads the item with the flag false, then returns a new list with all basic
            // properties first, followed by the extended ones.
            try {
                CDtDefines.Logger.LogFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName("GetItemProperties"));

//---------- elroVo2.0 Editor機能からの変更に遷移できるように修正 Start     
                CDtWorkingFolderItem workingFolderItem = GetItem(i_workingFolderItem, i_thumbnailsRequest, false);
//---------- elroVo2.0 Editor機能からの変更に遷移できるように修正 End                

                return new List<CDtItemProperty>(workingFolderItem.BasicProperties.Concat(workingFolderItem.ExtendProperties));
            }
            finally {
	            CDtDefines.Logger.LogFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName("GetItemProperties"));
            }
        }

//----------Common対応 start----------
        /// <summary>
        /// Update item properties.
        /// </summary>
        /// <param name="i_workingFolderItem">WorkingFolder IO Helper item.</param>
        /// <param name="i_properties">Item properties.</param>
        [CLSCompliant(false)]
		public static void UpdateItemProperties(
			CDtWorkingFolderItem    i_workingFolderItem,
			IList<CDtItemProperty>  i_properties
		) {
			// These are declared before the try so the catch block can see whether a file move
			// took place and where to move it back.
			bool   isRenamed             = false;
			string sourceDocumentPath    = null;
			string destDocumentPath      = null;
			CDtMetaDataInfo metaDataInfo = null;
				
			// Step order: argument check, restriction check, lock check, load, property conversion
			// (which may move the document file), apply, save. The file move happens before the
			// save, so a failed save triggers the rollback in the catch.
			try {
				CDtDefines.Logger.LogFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName("UpdateItemProperties"));

				if (i_workingFolderItem == null) {
					throw new ArgumentNullException("i_workingFolderItem", "i_workingFolderItem argument is null.");
				}
				
				//Check the arguments.
				CDtWorkingFolderIOHelperCore.validateUpdatePropertiesArgument(i_properties);
				
				// Restrict処理
				CDtWorkingFolderIOHelperCore.checkRestrictUpdatePropertiesArgument(i_workingFolderItem, i_properties);

				//Check locked.
				CDtMetaDataUtility.CanSaveMetaData(i_workingFolderItem.MetaDataFilePath);

				//Load MetaData.
				metaDataInfo = CDtMetaDataUtility.LoadMetaData(i_workingFolderItem.MetaDataFilePath);

				//Update properties.
				IList<CDtItemProperty> properties = settingProperty(
					i_workingFolderItem ,
					ref i_properties    ,
					ref isRenamed       ,
					ref sourceDocumentPath         ,
					ref destDocumentPath
				);
				// Applies the converted list, in which Name and FileExtension have been replaced
				// by the rename properties from the core.
				CDtWorkingFolderIOHelperCore.setProperties(metaDataInfo, properties);

				//Save MetaData.
				CDtMetaDataUtility.SaveMetaData(metaDataInfo);
				
			}
			catch (Exception exception) {
				//----------Mantis:6065 対応 start----------
				if (isRenamed) { //If rename process is executed, processing to restore it. 
					// Moves the document back from the new path to the old one. A failed rollback
					// is logged and swallowed so that the original exception is the one handled
					// below.
					try {
						CDtWorkingFolderIOHelperCore.fileMoveWrapper(destDocumentPath, sourceDocumentPath);
					}
					catch (Exception ex) {
						CDtDefines.Logger.LogErrorException(ex);
					}
				}
				// A lock-related failure is rethrown as CDtWorkingFolderItemLockedException with
				// "MMC" and 201 and the original exception as its inner exception; every other
				// exception is rethrown as is.
				if (
                    CDtMetaDataUtility.CheckFileLockedException(exception)
				) {
					// The item can be null here only when the first argument check threw;
					// ValidateArgument is then called before the message reads MetaDataFilePath.
					if (i_workingFolderItem == null) {
						i_workingFolderItem = CDtBrowserUtility.ValidateArgument<CDtWorkingFolderItem>(i_workingFolderItem, "i_workingFolderItem");
					}
					throw new CDtWorkingFolderItemLockedException(
						"The MetaData is locked. MetaDataFilePath=" + i_workingFolderItem.MetaDataFilePath, 
						exception,
						"MMC",
						201
					);
				}
				//----------Mantis:6065 対応 end----------
				else {
					// A bare rethrow keeps the original stack trace.
					throw;
				}
			}
			finally {
				CDtDefines.Logger.LogFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName("UpdateItemProperties"));
			}
		}
//----------Common対応 end----------

        //----------Mantis:6065 対応 start----------
		private static IList<CDtItemProperty> settingProperty(
			CDtWorkingFolderItem    i_workingFolderItem,
			ref IList<CDtItemProperty>  i_properties,
			ref bool   o_isRenamed,
			ref string o_sourceDocumentPath,
			ref string o_destDocumentPath
		) {
            // Holds the basic Name and FileExtension properties apart from the rest; if either
            // occurs twice, the later one is kept.
            CDtItemProperty name_Properties = null;
			CDtItemProperty extension_Properties = null;
			//--------- Common対応 start--------
			IList<CDtItemProperty> returnProperties = new List<CDtItemProperty>();
			
			// A null list goes to ValidateArgument instead of being iterated.
			if (i_properties == null) {
					i_properties = CDtBrowserUtility.ValidateArgument<IList<CDtItemProperty>>(i_properties, "i_properties");
			}
			//--------- Common対応 end--------
			
			foreach(CDtItemProperty property in i_properties) {
                // Basic Name and FileExtension are not passed through directly; they drive the
                // rename step after the loop. All other basic properties are returned unchanged.
                if (DtItemProprtyType.BASIC_ITEM_PROPERTY.Equals(property.ItemProprtyTypeELROVO)) {
				    if ("Selnevel.elroVo.Name".Equals(property.Item, StringComparison.OrdinalIgnoreCase)){
                        name_Properties = property;
                    }
					else if ("Selnevel.elroVo.FileExtension".Equals(property.Item, StringComparison.OrdinalIgnoreCase)) {
						extension_Properties = property;
					}
					else {
						returnProperties.Add(property);
					}
				}
//---------- elroVo4.0 編集機能統合開発対応 Start
                else if (DtItemProprtyType.EXTENSION_ITEM_PROPERTY.Equals(property.ItemProprtyTypeELROVO)) {
				    // MemoColor is converted from a Color to a string "#AARRGGBB"; for example
				    // A=255, R=16, G=32, B=48 gives "#FF102030". With a null or empty value the
				    // clone keeps no value. A non-empty value is cast to System.Drawing.Color, so
				    // it must hold one.
				    if ("Selnevel.elroVo.MemoColor".Equals(property.Item, StringComparison.OrdinalIgnoreCase)){
                        CDtItemProperty newMemoColorProperty = property.CloneExceptValue();
                        newMemoColorProperty.Format = typeof(string);
                        newMemoColorProperty.TextType = DtTextType.String;
                        if(property.Value != null && !string.IsNullOrEmpty(property.Value.ToString())) {
                            Color color = (Color)property.Value;
                            newMemoColorProperty.Value = string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", color.A, color.R, color.G, color.B);
                        }
                        returnProperties.Add(newMemoColorProperty);
                    }
					else if ("Selnevel.elroVo.TotalPages".Equals(property.Item, StringComparison.OrdinalIgnoreCase)) {
						// TotalPages is copied with its format changed to double and its value
						// left as it is.
						CDtItemProperty newProperty = property.CloneExceptValue();
						newProperty.Format = typeof(double);
						newProperty.Value = property.Value;
						returnProperties.Add(newProperty);
					} else {
						returnProperties.Add(property);
					}
				}
//---------- elroVo4.0 編集機能統合開発対応 End                
				else {
                    // Properties of any other type pass through unchanged.
                    returnProperties.Add(property);
                }
			}
			
			// Either property alone is enough to trigger a rename; the core builds the resulting
			// properties from the item and whichever of the two was given.
			if ((name_Properties != null) || (extension_Properties != null)) {
				CDtItemProperty documentPathProperty = null;
//--------- elroVo4.0 File name characters cause a problem対応 Start--------
				foreach (CDtItemProperty property in CDtWorkingFolderIOHelperCore.getRenameProperty(i_workingFolderItem, name_Properties, extension_Properties)) {
//--------- elroVo4.0 File name characters cause a problem対応 End--------
//----------Common対応 start----------
					returnProperties.Add(property);
					// The basic DocumentPath property among the rename properties shows that the
					// document file itself has to move.
					if (DtItemProprtyType.BASIC_ITEM_PROPERTY.Equals(property.ItemProprtyTypeELROVO) &&
						"DocumentPath".Equals(property.Item, StringComparison.OrdinalIgnoreCase)) {
						documentPathProperty = property;
					}
                }
				// Without a DocumentPath property no file is moved and o_isRenamed stays false.
				if (documentPathProperty != null) {
					//Move the file.
					string workingFolderPath = CDtWorkingFolderConstants.GetWorkingFolderPath();
					if (string.IsNullOrEmpty(workingFolderPath)) {
						throw new DirectoryNotFoundException("workingFolderPath is null or empty.");
					}
                    // The source path is set before the lock check. If that check throws,
                    // o_isRenamed is still false, so the caller will not try to move anything
                    // back.
                    o_sourceDocumentPath = i_workingFolderItem.DocumentFilePath;
					CDtWorkingFolderIOHelperCore.checkLocked(o_sourceDocumentPath);

					string relativeDocumentPath = CDtMetaDataInfo.ConvertItemPropertyValueToString(documentPathProperty.Value);
					// The new full path is the working folder path joined with the relative path
					// taken from the property value.
					o_destDocumentPath = CDtMetaDataUtility.ConvertRelativePathToFullPath(workingFolderPath, relativeDocumentPath);
       				CDtWorkingFolderIOHelperCore.fileMoveWrapper(o_sourceDocumentPath, o_destDocumentPath);

					// Set only after the move succeeds, so a rollback is attempted only for a move
					// that actually happened.
					o_isRenamed = true;
//----------Common対応 end----------
				}
			}
//--------- elroVo4.0 Common対応 Start--------
			return returnProperties;
//--------- elroVo4.0 Common対応 End--------
		}
        //----------Mantis:6065 対応 end----------

        /// <summary>
        /// Delete item.
        /// </summary>
        /// <param name="i_workingFolderItem">WorkingFolder IO Helper item.</param>
        /// <version>elroVo1.0</version>
		public static void Delete(CDtWorkingFolderItem i_workingFolderItem) {
			//----------Mantis:5151 対応 start----------
			try {
				CDtDefines.Logger.LogFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName("Delete"));

				// A null item goes to ValidateArgument before anything else is done.
				if (i_workingFolderItem == null) {
					i_workingFolderItem = CDtBrowserUtility.ValidateArgument<CDtWorkingFolderItem>(i_workingFolderItem, "i_workingFolderItem");
				}
				// Deleting is refused when no working folder path is configured.
				if (string.IsNullOrEmpty(CDtWorkingFolderConstants.GetWorkingFolderPath())) {
					throw new DirectoryNotFoundException("WorkingFolderPath is null or empty.");
				}

				//Check the metaData files.
				CDtWorkingFolderIOHelperCore.canDelete(i_workingFolderItem);

				//Check locked.
				CDtWorkingFolderIOHelperCore.checkLocked(i_workingFolderItem.DocumentFilePath);
				
				//Delete files.
				CDtWorkingFolderIOHelperCore.delete(i_workingFolderItem);
//----------接続トレイ対応 start----------
				if(i_workingFolderItem.TransferType.Equals(DtTransferType.UStoW)){
					// For UStoW items the parent directory of the document is removed as well, but
					// only when IsWorkingFolderPath accepts it. A non-recursive Directory.Delete
					// throws on a non-empty directory; that and any other failure here are logged
					// and ignored, so the item itself still counts as deleted.
					try{
						string parentDirPath = Path.GetDirectoryName(i_workingFolderItem.DocumentFilePath);
						if(
							CDtWorkingFolderConstants.IsWorkingFolderPath(parentDirPath, false)
						){
							CDtDefines.Logger.LogComment(LOG_COMMENT_15, "CDtWorkingFolderIOHelper:Delete {0} at {1}", parentDirPath, CLASS_NAME + "." + CIwLogger.GetMethodName("Delete"));
							Directory.Delete(parentDirPath, false);
						}
					}
					catch(Exception ex){
						CDtDefines.Logger.LogErrorException(ex);
					}
				}
//----------接続トレイ対応 end----------
			}
			finally {
				CDtDefines.Logger.LogFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName("Delete"));
			}
     		//----------Mantis:5151 対応 end----------
        }
        
//---------- Common対応 start ----------
        /// <summary>
        /// WorkingFolder用の更新
        /// </summary>
        /// <param name="i_workingFolderItem">WorkingFolder IO Helper item.</param>
        /// <param name="i_properties">Item properties.</param>
        /// <param name="i_logicViewModel">Logic view model.</param>
        [CLSCompliant(false)]
		public static void WorkingFolderUpdateItemProperties(
			CDtWorkingFolderItem    i_workingFolderItem,
			IList<CDtItemProperty>  i_properties,
            CDtLogicViewModel       i_logicViewModel
		) {
		    // リトライ処理
            CDtWorkingFolderIOHelperCore.Retry(delegate {
				// The core Retry receives the update as a delegate together with the logic view
				// model.
				UpdateItemProperties(i_workingFolderItem, i_properties);
			}, i_logicViewModel);
            
		}
        /// <summary>
        /// WorkingFolder用の削除
        /// </summary>
        /// <param name="i_workingFolderItem">WorkingFolder IO Helper item.</param>
        /// <param name="i_logicViewModel">Logic view model.</param>
		public static void WorkingFolderDelete(
			CDtWorkingFolderItem    i_workingFolderItem,
            CDtLogicViewModel       i_logicViewModel
		) {
		    // リトライ処理		
            CDtWorkingFolderIOHelperCore.Retry(delegate {
				// Same retry wrapping as the update, applied to Delete.
				Delete(i_workingFolderItem);
			}, i_logicViewModel);
		}
//---------- Common対応 end ----------
    }
}
