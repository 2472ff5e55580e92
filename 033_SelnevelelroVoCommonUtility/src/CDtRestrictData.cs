/*
 * Loads character and length restrictions from an XML string and checks folder names, file names,
 * search condition names, document titles, version comments, extended properties and full
 * locations against them. The constructor parses the XML once. loadCabinetRestrictToXmlNode picks
 * the relevant elements under the single rule list. loadCabinetRestrict turns each one into a
 * CDtPropertyRules, or falls back to the shared defaults from CDtDefaultRestrictDataManager, and
 * the url length value goes into m_locationMaxLength. The check methods delegate to private checks
 * that throw typed exceptions on a violation, and they log and rethrow anything thrown.
 * isMaxLengthOver and IsExceededLocationLength both measure a location by its URI local path when
 * it parses as a URI, and both replace a negative location limit with Int32.MaxValue in the shared
 * field.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;
using System.Xml.XPath;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Common.Utility {
    /// <summary>
    /// Restrict データクラス
    /// </summary>
	public class CDtRestrictData {
		/// <summary>
		/// The check methods write their start, end, warning and exception records through this
		/// logger.
		/// </summary>
		private CIwLogger m_logger = CIwLogManager.GetLogger("Utilities.Restrict");

		#region "定数定義"

		// フォルダ・ファイルの場所（パス）文字数の上限
		private const int PATH_LIMIT_LENGTH_NEWDM = Int32.MaxValue;

		// フォルダ・ファイルの場所（パス）文字数の上限
		private const int PATH_LIMIT_LENGTH_LOCALCABINET = Int32.MaxValue;

		// フォルダ・ファイル名文字数の上限
		private const int NAME_LIMIT_LENGTH_NEWDM = Int32.MaxValue;

		// ドキュメントのタイトル文字数の上限
		private const int DOCUMENT_TITLE_LIMIT_LENGTH = Int32.MaxValue;

		// パブリッシュ/チェックイン コメントの最大文字数の上限
		private const int DOCUMENT_VERSION_COMMENT_LIMIT_LENGTH = Int32.MaxValue;

		#endregion

		#region "メンバ変数宣言"

		// 場所の最大長
		private int m_locationMaxLength = 0; 
		// フォルダ名 文字使用制限
		private CDtPropertyRules m_folderNameRules = null;
		// ファイル名 文字使用制限
		private CDtPropertyRules m_fileNameRules = null;
		// 検索条件名 文字使用制限
		private CDtPropertyRules m_searchConditionNameRules = null;
		// ドキュメントのタイトル 文字使用制限
		private CDtPropertyRules m_documentTitleRules = null;
		// パブリッシュ・チェックイン コメント 文字使用制限
		private CDtPropertyRules m_documentVersionCommentRules = null;
		// プロパティの文字使用制限
		private CDtIndexPropertyRules m_documentIndexPropertyRules = null;
        #endregion

        #region "パブリック・プロパティー"
        /// <summary>
        /// Holds the current limit, which can change after construction: IsExceededLocationLength
        /// and isMaxLengthOver overwrite a negative value with Int32.MaxValue.
        /// </summary>
        public int LocationMaxLength {
            get { return m_locationMaxLength; }
        }

        /// <summary>
        /// This is either built from the folder name element of the XML or is the default manager's
        /// own FolderNameRules object, and the checks use the same instance that is returned here.
        /// </summary>
        public CDtPropertyRules FolderNameRules {
            get { return m_folderNameRules; }
        }
           
        public CDtPropertyRules FileNameRules {
            get { return m_fileNameRules; }
        }

        public CDtPropertyRules SearchConditionNameRules {
            get { return m_searchConditionNameRules; }
        }

        public CDtPropertyRules DocumentTitleRules {
            get { return m_documentTitleRules; }
        }

        public CDtPropertyRules DocumentVersionCommentRules {
            get { return m_documentVersionCommentRules; }
        }

        /// <summary>
        /// Null when the rule list has no index element; DocumentTitleCheck and ExtendPropertyCheck
        /// test for that before using it.
        /// </summary>
        public CDtIndexPropertyRules DocumentIndexPropertyRules {
            get { return m_documentIndexPropertyRules; }
        }
		#endregion


        /// <summary>
        /// コンストラクタ
        /// XMLからRestrictを作成
        /// </summary>
        /// <param name="i_nameRestrict">Restrict XML</param>
        public CDtRestrictData(string i_nameRestrict) {
            // The limit is set before parsing, so it stays Int32.MaxValue unless the XML supplies
            // url/length.max; only a negative parsed value brings in the default manager's limit.
            // Malformed XML makes LoadXml throw XmlException out of the constructor, and finally
            // still writes the end record.
            try {
                m_logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
                m_locationMaxLength = PATH_LIMIT_LENGTH_LOCALCABINET;
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(i_nameRestrict);
                loadCabinetRestrict(doc);
            } finally {
                m_logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }
		
		/// <summary>
		/// コンストラクタ
		/// XMLからRestrictを作成
		/// </summary>
		/// <param name="i_nameRestrict">Restrict XML</param>
        public CDtRestrictData(IXPathNavigable i_nameRestrict) :
            this(i_nameRestrict.CreateNavigator().OuterXml) {
        }

		#region "フォルダ名・ファイル名の文字制限"

        // フォルダ名のチェック
        public void FolderNameCheck(string i_fullPath) {
            // Exceptions are logged and rethrown unchanged, so an ArgumentException from the
            // character check reaches the caller already turned into CDtInvalidPartStringException
            // by folderRestrictionCheck.
            try {
                m_logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("FolderNameCheck"));
                folderRestrictionCheck(i_fullPath);
            } catch (Exception e) {
                m_logger.LogErrorException(e);
                throw;
            } finally {
                m_logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("FolderNameCheck"));
            }
        }

        // ファイル名のチェック
        public void FileNameCheck(string i_fullPath) {
            // Unlike the folder path, the file path is not trimmed of trailing separators, so a
            // path ending in a separator gives an empty name to the checks.
            try {
                m_logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("FileNameCheck"));
                fileRestrictionCheck(i_fullPath);
            } catch (Exception e) {
                m_logger.LogErrorException(e);
                throw;
            } finally {
                m_logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("FileNameCheck"));
            }
        }

		// 検索条件名のチェック
		public void SearchConditionNameCheck(string i_searchConditionName) {
			// Logs and rethrows whatever the name check throws, including
			// CDtTextMaxLengthOverException for an overlong name.
			try {
				m_logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("SearchConditionNameCheck"));
				searchConditionNameRestrictionCheck(i_searchConditionName);
			} catch (Exception e) {
				m_logger.LogErrorException(e);
				throw;
			} finally {
				m_logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("SearchConditionNameCheck"));
			}
		}

        // フォルダ・ファイル名のチェック
        [CLSCompliant(false)]
        public void FolderFileNameCheck(CDtItem i_item) {
            m_logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("FolderFileNameCheck"));
            // A null item is only reported as a warning, and the caller gets no exception.
            if (i_item == null) {
                m_logger.LogWarning("Error!! Param i_item null");
            } else {
                string fullPath = i_item.Location;
                try {
                    // The item's FileType selects folder or file rules; an item whose type is
                    // neither FOLDER nor FILE passes without any check.
                    if (DtItemType.FOLDER.Equals(i_item.FileType)) {
                        this.folderRestrictionCheck(fullPath);
                    }
                    if (DtItemType.FILE.Equals(i_item.FileType)) {
                        this.fileRestrictionCheck(fullPath);
                    }
                } catch (Exception e) {
                    m_logger.LogErrorException(e);
                    throw;
                } finally {
                    m_logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("FolderFileNameCheck"));
                }
            }
        }

        /// <summary>
        /// フォルダ・ファイルのLocation最大長超過チェック実行
        /// </summary>
        /// <param name="i_item">フォルダ・ファイルアイテム</param>
        /// <returns>
        ///  true  : Location最大長超過
        ///  false : Location最大長未満
        /// </returns>
        [CLSCompliant(false)]
        public bool IsExceededLocationLength(CDtItem i_item) {
            try {

                // A null item counts as not exceeding and returns false after a warning.
                if (i_item == null) {
                    m_logger.LogWarning("Error!! Param i_item null");
                    return false;
                }

                string path = null;
                // Trailing separators are dropped first, so "root/a/" and "root/a" measure the
                // same.
                string workLocation = i_item.Location.TrimEnd(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);

                // マルチバイトが存在する場合、UriFormatExceptionが発生する！！
                try {
                    path = GetLocalUriString(new Uri(workLocation)).TrimStart(Path.AltDirectorySeparatorChar);
                } catch (UriFormatException) {
                    path = workLocation;
                }

                // A negative limit means no limit and is replaced in the shared field, so
                // LocationMaxLength reads Int32.MaxValue afterward.
                if (m_locationMaxLength < 0) {
                    m_locationMaxLength = PATH_LIMIT_LENGTH_LOCALCABINET;
                }

                // 最大長超過？
                if (m_locationMaxLength < path.Length) {
                    return true;
                } else {
                    return false;
                }

            } catch (Exception e) {
                // Exceptions such as one from a null Location are logged and rethrown; this method
                // writes no start or end record.
                m_logger.LogErrorException(e);
                throw;
            }
        }

        public void DocumentTitleCheck(string i_documentTitle) {
            try {
                m_logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("DocumentTitleCheck"));
                // A null title is accepted after a warning, not rejected.
                if (i_documentTitle == null) {
                    m_logger.LogWarning("Error!! Param i_documentTitle null");
                    return;
                }

                // The return value is not used, so only an exception from the character check
                // stops the title check.
                m_documentTitleRules.CanUseCharacterWithoutExtension(i_documentTitle);

                int restrictTitleMaxLength = m_documentTitleRules.MaxLength;
                // A title limit of zero or less defers to the index property rules when present:
                // title MaxLength 0 with index MaxLength 50 makes a 60-character title throw
                // CDtTextMaxLengthOverException carrying 50.
                if (restrictTitleMaxLength <= 0 && m_documentIndexPropertyRules != null) {
                    restrictTitleMaxLength = m_documentIndexPropertyRules.MaxLength;
                }

                // A limit that is still negative means unlimited.
                if (0 > restrictTitleMaxLength) {
                    restrictTitleMaxLength = int.MaxValue;
                }

                // A limit of exactly zero turns the length check off here, unlike the version
                // comment and search condition checks, where zero rejects any non-empty text.
                if (restrictTitleMaxLength != 0 && restrictTitleMaxLength < i_documentTitle.Length) {

                    CDtTextMaxLengthOverException ex = new CDtTextMaxLengthOverException("The length of this document title is over the max length.");
                    ex.DocumentTitleMaxLength = restrictTitleMaxLength;
                    throw ex;
                }
            } catch (Exception e) {
                m_logger.LogErrorException(e);
                throw;
            } finally {
                m_logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("DocumentTitleCheck"));
            }
        }

        public void DocumentVersionCommentCheck(string i_versionComment) {
            try {
                m_logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("DocumentVersionCommentCheck"));
                if (i_versionComment == null) {
                    m_logger.LogWarning("Error!! Param i_versionComment null");
                    return;
                }

                // As with titles, only an exception from the character check stops processing.
                m_documentVersionCommentRules.CanUseCharacterWithoutExtension(i_versionComment);

                int restrictVersionCommentMaxLength = m_documentVersionCommentRules.MaxLength;
                // Negative means unlimited; zero is kept, so any non-empty comment then exceeds
                // it.
                if (0 > restrictVersionCommentMaxLength) {
                    restrictVersionCommentMaxLength = int.MaxValue;
                }

                // Length is measured on the string ReplaceNewLine returns, not on the raw comment,
                // so that method decides how line breaks count.
                string path = m_documentVersionCommentRules.ReplaceNewLine(i_versionComment);
                if (restrictVersionCommentMaxLength < path.Length) {
                    CDtTextMaxLengthOverException ex = new CDtTextMaxLengthOverException("The length of this version comment is over the max length.");
                    ex.VersionCommentMaxLength = restrictVersionCommentMaxLength;
                    throw ex;
                }
            } catch (Exception e) {
                m_logger.LogErrorException(e);
                throw;
            } finally {
                m_logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("DocumentVersionCommentCheck"));
            }
        }

        /// <summary>
        /// The whole list goes to the index rules in one call; with no index rules, any extended
        /// properties pass.
        /// </summary>
        public void ExtendPropertyCheck(IList<CDtItemProperty> extendProperties) {
            try {
                m_logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("ExtendPropertyCheck"));
                // Without an index section there are no index rules to check against.
                if (m_documentIndexPropertyRules != null) {
                    m_documentIndexPropertyRules.canUseExtendProperty(extendProperties);
                }
            } catch (Exception e) {
                m_logger.LogErrorException(e);
                throw;
            } finally {
                m_logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("ExtendPropertyCheck"));
            }
        }
                

        #endregion

        #region "private メソッド"

        /// <summary>
        /// Trailing separators are trimmed so the last path segment becomes the name: "root/a/b/"
        /// gives "b" rather than an empty string. The trimmed path, not the original, goes on to
        /// the length checks.
        /// </summary>
        private void folderRestrictionCheck(string i_fullPath) {
			try {
				m_logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("folderRestrictionCheck"));
				// 末尾の'/'、',\'は不要なので事前に削除しておく
				i_fullPath = i_fullPath.TrimEnd(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
				// Location から フォルダ名を取得
				string folderName = Path.GetFileName(i_fullPath);
				// 文字使用制限チェック
				m_folderNameRules.CanUseCharacterWithoutExtension(folderName);

                // Folder mode checks the whole name, dots included, against the name limit and
                // splits off no extension.
                isMaxLengthOver(i_fullPath, true);
            } catch (ArgumentException e) {
                m_logger.LogErrorException(e);

                // Any ArgumentException from the checks above is replaced by
                // CDtInvalidPartStringException, which lists the forbidden characters that are not
                // control characters, joined with no separator: part strings "\t", "*", "?" give
                // "*?".
                string invalidChars = string.Empty;
                // PartCheckStrings already leaves out entries that do not survive the
                // default-encoding round trip. Each remaining entry must be a single character,
                // because Convert.ToChar otherwise throws FormatException.
                foreach (string s in m_folderNameRules.CharCheckData.PartCheckStrings) {
                    char c = Convert.ToChar(s, Thread.CurrentThread.CurrentCulture);
                    if (!Char.IsControl(c)) {
                        invalidChars = invalidChars + string.Empty + s;
                    }
                }

                // The ArgumentException is only logged; it is not attached to the new exception.
                throw new CDtInvalidPartStringException(invalidChars);
			} finally {
				m_logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("folderRestrictionCheck"));
			}
		}

		/// <summary>
		/// The final segment is taken as the file name with its dots kept, and it is checked with
		/// CanUseCharacter rather than the without-extension variant. No exception translation
		/// happens here, so exceptions pass unchanged to the public caller.
		/// </summary>
		private void fileRestrictionCheck(string i_fullPath) {
			try {
				m_logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("fileRestrictionCheck"));

				// Location から ファイル名を取得
				string fileName = Path.GetFileName(i_fullPath);
				// 文字使用制限チェック
				m_fileNameRules.CanUseCharacter(fileName);

                // File mode splits off the extension so that name and extension limits are checked
                // separately.
                isMaxLengthOver(i_fullPath, false);
			} finally {
				m_logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("fileRestrictionCheck"));
			}
		}

		/// <summary>
		/// 検索条件名の入力チェック処理
		/// </summary>
		/// <param name="i_searchConditionName">検索条件名</param>
		private void searchConditionNameRestrictionCheck(string i_searchConditionName) {
			try {
				m_logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("searchConditionNameRestrictionCheck"));

				m_searchConditionNameRules.CanUseCharacter(i_searchConditionName);

				// 最大文字数チェック
				int maxLength = m_searchConditionNameRules.MaxLength;
				// Negative means unlimited; zero is kept, so any non-empty name is rejected.
				if (0 > maxLength) {
					maxLength = int.MaxValue;
				}
				// With maxLength 30, a 31-character name throws with SearchConditionNameMaxLength
				// set to 30.
				if (maxLength < i_searchConditionName.Length) {

					CDtTextMaxLengthOverException ex = new CDtTextMaxLengthOverException("The length of this search condition name is over the max length.");
					ex.SearchConditionNameMaxLength = maxLength;
					throw ex;
				}
			} finally {
				m_logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("searchConditionNameRestrictionCheck"));
			}
		}

		#endregion

		#region "Restrict入力データ取得用メソッド"

		/// <summary>
		/// Each missing node falls back to the shared default, so a rule field holds either a new
		/// object or the default manager's own instance. Folder, file and search condition rules
		/// are built with true, and title and comment rules with false.
		/// </summary>
		private void loadCabinetRestrict(XmlDocument i_xmlDocument) {
			XmlNode folderNameNode = null;
			XmlNode fileNameNode = null;
			XmlNode searchConditionNameNode = null;
			XmlNode documentTitleNode = null;
			XmlNode versionCommentNode = null;
			XmlNode indexNode = null;

			//Restrictファイルの読込
			loadCabinetRestrictToXmlNode(i_xmlDocument, ref folderNameNode, ref fileNameNode, ref searchConditionNameNode, ref documentTitleNode, ref versionCommentNode, ref indexNode);

			//場所の最大長
			if (m_locationMaxLength < 0) {
				// Reached only when the XML supplied a negative length.max, because the
				// constructor starts the field at Int32.MaxValue.
				m_locationMaxLength = CDtDefaultRestrictDataManager.Instance.LocationMaxLength;
			}

			//Restrictの文字可否チェックルール生成
			if (null != folderNameNode) {
				m_folderNameRules = new CDtPropertyRules(folderNameNode, true);
			} else {
				m_folderNameRules = CDtDefaultRestrictDataManager.Instance.FolderNameRules;
			}

			if (null != fileNameNode) {
				m_fileNameRules = new CDtPropertyRules(fileNameNode, true);
			} else {
				m_fileNameRules = CDtDefaultRestrictDataManager.Instance.FileNameRules;
			}

			if (null != searchConditionNameNode) {
				m_searchConditionNameRules = new CDtPropertyRules(searchConditionNameNode, true);
			} else {
				m_searchConditionNameRules = CDtDefaultRestrictDataManager.Instance.SearchConditionNameRules;
			}
			if (null != documentTitleNode) 
			{
                m_documentTitleRules = new CDtPropertyRules(documentTitleNode, false);
			} else {
                m_documentTitleRules = CDtDefaultRestrictDataManager.Instance.DocumentTitleRules;
			}
			if (null != versionCommentNode) 
			{
                m_documentVersionCommentRules = new CDtPropertyRules(versionCommentNode, false);
			} else {
                m_documentVersionCommentRules = CDtDefaultRestrictDataManager.Instance.DocumentVersionCommentRules;
			}

			//Restrictの指定チェックルール生成
			if (null != indexNode) {
                // Index rules come only from the XML, with no default fallback, and are created
                // with the invariant culture.
                m_documentIndexPropertyRules = new CDtIndexPropertyRules(CultureInfo.InvariantCulture);
                m_documentIndexPropertyRules.LoadRestrictXmlFile(indexNode);
			}
		}

		/// <summary>
		/// Elements are matched by exact, case-sensitive name, and when an element is repeated the
		/// last one wins. Outputs that are not found keep what was passed in, which is null from
		/// loadCabinetRestrict.
		/// </summary>
		private void loadCabinetRestrictToXmlNode(XmlDocument i_xmlDocument, ref XmlNode o_folderNameNode, ref XmlNode o_fileNameNode, ref XmlNode o_searchConditionNameNode, ref XmlNode o_documentTitleNode, ref XmlNode o_versionCommentNode, ref XmlNode o_indexNode) {

			if (null != i_xmlDocument) {
                
                // ドキュメントルート
                XmlElement docElement = i_xmlDocument.DocumentElement;
                // The root must have exactly one child node, which is taken as the rule list; any
                // other child node, such as a comment, makes the count differ, so nothing is read
                // and every rule falls back to defaults.
                if (docElement.ChildNodes.Count != 1) {
                    return;
                }

                // rule_list
                XmlNode ruleList = docElement.ChildNodes[0];

                XmlNode folderNode = null;
                XmlNode fileNode = null;
                XmlNode searchConditionNode = null;

                foreach (XmlNode ruleListNodes in ruleList.ChildNodes) {
                    // rule_list配下のnodeの判別
                    if ("url".Equals(ruleListNodes.Name) &&
                        ruleListNodes.ChildNodes.Count == 1) {

                        // url / max_length
                        XmlNode maxLengthNode = ruleListNodes.FirstChild;
                        // Only a url element with a single length.max child, which itself has a
                        // single child, is read. Its Value is parsed in the current culture, so
                        // non-numeric text throws FormatException out of the constructor; a url
                        // element of any other shape leaves the limit untouched.
                        if (
                            "length.max".Equals(maxLengthNode.Name) &&
                            maxLengthNode.ChildNodes.Count == 1) {

                            XmlNode maxLenNodes = maxLengthNode.FirstChild;
                            m_locationMaxLength =
                                Convert.ToInt32(
                                    maxLenNodes.Value,
                                    Thread.CurrentThread.CurrentCulture);
                        }

                    } else if ("folder".Equals(ruleListNodes.Name)) {
                        folderNode = ruleListNodes;

                    } else if ("document".Equals(ruleListNodes.Name)) {
                        fileNode = ruleListNodes;

                    } else if ("searchCondition".Equals(ruleListNodes.Name)) {
                        searchConditionNode = ruleListNodes;
                    } else if ("index".Equals(ruleListNodes.Name)) {
                        // The index node is output directly, while the folder, document and search
                        // condition nodes are searched further below.
                        o_indexNode = ruleListNodes;
                    }
                }

                // フォルダ
                if (null != folderNode) {
                    loadFolderRestrictToXmlNode(folderNode, ref o_folderNameNode);
                }

                // ファイル
                if (null != fileNode) {
                    loadFileRestrictToXmlNode(fileNode, ref o_fileNameNode, ref o_documentTitleNode, ref o_versionCommentNode);
                }
                
                // 検索条件
                if (null != searchConditionNode) {
                    loadSearchConditionRestrictToXmlNode(searchConditionNode, ref o_searchConditionNameNode);
                }
            }
        }
					
        /// <summary>
        /// Picks the name, title and version.comment children of the document element; if one is
        /// repeated, the last wins.
        /// </summary>
        private void loadFileRestrictToXmlNode(XmlNode i_fileNode, ref XmlNode o_fileNameNode, ref XmlNode o_documentTitleNode, ref XmlNode o_versionCommentNode) 
        {
            // ファイルが存在する場合は、サブノード配下を探索する
			if (null != i_fileNode &&
				null != i_fileNode.ChildNodes) {
					
				foreach (XmlNode fileNodes in i_fileNode.ChildNodes) {

					if ("name".Equals(fileNodes.Name)) {
						o_fileNameNode = fileNodes;
					} else if ("title".Equals(fileNodes.Name)) {
						o_documentTitleNode = fileNodes;
					} else if ("version.comment".Equals(fileNodes.Name)) {
						o_versionCommentNode = fileNodes;
					}
				}
			}
        }

		private void loadSearchConditionRestrictToXmlNode(XmlNode i_searchConditionNode, ref XmlNode o_searchConditionNameNode) {
			// 検索条件ノードが存在する場合は、サブノード配下を探索する
			if (null != i_searchConditionNode &&
				null != i_searchConditionNode.ChildNodes) {
					
				foreach (XmlNode searchConditionNodes in i_searchConditionNode.ChildNodes) {

					if ("name".Equals(searchConditionNodes.Name)) {
						o_searchConditionNameNode = searchConditionNodes;
					}
				}
			}
		}

		/// <summary>
		/// フォルダ要素->フォルダ名・ファイル名を取得
		/// </summary>
		/// <param name="i_folderNode">ノードオブジェクト</param>
		/// <param name="o_folderNameNode">フォルダ名ノードオブジェクト</param>
		private void loadFolderRestrictToXmlNode(XmlNode i_folderNode, ref XmlNode o_folderNameNode) {
			// フォルダ要素が存在する場合は、サブノード配下を探索する
			if (null != i_folderNode &&
				null != i_folderNode.ChildNodes) {
					
				// The last name child wins.
				foreach (XmlNode folderNodes in i_folderNode.ChildNodes) {

					if ("name".Equals(folderNodes.Name)) {
						o_folderNameNode = folderNodes;
					}
				}
			}
		}

        /// <summary>
        /// Throws rather than returning a result. The checks run in order (whole name, name without
        /// extension, extension, then full location), and the first failure throws.
        /// </summary>
        private void isMaxLengthOver(string i_fullPath, bool i_isFolder) {
            string fileOrFolderName = Path.GetFileName(i_fullPath);
            string fileOrFolderNameWithoutExt = string.Empty;
            string ext = string.Empty;
            string path = string.Empty;
            string idMessage = string.Empty;
            int maxLength = 0;

            CDtPropertyRules fileOrFolderRules = null;
            // Folders keep the whole name, so "v1.2" is measured as four characters with no
            // extension. Files split "report.docx" into "report" and ".docx", and
            // Path.GetExtension counts the dot.
            if (i_isFolder) {
                fileOrFolderRules = m_folderNameRules;
                idMessage = "folder";
                fileOrFolderNameWithoutExt = fileOrFolderName;
            } else {
                fileOrFolderRules = m_fileNameRules;
                idMessage = "file";
                fileOrFolderNameWithoutExt = Path.GetFileNameWithoutExtension(i_fullPath);
                ext = Path.GetExtension(i_fullPath);
            }

            // A negative MaxLength means unlimited; zero rejects any non-empty name.
            if (fileOrFolderRules.MaxLength < 0) {
                maxLength = int.MaxValue;
            } else {
                maxLength = fileOrFolderRules.MaxLength;
            }

            // 最大長チェック
            if (maxLength < fileOrFolderName.Length) {
                CDtTextMaxLengthOverException ex =
                    new CDtTextMaxLengthOverException(string.Format(
                        CultureInfo.InvariantCulture,
                        "The length of this {0}'s name is over the max length.", idMessage));
                // Both folder and file limits are set on the exception whatever the item type, so
                // either can be read from it.
                ex.FolderNameMaxLength = m_folderNameRules.MaxLength;
                ex.FileNameMaxLength = m_fileNameRules.MaxLength;
                throw ex;
            }

            // A limit of zero or less turns these part checks off. With MaxLengthWithoutExtension
            // 5, "report.docx" fails here because "report" has 6 characters.
            if (fileOrFolderRules.MaxLengthWithoutExtension > 0 &&
                fileOrFolderRules.MaxLengthWithoutExtension <
                fileOrFolderNameWithoutExt.Length) {
                CDtNameOrExtensionMaxLengthOverException ex =
                    new CDtNameOrExtensionMaxLengthOverException(string.Format(
                        CultureInfo.InvariantCulture,
                        "The length of this {0}'s name is over the max length.", idMessage));
                ex.FolderNameMaxLength = m_folderNameRules.MaxLengthWithoutExtension;
                ex.FileNameMaxLength = m_fileNameRules.MaxLengthWithoutExtension;
                ex.ExtensionMaxLength = m_fileNameRules.MaxExtensionLength;
                throw ex;
            }

            // With MaxExtensionLength 4, ".docx" (5 characters with the dot) fails here; a folder
            // never fails this check because its extension is empty.
            if (fileOrFolderRules.MaxExtensionLength > 0 &&
                fileOrFolderRules.MaxExtensionLength < ext.Length) {

                CDtNameOrExtensionMaxLengthOverException ex =
                    new CDtNameOrExtensionMaxLengthOverException(string.Format(
                        CultureInfo.InvariantCulture,
                        "The length of this {0}'s extension is over the max length.", idMessage));
                ex.FolderNameMaxLength = m_folderNameRules.MaxLengthWithoutExtension;
                ex.FileNameMaxLength = m_fileNameRules.MaxLengthWithoutExtension;
                ex.ExtensionMaxLength = m_fileNameRules.MaxExtensionLength;
                throw ex;
            }

            // 場所の最大長チェック
            try {
                // Measured as in IsExceededLocationLength, but nothing is trimmed here; folder
                // paths arrive already trimmed and file paths do not.
                path = GetLocalUriString(new Uri(i_fullPath)).TrimStart(Path.AltDirectorySeparatorChar);
            } catch (UriFormatException) {
                path = i_fullPath;
            }

            // A negative limit becomes unlimited and is written back to the shared field.
            if (m_locationMaxLength < 0) {
                m_locationMaxLength = int.MaxValue;
            }
            // Only a strictly longer path fails; a path of equal length passes.
            if (m_locationMaxLength < path.Length) {
                CDtAddressMaxLengthOverException ex =
                    new CDtAddressMaxLengthOverException(string.Format(
                        CultureInfo.InvariantCulture,
                        "The length of this {0}'s full path is over the max length.", idMessage));
                ex.AddressMaxLength = m_locationMaxLength;
                throw ex;
            }
        }
		#endregion

        private static string GetLocalUriString(Uri i_uri) {
            if (string.IsNullOrEmpty(i_uri.Fragment)) {
                return i_uri.LocalPath;
            } else {
                //フラグメントも有る場合はフラグメントも含めたパスを取得する。
                string uriStr = i_uri.OriginalString;
                int idxFragment = uriStr.IndexOf("#", StringComparison.OrdinalIgnoreCase);
                return i_uri.LocalPath + (-1 == idxFragment ? string.Empty : uriStr.Substring(idxFragment));
            }
        }
	}
}
