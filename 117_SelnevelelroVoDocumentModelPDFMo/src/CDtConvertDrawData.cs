/*
 * Turns a page's stored draw-data XML into annotation XAML, adjusts that XAML to a PDF page's
 * MediaBox and CropBox, and builds annotation info objects from addition data. Convert reads
 * DrawData and calls getMergeAndVersionCheckedNode, which merges the newer annotation node into
 * the older one and drops unknown annotation types; Convert then writes each embedded base64 image
 * once under ImageSavePath and points the XAML's Image sources at the saved files.
 * ConvertAnnotationPosition parses the XAML into a WPF Grid on an STA thread, either inline or
 * through the application dispatcher. It then shifts, resizes or collapses each rotated annotation
 * grid according to its angle and XAML version, and serializes the result. DrawData and
 * ImageSavePath must be set before Convert, m_exception carries a parse failure from the
 * dispatcher call back to the caller, and the static Convert*AnnotationInfo methods use no
 * instance state.
 */
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
  /// <summary>
  /// 描画データ変換クラス(For PDFModelCommon)
  /// </summary>
  public class CDtConvertDrawData : IDisposable
  {
    #region Enum ------------------------------------------------------------

    /// <summary>
    /// ポイントインデックス
    /// </summary>
    private enum PointIndex
    {
      /// <summary>
      /// 開始点
      /// </summary>
      Start,
      /// <summary>
      /// 終了点
      /// </summary>
      End
    }

    #endregion Enum

    #region Delegate --------------------------------------------------------

    /// <summary>
    /// 注釈位置修正処理デリゲート
    /// </summary>
    private delegate string ConvertAnnotationPositionHandler(string xamlData, System.Windows.Rect mediaBox, System.Windows.Rect cropBox);

    #endregion Delegate

    #region Member ----------------------------------------------------------

    /// <summary>
    /// Lockオブジェクト
    /// </summary>
    private static readonly object s_oLockObject = new object();

    #region Dispose members
    /// <summary>
    /// 解放済みフラグ
    /// </summary>
    private bool m_disposed = false;
    #endregion

    /// <summary>
    /// XML draw data consumed by Convert and GetXaml. Convert rewinds it to position 0 before
    /// loading. GetXaml copies the whole buffer with ToArray, so the current position does not
    /// matter there.
    /// </summary>
    private MemoryStream m_drawData;

    /// <summary>
    /// 画像パス
    /// </summary>
    private string m_imageSavePath;

    /// <summary>
    /// ファイルバージョン
    /// </summary>
    private double m_fileVersion;

    /// <summary>
    /// 例外
    /// </summary>
    private Exception m_exception;

    /// <summary>
    /// MediaBox座標からCropBox座標の注釈保存削除バージョン値
    /// (「Ver1.1」にて注釈XAMLファイルの座標がMediaBox座標に変更された為)
    /// </summary>
    private const double s_convertMediaBoxToCropBoxVersion = 1.1;

    /// <summary>
    /// 補正を行う座標差
    /// 座標差が35.8だと小さいため、若干大きい0.5インチ分(36.7)での補正処理を行っている
    /// </summary>
    internal const double s_diffSize = 36.7;

    /// <summary>
    /// 注釈種別List
    /// </summary>
    static List<string> s_annotationTypeList = null;

    /// <summary>
    /// Released and set to null by Dispose(bool); no other method of this class touches these
    /// events.
    /// </summary>
    private System.Threading.ManualResetEvent m_STAWaitEvent = null;
    private System.Threading.ManualResetEvent m_CallThreadWaitEvent = null;

    #endregion Member

    #region Property -------------------------------------------------------

    /// <summary>
    /// 描画データ
    /// </summary>
    public MemoryStream DrawData
    {
      get { return m_drawData; }
      set { m_drawData = value; }
    }

    /// <summary>
    /// 画像保存パス
    /// </summary>
    public string ImageSavePath
    {
      get { return m_imageSavePath; }
      set { m_imageSavePath = value; }
    }

    /// <summary>
    /// ページにない画像埋め込みが入っていたかどうか
    /// </summary>
    public bool IsImagePathVanishedOnPage { get; private set; }

    /// <summary>
    /// Read by getMergeAndVersionCheckedNode. When CDtVersionDef.IsMajorUpVersion accepts it, no
    /// annotation node is produced, so both Convert and GetXaml return null.
    /// </summary>
    public string CompatibleVersion { get; set; }

    #endregion Property

    #region Method ---------------------------------------------------------

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CDtConvertDrawData()
    {
      // Captures the current XAML version once per instance; convertNewVersionXaml writes it as
      // the XamlVersion attribute onto the annotation grids it converts.
      m_fileVersion = CDtXamlExtend.XamlVersion;
    }

    /// <summary>
    /// 描画データ解析処理
    /// </summary>
    /// <returns>解析結果データ</returns>
    public string Convert()
    {
      // Every Convert call in the process serializes on the one static lock, whichever instance it
      // runs on, so two conversions never run side by side.
      lock (s_oLockObject)
      {
        XmlDocument iw_drawDataDocument = new XmlDocument();

        // データを読み込みます
        m_drawData.Position = 0;
        // Load needs well-formed XML from the start of the stream; a parse error surfaces as an
        // XmlException from Convert.
        iw_drawDataDocument.Load(m_drawData);

        // iWTicketノードをエレメントとして取得
        XmlElement iw_drawDataDocumentRoot = iw_drawDataDocument.DocumentElement;
        // Only a root named after PageDrawDataElements.elroVoAnnotationTicket is accepted. Any
        // other root makes Convert return null rather than an empty string, so a caller can tell
        // foreign data apart from a page whose annotations were all removed.
        if (!iw_drawDataDocumentRoot.Name.Equals(PageDrawDataElements.elroVoAnnotationTicket.ToString()))
        {
          // The loaded tree is cleared and dropped before each early return, as at the normal end
          // of the method.
          iw_drawDataDocument.RemoveAll();
          iw_drawDataDocument = null;
          return null;
        }

        //---------- 注釈XAMLマージ及び旧注釈種別削除判定処理
        //  途中でエラーの場合はnullを返す
        XmlNode iw_annotationNode2 = this.getMergeAndVersionCheckedNode(iw_drawDataDocument);
        // Null means either a major-up CompatibleVersion or no Annotation node under the root; in
        // both cases nothing is extracted.
        if (null == iw_annotationNode2)
        {
          iw_drawDataDocument.RemoveAll();
          iw_drawDataDocument = null;
          return null;
        }

        // ファイルバイナリノードのリストを取得 (注：ファイルバイナリは複数あり得る)
        XmlNodeList iw_fileBinList = iw_drawDataDocumentRoot.SelectNodes(PageDrawDataElements.FileBinary.ToString());
        // Image files are written only when at least one FileBinary child exists. Otherwise the
        // annotation XAML is returned with only the merge and type filtering applied.
        if (iw_fileBinList.Count != 0)
        {
          // The two collections run in parallel: entry i of the name list is the Name value whose
          // image was written to entry i of the path list. The Source rewrite below depends on
          // this pairing.
          StringCollection iw_origFileNameList = new StringCollection();
          StringCollection iw_copiedImageFilePathList = new StringCollection();

          // ファイルバイナリノード毎に処理します
          foreach (XmlNode iw_fileBinary in iw_fileBinList)
          {
            XmlAttributeCollection iw_fileAttributeCollection = iw_fileBinary.Attributes;
            if (null == iw_fileAttributeCollection)
            {
              break;
            }
            XmlAttribute iw_nameAttribute = iw_fileAttributeCollection[PageDrawDataAttributes.Name.ToString()];
            if (null == iw_nameAttribute)
            {
              break;
            }
            // Name is the key that Image Source attributes in the XAML refer to. A Name seen
            // before writes no second file, so placing one image several times still produces a
            // single file.
            int iw_copiedImageFilePathIndex = iw_origFileNameList.IndexOf(iw_nameAttribute.Value);

            // 同じ画像ファイルパスは初回のみ保存（同じ画像を複数配置にした場合にファイル数が増えないように）
            if (-1 == iw_copiedImageFilePathIndex)
            {
              iw_origFileNameList.Add(iw_nameAttribute.Value);
              // The file name on disk comes from OriginalFileName rather than Name, and
              // GetFileName keeps only its last path segment.
              iw_nameAttribute = iw_fileAttributeCollection[PageDrawDataAttributes.OriginalFileName.ToString()];
              string iw_originalFileName = System.IO.Path.GetFileName(iw_nameAttribute.Value);
              string iw_savePath = System.IO.Path.Combine(m_imageSavePath, iw_originalFileName);

              //パス長テスト
              if (!(iw_savePath.Length < 260))
              {
                //拡張子のみ取得
                string iw_extension1;
                // A combined path of 260 characters or more gets a short name instead: "Image"
                // plus the extension. For an original name longer than 260 characters the
                // extension is cut at the last dot, and a name with no dot falls back to ".jpg".
                // Shorter names take Path.GetExtension.
                if (iw_originalFileName.Length > 260)
                {
                  int iw_extensionIndex = iw_originalFileName.LastIndexOf(".", iw_originalFileName.Length - 1, StringComparison.OrdinalIgnoreCase);
                  if (iw_extensionIndex == -1)
                  {
                    iw_extension1 = ".jpg";
                  }
                  else
                  {
                    iw_extension1 = iw_originalFileName.Substring(iw_extensionIndex);
                  }
                }
                else
                {
                  iw_extension1 = System.IO.Path.GetExtension(iw_originalFileName);
                }
                // For example, an over-long path ending in a .png file becomes "Image.png"
                // directly under ImageSavePath.
                iw_savePath = System.IO.Path.Combine(m_imageSavePath, "Image" + iw_extension1);
              }
              FileInfo iw_fileInfo = new FileInfo(iw_savePath);
              int iw_nameIndex = 0;
              // While the target exists, a counter is appended to the stem of the original name.
              // For example, photo.png is tried first, then photo1.png, photo2.png and so on,
              // until a name is free.
              while (iw_fileInfo.Exists)
              {
                iw_nameIndex++;
                string iw_fileName = System.IO.Path.GetFileNameWithoutExtension(iw_originalFileName);
                string iw_extension = System.IO.Path.GetExtension(iw_originalFileName);
                iw_fileName += iw_nameIndex.ToString(System.Globalization.CultureInfo.InvariantCulture) + iw_extension;
                iw_savePath = System.IO.Path.Combine(m_imageSavePath, iw_fileName);
                iw_fileInfo = new FileInfo(iw_savePath);
              }

              // FileMode.CreateNew throws an IOException if the file already exists, so an
              // existing file is never overwritten, even one created after the existence check.
              using (FileStream iw_fileStream = new FileStream(iw_savePath, System.IO.FileMode.CreateNew))
              {
                int iw_readIndex = 0;
                // Base64 text is decoded in slices of this many characters. The value is a
                // multiple of 4, so each full slice holds whole 4-character groups and decodes on
                // its own.
                const int CONST_READ_MAX = 1048576;
                int iw_readMax = CONST_READ_MAX;
                // The remaining size counts characters of the base64 text, not decoded bytes.
                int iw_readRestSize = iw_fileBinary.InnerText.Length;

                // An empty FileBinary makes one pass with a zero-length slice, decodes to zero
                // bytes and leaves an empty file.
                do
                {
                  // Only the last slice shrinks to what remains. For example, 2,500,000 characters
                  // decode as 1,048,576, then 1,048,576, then 402,848.
                  if (iw_readRestSize < iw_readMax)
                  {
                    iw_readMax = iw_readRestSize;
                  }

                  string buffer = iw_fileBinary.InnerText.Substring(iw_readIndex, iw_readMax);
                  byte[] binaryBuffer = System.Convert.FromBase64String(buffer);
                  iw_fileStream.Write(binaryBuffer, 0, binaryBuffer.Length);

                  // 次の読み込み位置を示す値の再設定、読み込みサイズの再計算
                  iw_readIndex += buffer.Length;
                  // The loop ends when the remaining count reaches exactly 0, which the shrinking
                  // last slice guarantees.
                  iw_readRestSize -= buffer.Length;
                } while (iw_readRestSize != 0);

                iw_fileStream.Close();
              }

              // コピー先ファイルパスはパス変換リストに保存
              iw_copiedImageFilePathList.Add(iw_savePath);
            }
          }

          // The annotation node's inner text is itself a XAML document, so it is parsed on its own
          // to reach its Image elements.
          string iw_packCopiedImageFilePath = iw_annotationNode2.InnerText;
          XmlDocument iw_pathChangeXmlDocument = new XmlDocument();
          iw_pathChangeXmlDocument.LoadXml(iw_packCopiedImageFilePath);

          // GetElementsByTagName finds Image elements at any depth of the annotation XAML, not
          // just under the root.
          foreach (var iw_imageNode in iw_pathChangeXmlDocument.DocumentElement.GetElementsByTagName(AnnotationXamlNames.Image.ToString()))
          {
            XmlAttributeCollection iw_imageCollection = ((XmlNode)iw_imageNode).Attributes;
            XmlAttribute iw_sourceAttribute = iw_imageCollection[AnnotationAttributeNames.Source.ToString()];

            if (null != iw_sourceAttribute)
            {
              // Sources are matched against the FileBinary Name values collected above, not
              // against the saved paths.
              int iw_copiedImageFilePathIndex = iw_origFileNameList.IndexOf(iw_sourceAttribute.Value);

              // 名前リスト内に見つからないならば配置情報は解除する
              if (-1 == iw_copiedImageFilePathIndex)
              {
                // A Source that names no FileBinary in this draw data is cleared, so the image no
                // longer refers to any file.
                iw_sourceAttribute.Value = null;
              }
              else
              {
                // A matching Source gets the full path written above. Several Images with the same
                // Name all point at the one saved file.
                iw_sourceAttribute.Value = iw_copiedImageFilePathList[iw_copiedImageFilePathIndex];
              }
            }
          }

          System.Text.StringBuilder iw_sb = new System.Text.StringBuilder();
          using (XmlWriter iw_xmlWriter = XmlWriter.Create(iw_sb))
          {
            iw_pathChangeXmlDocument.Save(iw_xmlWriter);
            // Flush must come before the StringBuilder is read, or buffered output would be
            // missing from the stored text.
            iw_xmlWriter.Flush();
            // Storing the rewritten XAML back into the annotation node makes the later check and
            // the return value see the new paths.
            iw_annotationNode2.InnerText = iw_sb.ToString();
            iw_xmlWriter.Close();
          }
          iw_pathChangeXmlDocument.RemoveAll();
          iw_pathChangeXmlDocument = null;
        }

        // Only the draw-data document is released here. iw_annotationNode2 still holds the XAML
        // text, which is parsed again below.
        iw_drawDataDocument.RemoveAll();
        iw_drawDataDocument = null;

        XmlDocument iw_xamlNodeCheckDocument = new XmlDocument();
        // Parsing the text once more lets the method count the root element's children. A root
        // without children means every annotation was filtered out.
        iw_xamlNodeCheckDocument.LoadXml(iw_annotationNode2.InnerText);

        //返却データにアノテーションデータがあるかチェックする
        if (0 == iw_xamlNodeCheckDocument.DocumentElement.ChildNodes.Count)
        {
          // An empty string, unlike null, means the ticket was valid but has no annotations left
          // to show.
          return string.Empty;
        }

        iw_xamlNodeCheckDocument.RemoveAll();
        iw_xamlNodeCheckDocument = null;
        // The result is the merged, type-filtered XAML with image paths rewritten to the saved
        // files.
        return iw_annotationNode2.InnerText;
      }
    }

    /// <summary>
    /// 注釈XAMLの注釈位置をMediaBox・CropBoxに合わせて修正する
    /// </summary>
    /// <param name="xamlData">アノテーション</param>
    /// <param name="mediaBoxArea"></param>
    /// <param name="cropBoxArea"></param>
    /// <returns>修正後のアノテーション</returns>
    public string ConvertAnnotationPosition(string xamlData, System.Windows.Rect mediaBoxArea, System.Windows.Rect cropBoxArea)
    {
      string newXaml = null;
      // The flag is reset on every call, so it reflects only this XAML; checkImagePath sets it
      // while the grids are walked.
      this.IsImagePathVanishedOnPage = false;
      CDtDefines.LOGGER.LogComment(1u, "Input Xaml = {0}", xamlData);

      // Null or empty input is returned unchanged, and the dispatcher is never touched.
      if (string.IsNullOrEmpty(xamlData))
      {
        newXaml = xamlData;
      }
      else
      {
        // Reading CurrentDispatcher creates a dispatcher for this thread if it has none, and that
        // dispatcher's Thread is the calling thread. The test therefore checks the caller's own
        // apartment, because XamlReader and WPF controls need an STA thread.
        var currentApartmentState = System.Windows.Threading.Dispatcher.CurrentDispatcher.Thread.GetApartmentState();
        if (currentApartmentState == System.Threading.ApartmentState.STA)
        {
          try
          {
            newXaml = convertAnnotationPosition(xamlData, mediaBoxArea, cropBoxArea);
          }
          catch (System.Windows.Markup.XamlParseException ex)
          {
            CDtDefines.LOGGER.LogErrorException(ex);
            // A XAML parse failure reaches callers as CDtInvalidImageFormatException, with the
            // parse error as its inner exception. Other exceptions pass through unchanged.
            throw new CDtInvalidImageFormatException("Image format is invalid", ex);
          }
        }
        else
        {
          // On a non-STA thread the work goes to wrapConvertAnnotationPosition on the application
          // dispatcher. That wrapper catches XamlParseException there and leaves the wrapped
          // exception in m_exception.
          ConvertAnnotationPositionHandler wrapper = new ConvertAnnotationPositionHandler(wrapConvertAnnotationPosition);

          // Invoke blocks until the dispatcher thread has run the wrapper and needs
          // Application.Current to be set. The wrapper's string result comes back as an object,
          // hence the as-cast.
          newXaml = System.Windows.Application.Current.Dispatcher.Invoke(wrapper, xamlData, mediaBoxArea, cropBoxArea) as string;

          // The wrapper clears m_exception at its start, so a non-null value here comes from this
          // very conversion; it is logged and rethrown to the caller.
          if (m_exception != null)
          {
            CDtDefines.LOGGER.LogErrorException(m_exception);
            throw m_exception;
          }
        }
      }
      return newXaml;
    }

    #region private

    /// <summary>
    /// Ver2.0.0以降の注釈に対するマージ処理
    /// </summary>
    /// <param name="i_drawDataDocument">編集対象のXML Document</param>
    /// <param name="io_oldXmlData">仕様書管理ソフト V1.54 までの電子チケットノード</param>
    /// <param name="i_newXamlData">仕様書管理ソフト V2.0.0 以降の電子チケットノード</param>
    private static void mergeAnnotationAfterV200(XmlDocument i_drawDataDocument,
                                      XmlNode io_oldXmlData,
                                      XmlNode i_newXamlData)
    {
      // Nothing is merged unless the newer node has at least one child; in that case io_oldXmlData
      // keeps its text unchanged.
      if ((null != i_newXamlData) &&
          (null != i_newXamlData.ChildNodes) &&
          (0 < i_newXamlData.ChildNodes.Count))
      {
        // 名前空間にアクセスするため XmlNamespaceManager を生成
        string iw_prefix = "xmlnsPrefix";
        // Each newer child carries an xmlns attribute. The first child's value is bound to a
        // prefix, because XPath 1.0 cannot match elements in a default namespace without one.
        string iw_name = "xmlns";
        XmlNamespaceManager iw_ns = new XmlNamespaceManager(i_drawDataDocument.NameTable);

        XmlNode iw_tmpNode = i_newXamlData.FirstChild.Attributes.GetNamedItem(iw_name);
        iw_ns.AddNamespace(iw_prefix, iw_tmpNode.Value);

        // 仕様書管理ソフト V1.54 までの電子チケットノード内の InnerText を 1 つの XML ドキュメントとして扱う。
        XmlDocument iw_updatedInnerTextDocument = new XmlDocument();
        // The older node's first child holds the annotation XAML as text. It is parsed into a
        // separate document so that elements can be inserted into it.
        iw_updatedInnerTextDocument.LoadXml(io_oldXmlData.ChildNodes[0].InnerText);

        // 注釈データをマージする
        foreach (XmlNode iw_xmlNode in i_newXamlData.ChildNodes)
        {
          // Each newer annotation names the element it should follow in its PreviousSibling
          // attribute. The XPath selects the second-level Grid whose Name equals that value; for
          // example, PreviousSibling="A1" gives /xmlnsPrefix:Grid/xmlnsPrefix:Grid[@Name='A1'].
          XmlAttributeCollection iw_attributes = iw_xmlNode.Attributes;

          // "Name:" 属性値を XPath の部分後方一致で使用する
          string iw_xPathStr = string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                             "/{0}:Grid/{0}:Grid[@{1}='{2}']",
                                             iw_prefix,
                                             PageDrawDataAttributes.Name.ToString(),
                                             iw_attributes.GetNamedItem(PageDrawDataAttributes.PreviousSibling.ToString()).Value);

          // 新しい注釈データから不要な属性値を取り除く。
          iw_attributes.RemoveNamedItem(iw_name);
          // The XPath string is built before this removal because it needs the PreviousSibling
          // value. Neither xmlns nor PreviousSibling appears on the merged element.
          iw_attributes.RemoveNamedItem(PageDrawDataAttributes.PreviousSibling.ToString());

          // ImportNode with deep set to true copies the element and its subtree into the older
          // document; the copy is inserted there, not the original node.
          XmlNode iw_importNode = iw_updatedInnerTextDocument.ImportNode(iw_xmlNode, true);

          // 注釈データのマージ位置を用意する。位置情報は "Name:" 属性値を使用
          XmlNode iw_node = iw_updatedInnerTextDocument.SelectSingleNode(iw_xPathStr, iw_ns);

          // マージ位置が指定されていなければ、Grid 直下の先頭にデータマージ位置を設定する。
          if (null != iw_node)
          {
            // InsertAfter needs a direct child of the root as reference. The XPath only matches
            // Grids directly under the root Grid, so this holds.
            iw_updatedInnerTextDocument.DocumentElement.InsertAfter(iw_importNode, iw_node);
          }
          else
          {
            // Without a matching predecessor the annotation goes first under the root. Since each
            // one is prepended in turn, several unmatched annotations end up in reverse order.
            iw_updatedInnerTextDocument.DocumentElement.PrependChild(iw_importNode);
          }
        }

        // 仕様書管理ソフト V1.54 までの電子チケットノード内の InnerText に、マージ済みの注釈を格納する。
        io_oldXmlData.InnerText = iw_updatedInnerTextDocument.OuterXml;
        // The merged text now lives in io_oldXmlData, so the temporary document is cleared.
        iw_updatedInnerTextDocument.RemoveAll();
        iw_updatedInnerTextDocument = null;
      }
    }

    /// <summary>
    /// 旧注釈種別削除処理
    /// </summary>
    /// <param name="io_xmlData">編集対象のXmlDocument</param>
    private static void removeUnknownAnnotation(XmlNode io_xmlData)
    {
      // The valid type names are the names of the AnnotationTypes enum. They are read once and
      // kept in the static list for all later calls.
      if (s_annotationTypeList == null)
      {
        s_annotationTypeList = new List<string>();
        s_annotationTypeList.AddRange(Enum.GetNames(typeof(AnnotationTypes)));
      }

      XmlDocument iw_updatedInnerTextDocument = new XmlDocument();
      // As in the merge step, the node's first child holds the XAML text, which is parsed into its
      // own document.
      iw_updatedInnerTextDocument.LoadXml(io_xmlData.ChildNodes[0].InnerText);
      // ChildNodes is a live list: removing a node moves the later ones down by one, which the
      // index handling below takes into account.
      XmlNodeList iw_childrenNodeList = iw_updatedInnerTextDocument.DocumentElement.ChildNodes;
      for (int iw_index = 0; iw_index < iw_childrenNodeList.Count; iw_index++)
      {
        XmlNode iw_annotationNode = iw_childrenNodeList[iw_index];
        // Only the Tag attribute decides. A child without a Tag attribute is kept.
        foreach (XmlAttribute iw_attribute in iw_annotationNode.Attributes)
        {
          if (iw_attribute.Name == "Tag")
          {
            // The type is the text between the first two double quotes of the Tag value. For
            // example, a Tag of abc "Line" def yields Line.
            string iw_annotationString = pickupAnnotationTypeString(iw_attribute.Value);
            // Contains compares the strings exactly and case-sensitively against the enum names.
            if (s_annotationTypeList.Contains(iw_annotationString) == true)
            {
              break;
            }
            else
            {
              // 有効な注釈種別では無かったらノード削除
              iw_updatedInnerTextDocument.DocumentElement.RemoveChild(iw_annotationNode);
              // Stepping back keeps the next pass on the node that moved into this slot. For
              // example, removing index 2 of 5 makes the old index 3 the new index 2, which is
              // checked next.
              iw_index--;
              break;
            }
          }
        }
      }

      // The result goes into the node's inner text, so callers read the filtered XAML from the
      // node rather than from a return value.
      io_xmlData.InnerText = iw_updatedInnerTextDocument.OuterXml;
      iw_updatedInnerTextDocument.RemoveAll();
      iw_updatedInnerTextDocument = null;
    }

    /// <summary>
    /// Xaml文字から注釈種別文字Pick処理
    /// </summary>
    /// <param name="i_annotationString">注釈Xaml文字列</param>
    /// <returns>注釈種別</returns>
    private static string pickupAnnotationTypeString(string i_annotationString)
    {
      string iw_workString = i_annotationString;

      // "が含まれる場所検出
      int iw_index = iw_workString.IndexOf("\"", StringComparison.CurrentCulture);
      // Everything up to and including the first quote is dropped. With no quote at all, IndexOf
      // gives -1 and nothing is removed here, and the Remove below then throws
      // ArgumentOutOfRangeException.
      iw_workString = iw_workString.Remove(0, iw_index + 1);

      // "が含まれる場所検出
      iw_index = iw_workString.IndexOf("\"", StringComparison.CurrentCulture);
      // The rest is cut at the next quote. For example, Kind="Circle" Size="3" becomes Circle.
      iw_workString = iw_workString.Remove(iw_index);

      return (iw_workString);
    }

    /// <summary>
    /// 注釈位置修正処理のラップメソッド（UIスレッド実行用）
    /// </summary>
    /// <param name="xamlData">注釈データ</param>
    /// <param name="mediaBoxArea"></param>
    /// <param name="cropBoxArea"></param>
    /// <returns></returns>
    private string wrapConvertAnnotationPosition(string xamlData, System.Windows.Rect mediaBoxArea, System.Windows.Rect cropBoxArea)
    {
      string newXaml = null;
      // The field is reset before each attempt, so a failure left from an earlier call is never
      // rethrown for this one.
      m_exception = null;
      try
      {
        // Runs on the dispatcher's STA thread, where XamlReader and WPF controls can be created.
        newXaml = convertAnnotationPosition(xamlData, mediaBoxArea, cropBoxArea);
      }
      catch (System.Windows.Markup.XamlParseException ex)
      {
        // Only XamlParseException is captured and wrapped. Any other exception propagates out of
        // Dispatcher.Invoke to the calling thread.
        m_exception = new CDtInvalidImageFormatException("Image format is invalid.", ex);
      }
      // After a failure this returns null, and ConvertAnnotationPosition throws m_exception
      // instead of using the result.
      return newXaml;
    }

    /// <summary>
    /// 注釈位置修正処理のメイン処理
    /// </summary>
    /// <param name="xamlData"></param>
    /// <param name="mediaBoxArea"></param>
    /// <param name="cropBoxArea"></param>
    /// <returns></returns>
    private string convertAnnotationPosition(string xamlData, System.Windows.Rect mediaBoxArea, System.Windows.Rect cropBoxArea)
    {
      // Image sources naming existing files are turned into BitmapImage elements before parsing.
      // restoreImageData turns them back after saving, so the output keeps the plain Source form
      // of the input.
      string exeXaml = changeImageData(xamlData);
      StringReader strReader = new StringReader(exeXaml);
      XmlReader xmlReader = XmlReader.Create(strReader);
      // The XAML root must be a Grid; any other root makes the as-cast yield null.
      System.Windows.Controls.Grid annotationGrid = XamlReader.Load(xmlReader) as System.Windows.Controls.Grid;
      this.checkAnnotationPosition(annotationGrid, mediaBoxArea, cropBoxArea);

      // XamlWriter.Save serializes the adjusted tree, including any Visibility, size and margin
      // changes made by the checks.
      return restoreImageData(XamlWriter.Save(annotationGrid));
    }

    /// <summary>
    /// 注釈領域および表示状態をチェックする処理
    /// </summary>
    /// <param name="annotationGrid"></param>
    /// <param name="mediaBoxArea"></param>
    /// <param name="cropBoxArea"></param>
    private void checkAnnotationPosition(System.Windows.Controls.Grid annotationGrid, System.Windows.Rect mediaBoxArea, System.Windows.Rect cropBoxArea)
    {
      // A missing XamlVersion counts as 0.0, which sends the XAML through the older-version
      // conversion below.
      double? iw_xamlVersion = CDtXamlExtend.ReadAttribute(annotationGrid, ExtendAttributes.XamlVersion) as double?;
      if (null == iw_xamlVersion)
      {
        // バージョン情報が無い場合は 0.0 とする
        iw_xamlVersion = 0.0;
      }

      // PDFファイルのMediaBox開始位置が(0,0)でない場合は注釈描画開始位置をMediaBoxの原点位置に調整する
      Selnevel.iW.Wrapper.CPDFL.Common.CIwDALVINIAFixedPoint annotationAreaLeftTop = new Selnevel.iW.Wrapper.CPDFL.Common.CIwDALVINIAFixedPoint();
      // The MediaBox origin is converted with CIwTypeConverter.DoubleToFixed and compared with
      // fixed-point zero. Only a page whose MediaBox does not start at (0,0) needs the origin
      // correction.
      annotationAreaLeftTop.X = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(mediaBoxArea.Left);
      annotationAreaLeftTop.Y = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(mediaBoxArea.Top);
      if (annotationAreaLeftTop.X != ((IW_DALVINIA_FIXED)0) ||
        annotationAreaLeftTop.Y != ((IW_DALVINIA_FIXED)0))
      {
        // IsAdjustMediaBoxOrigin marks XAML that was already corrected. Only XAML without it is
        // adjusted, and the attribute is then set to true, so converting the same XAML again never
        // applies the shift twice.
        bool? isAdjust = CDtXamlExtend.ReadAttribute(annotationGrid, ExtendAttributes.IsAdjustMediaBoxOrigin) as Nullable<bool>;
        if (!isAdjust.HasValue)
        {
          // The foreach casts each child to Grid, so every direct child of the annotation grid
          // must be a Grid, or an InvalidCastException is thrown.
          foreach (Grid childGrid in annotationGrid.Children)
          {
            adjustMediaBoxOriginDifference(childGrid, mediaBoxArea, cropBoxArea);
          }
          CDtXamlExtend.WriteAttribute(annotationGrid, ExtendAttributes.IsAdjustMediaBoxOrigin, true);
        }
      }

      // MediaBoxの原点を基準とした座標に変換する
      double offsetToMediaBoxOriginX = mediaBoxArea.Left;
      // The origin correction above used the unshifted boxes; from here on both boxes are
      // expressed relative to the MediaBox origin.
      double offsetToMediaBoxOriginY = mediaBoxArea.Top;


      // For example, MediaBox (10,20,600,800) and CropBox (30,40,500,700) become (0,0,600,800) and
      // (20,20,500,700). Rect is a struct, so only the local copies change.
      mediaBoxArea.Offset(-offsetToMediaBoxOriginX, -offsetToMediaBoxOriginY);
      // Afterwards, XAML older than version 1.1 goes through convertNewVersionXaml, which moves
      // positions and stamps the current version. Newer XAML only has its size and CropBox
      // visibility checked.
      cropBoxArea.Offset(-offsetToMediaBoxOriginX, -offsetToMediaBoxOriginY); // オフセット
      // バージョンがV1.1未満の注釈XAMLである場合
      if ((double)iw_xamlVersion < s_convertMediaBoxToCropBoxVersion)
      {
        // MediaBox座標からCropBox座標への変換処理
        this.convertNewVersionXaml(annotationGrid, mediaBoxArea, cropBoxArea);
      }
      else
      {
        // 注釈領域と表示状態のチェック処理
        checkAreaAndVisible(annotationGrid, mediaBoxArea, cropBoxArea);
      }
      // For every annotation, images without a source are flagged and Oblique text becomes Italic,
      // whichever branch ran above.
      foreach (Grid childGrid in annotationGrid.Children)
      {
        this.checkImagePath(childGrid);
        changeTextBoxFontStyle(childGrid);
      }
    }

    /// <summary>
    /// 画像注釈の画像が存在しているかをチェックする処理
    /// </summary>
    /// <param name="rotateGrid"></param>
    private void checkImagePath(Grid rotateGrid)
    {
      // Only the nesting rotateGrid, then its first child Grid, then that Grid's first child
      // Image, is inspected. Any other shape returns without touching the flag.
      if (0 >= rotateGrid.Children.Count)
      {
        return;
      }

      Grid annotationBaseGrid = rotateGrid.Children[0] as Grid;
      if (0 >= annotationBaseGrid.Children.Count)
      {
        return;
      }

      Image image = annotationBaseGrid.Children[0] as Image;
      if (null == image)
      {
        return;
      }
      // The flag is only ever set to true here, so one image without a Source marks the whole page
      // until the next ConvertAnnotationPosition call resets it.
      if (null == image.Source)
      {
        this.IsImagePathVanishedOnPage = true;
      }
    }

    /// <summary>
    /// テキストボックスの斜体(Oblique)をItalicに変更する処理
    /// </summary>
    /// <param name="rotateGrid"></param>
    private static void changeTextBoxFontStyle(Grid rotateGrid)
    {
      // Follows the same nesting as checkImagePath, but looks for a TextBox as the first child.
      if (0 >= rotateGrid.Children.Count)
      {
        return;
      }

      System.Windows.Controls.Grid annotationBaseGrid = rotateGrid.Children[0] as System.Windows.Controls.Grid;
      if (0 >= annotationBaseGrid.Children.Count)
      {
        return;
      }

      System.Windows.Controls.TextBox textBox = annotationBaseGrid.Children[0] as System.Windows.Controls.TextBox;
      if (null == textBox)
      {
        return;
      }
      // Only Oblique is replaced with Italic; every other font style is left as it is.
      if (textBox.FontStyle.Equals(System.Windows.FontStyles.Oblique))
      {
        textBox.FontStyle = System.Windows.FontStyles.Italic;
      }
    }

    /// <summary>
    /// 描画領域が範囲外にある場合はVisibilityを変更し注釈の有無のチェック処理を行うメソッド
    /// </summary>
    /// <param name="annotationGrid">操作対象の注釈グリッド</param>
    /// <param name="mediaBoxArea"></param>
    /// <param name="cropBoxArea"></param>
    private static void checkAreaAndVisible(Grid annotationGrid, System.Windows.Rect mediaBoxArea, System.Windows.Rect cropBoxArea)
    {
      // The first rotate grid's size and angle decide whether all annotations are resized.
      if (0 == annotationGrid.Children.Count)
      {
        return;
      }

      Grid annotationRoateGrid = annotationGrid.Children[0] as Grid;

      // A grid without a RotateTransform is treated as angle 0.
      RotateTransform annotationTranform = annotationRoateGrid.RenderTransform as RotateTransform;
      if (annotationTranform == null)
      {
        annotationTranform = new RotateTransform();
      }

      double annotationWidth;
      double annotationWidtHalf;
      // At 90 and 270 degrees the grid is laid out turned, so its Height is compared with the
      // MediaBox width and its Width with the height. For example, a 595-wide, 842-high grid at 90
      // degrees matches an 842x595 MediaBox.
      if ((annotationTranform.Angle == 90.0) || (annotationTranform.Angle == 270.0))
      {
        annotationWidth = annotationRoateGrid.Height;
        annotationWidtHalf = annotationRoateGrid.Width;
      }
      else
      {
        annotationWidth = annotationRoateGrid.Width;
        annotationWidtHalf = annotationRoateGrid.Height;
      }

      // Exact double equality is used: any difference from the shifted MediaBox size, however
      // small, makes every annotation go through adjustAnnotationPosition.
      if (!(annotationWidth.Equals(mediaBoxArea.Width)) ||
        !(annotationWidtHalf.Equals(mediaBoxArea.Height)))
      {
        foreach (Grid childGrid in annotationGrid.Children)
        {
          CDtConvertDrawData.adjustAnnotationPosition(childGrid, mediaBoxArea);
        }
      }
      // Visibility against the CropBox is checked for every annotation, whether it was resized or
      // not.
      foreach (Grid childGrid in annotationGrid.Children)
      {
        checkAnnotationVisibleInCropBox(childGrid, mediaBoxArea, cropBoxArea);
      }
    }

    /// <summary>
    /// MediaBox原点とCropBox位置との差分を補正値として、回転角度に応じて注釈グリッドの行・列サイズを補正する
    /// </summary>
    /// <param name="io_rotateGrid"></param>
    /// <param name="i_mediaBoxArea"></param>
    /// <param name="i_cropBoxArea"></param>
    private static void adjustMediaBoxOriginDifference(Grid io_rotateGrid, System.Windows.Rect i_mediaBoxArea, System.Windows.Rect i_cropBoxArea)
    {
      // Runs before the boxes are moved to the MediaBox origin, so both rectangles still have
      // their original coordinates here.
      RotateTransform annotationTranform = (io_rotateGrid.RenderTransform as RotateTransform);
      Thickness margin = new Thickness(
                -i_cropBoxArea.Left,
                i_cropBoxArea.Top,
                -Math.Max((i_mediaBoxArea.Width - i_cropBoxArea.Left - i_cropBoxArea.Width), 0),
                -Math.Max((i_mediaBoxArea.Height + i_cropBoxArea.Top - i_cropBoxArea.Height), 0));
      // diffX is half the sum of the CropBox's left inset and its overhang past the MediaBox's
      // right edge. For example, MediaBox width 600 and CropBox Left 20, Width 500 give Left -20
      // and Right -max(600-20-500, 0) = -80, so diffX = (20+80)/2 = 50.
      double diffX = (Math.Abs(margin.Left) + Math.Abs(margin.Right)) / 2;
      // diffY averages the CropBox Top and the clamped overhang of MediaBox height plus CropBox
      // Top beyond the CropBox height, in the same way as diffX.
      double diffY = (Math.Abs(margin.Top) + Math.Abs(margin.Bottom)) / 2;

      double diffLeft;  // 左側の補正値
      double diffRight;   // 左右合計値
      double diffTop; // 上側の補正値
      double diffBottom;  // 上下合計値
      GridLength rowDefinitionHeight;
      GridLength columnDefinition;
      // The angle is compared after fixed-point conversion. An angle other than 0, 90, 180 or 270
      // leaves the grid unchanged.
      var gridAngle = Selnevel.iW.Common.Library.Data.CIwTypeConverter.DoubleToFixed(annotationTranform.Angle);
      if (gridAngle == Selnevel.iW.Common.Library.Data.CIwTypeConverter.DoubleToFixed(0d))
      {
        // At 0 degrees column 0 grows by diffX and row 0 shrinks by diffY, floored at 0. Columns
        // and rows 2 take the rest of each pair's total; for example, columns 100 and 300 with
        // diffX 50 become 150 and 250.
        foreach (Grid childGrid in io_rotateGrid.Children)
        {
          columnDefinition = childGrid.ColumnDefinitions[0].Width;
          double originRight = columnDefinition.Value;
          columnDefinition = childGrid.ColumnDefinitions[2].Width;
          diffRight = originRight + columnDefinition.Value;
          columnDefinition = childGrid.ColumnDefinitions[0].Width;
          diffLeft = columnDefinition.Value + diffX;
          columnDefinition = childGrid.ColumnDefinitions[0].Width;
          var gridUnitType = columnDefinition.GridUnitType;
          childGrid.ColumnDefinitions[0].Width = new GridLength(diffLeft, gridUnitType);
          columnDefinition = childGrid.ColumnDefinitions[2].Width;
          gridUnitType = columnDefinition.GridUnitType;
          childGrid.ColumnDefinitions[2].Width = new GridLength(Math.Max(diffRight - diffLeft, 0), gridUnitType);
          rowDefinitionHeight = childGrid.RowDefinitions[0].Height;
          double originBottom = rowDefinitionHeight.Value;
          rowDefinitionHeight = childGrid.RowDefinitions[2].Height;
          diffBottom = originBottom + rowDefinitionHeight.Value;
          rowDefinitionHeight = childGrid.RowDefinitions[0].Height;
          diffTop = rowDefinitionHeight.Value - diffY;
          if (diffTop < 0)
            diffTop = 0;
          rowDefinitionHeight = childGrid.RowDefinitions[0].Height;
          gridUnitType = rowDefinitionHeight.GridUnitType;
          childGrid.RowDefinitions[0].Height = new GridLength(diffTop, gridUnitType);
          rowDefinitionHeight = childGrid.RowDefinitions[2].Height;
          gridUnitType = rowDefinitionHeight.GridUnitType;
          childGrid.RowDefinitions[2].Height = new GridLength(Math.Max(diffBottom - diffTop, 0), gridUnitType);
        }
      }
      else if (gridAngle == Selnevel.iW.Common.Library.Data.CIwTypeConverter.DoubleToFixed(90d))
      {
        // At 90 degrees column 0 shrinks by diffY and row 0 by diffX, both floored at 0. Column 2
        // and row 2 take what remains of each pair's total.
        foreach (Grid childGrid in io_rotateGrid.Children)
        {
          columnDefinition = childGrid.ColumnDefinitions[0].Width;
          double originRight = columnDefinition.Value;
          columnDefinition = childGrid.ColumnDefinitions[2].Width;
          diffRight = originRight + columnDefinition.Value;
          columnDefinition = childGrid.ColumnDefinitions[0].Width;
          diffLeft = columnDefinition.Value - diffY;
          if (diffLeft < 0)
            diffLeft = 0;
          columnDefinition = childGrid.ColumnDefinitions[0].Width;
          var gridUnitType = columnDefinition.GridUnitType;
          childGrid.ColumnDefinitions[0].Width = new GridLength(diffLeft, gridUnitType);
          rowDefinitionHeight = childGrid.RowDefinitions[2].Height;
          gridUnitType = rowDefinitionHeight.GridUnitType;
          childGrid.ColumnDefinitions[2].Width = new GridLength(Math.Max(diffRight - diffLeft, 0), gridUnitType);
          rowDefinitionHeight = childGrid.RowDefinitions[0].Height;
          double originBottom = rowDefinitionHeight.Value;
          rowDefinitionHeight = childGrid.RowDefinitions[2].Height;
          diffBottom = originBottom + rowDefinitionHeight.Value;
          rowDefinitionHeight = childGrid.RowDefinitions[0].Height;
          diffTop = rowDefinitionHeight.Value - diffX;
          if (diffTop < 0)
            diffTop = 0;
          rowDefinitionHeight = childGrid.RowDefinitions[0].Height;
          gridUnitType = rowDefinitionHeight.GridUnitType;
          childGrid.RowDefinitions[0].Height = new GridLength(diffTop, gridUnitType);
          rowDefinitionHeight = childGrid.RowDefinitions[2].Height;
          gridUnitType = rowDefinitionHeight.GridUnitType;
          childGrid.RowDefinitions[2].Height = new GridLength(Math.Max(diffBottom - diffTop, 0), gridUnitType);
        }
      }
      else if (gridAngle == Selnevel.iW.Common.Library.Data.CIwTypeConverter.DoubleToFixed(180d))
      {
        // At 180 degrees column 2 grows by diffX and row 2 shrinks by diffY, floored at 0. Column
        // 0 and row 0 take the rest of each pair's total.
        foreach (Grid childGrid in io_rotateGrid.Children)
        {
          columnDefinition = childGrid.ColumnDefinitions[0].Width;
          double originRight = columnDefinition.Value;
          columnDefinition = childGrid.ColumnDefinitions[2].Width;
          diffRight = originRight + columnDefinition.Value;
          columnDefinition = childGrid.ColumnDefinitions[2].Width;
          diffLeft = columnDefinition.Value + diffX;
          columnDefinition = childGrid.ColumnDefinitions[0].Width;
          var gridUnitType = columnDefinition.GridUnitType;
          childGrid.ColumnDefinitions[0].Width = new GridLength(Math.Max(diffRight - diffLeft, 0), gridUnitType);
          columnDefinition = childGrid.ColumnDefinitions[2].Width;
          gridUnitType = columnDefinition.GridUnitType;
          childGrid.ColumnDefinitions[2].Width = new GridLength(diffLeft, gridUnitType);
          rowDefinitionHeight = childGrid.RowDefinitions[0].Height;
          double originBottom = rowDefinitionHeight.Value;
          rowDefinitionHeight = childGrid.RowDefinitions[2].Height;
          diffBottom = originBottom + rowDefinitionHeight.Value;
          rowDefinitionHeight = childGrid.RowDefinitions[2].Height;
          diffTop = rowDefinitionHeight.Value - diffY;
          if (diffTop < 0)
            diffTop = 0;
          rowDefinitionHeight = childGrid.RowDefinitions[0].Height;
          gridUnitType = rowDefinitionHeight.GridUnitType;
          childGrid.RowDefinitions[0].Height = new GridLength(Math.Max(diffBottom - diffTop, 0), gridUnitType);
          rowDefinitionHeight = childGrid.RowDefinitions[2].Height;
          gridUnitType = rowDefinitionHeight.GridUnitType;
          childGrid.RowDefinitions[2].Height = new GridLength(diffTop, gridUnitType);
        }
      }
      else if (gridAngle == Selnevel.iW.Common.Library.Data.CIwTypeConverter.DoubleToFixed(270d))
      {
        // At 270 degrees column 2 shrinks by diffY and row 2 by diffX, both floored at 0. Column 0
        // and row 0 take the rest of each pair's total.
        foreach (Grid childGrid in io_rotateGrid.Children)
        {
          columnDefinition = childGrid.ColumnDefinitions[0].Width;
          double originRight = columnDefinition.Value;
          columnDefinition = childGrid.ColumnDefinitions[2].Width;
          diffRight = originRight + columnDefinition.Value;
          columnDefinition = childGrid.ColumnDefinitions[2].Width;
          diffLeft = columnDefinition.Value - diffY;
          if (diffLeft < 0)
            diffLeft = 0;
          columnDefinition = childGrid.ColumnDefinitions[0].Width;
          var gridUnitType = columnDefinition.GridUnitType;
          childGrid.ColumnDefinitions[0].Width = new GridLength(Math.Max(diffRight - diffLeft, 0), gridUnitType);
          rowDefinitionHeight = childGrid.RowDefinitions[2].Height;
          gridUnitType = rowDefinitionHeight.GridUnitType;
          childGrid.ColumnDefinitions[2].Width = new GridLength(diffLeft, gridUnitType);
          rowDefinitionHeight = childGrid.RowDefinitions[0].Height;
          double originBottom = rowDefinitionHeight.Value;
          rowDefinitionHeight = childGrid.RowDefinitions[2].Height;
          diffBottom = originBottom + rowDefinitionHeight.Value;
          rowDefinitionHeight = childGrid.RowDefinitions[2].Height;
          diffTop = rowDefinitionHeight.Value - diffX;
          if (diffTop < 0)
            diffTop = 0;
          rowDefinitionHeight = childGrid.RowDefinitions[0].Height;
          gridUnitType = rowDefinitionHeight.GridUnitType;
          childGrid.RowDefinitions[0].Height = new GridLength(Math.Max(diffBottom - diffTop, 0), gridUnitType);
          rowDefinitionHeight = childGrid.RowDefinitions[2].Height;
          gridUnitType = rowDefinitionHeight.GridUnitType;
          childGrid.RowDefinitions[2].Height = new GridLength(diffTop, gridUnitType);
        }
      }
    }

    /// <summary>
    /// CropBoxに対する注釈グリッドの表示判定処理
    /// </summary>
    /// <param name="rotateGrid"></param>
    /// <param name="mediaBoxArea"></param>
    /// <param name="cropBoxArea"></param>
    private static void checkAnnotationVisibleInCropBox(Grid rotateGrid, System.Windows.Rect mediaBoxArea, System.Windows.Rect cropBoxArea)
    {
      // An annotation already collapsed is skipped, so it stays hidden.
      if (rotateGrid.Visibility == Visibility.Collapsed)
      {
        return;
      }

      // The rotate grid must carry a RotateTransform; its angle picks the CropBox mapping below.
      RotateTransform annotationTranform = rotateGrid.RenderTransform as RotateTransform;
      System.Windows.Rect[] rect = new System.Windows.Rect[rotateGrid.Children.Count];
      Grid[] grid = new Grid[rotateGrid.Children.Count];

      System.Windows.Rect currentRect = Rect.Empty;

      bool isHitCropBox = false;
      for (int i = 0; i < rotateGrid.Children.Count; ++i)
      {
        grid[i] = rotateGrid.Children[i] as Grid;
        // Each child's rectangle comes from its layout: column 0 and row 0 give the offset, column
        // 1 and row 1 the size. For example, columns 100, 50 and rows 200, 30 give
        // (100,200,50,30).
        rect[i] = new System.Windows.Rect(grid[i].ColumnDefinitions[0].Width.Value, grid[i].RowDefinitions[0].Height.Value, grid[i].ColumnDefinitions[1].Width.Value, grid[i].RowDefinitions[1].Height.Value);
        // The CropBox is mapped into the rotated grid's coordinates. The mapping depends only on
        // the angle, so currentRect is the same for every child and is reused in the second pass.
        if (annotationTranform.Angle == 0.0)
        {
          currentRect = cropBoxArea;
        }
        else if (annotationTranform.Angle == 90.0)
        {
          // At 90 degrees x is the CropBox Top and y is the gap between the CropBox's right edge
          // and the MediaBox width, with width and height swapped.
          currentRect = new System.Windows.Rect(cropBoxArea.Top, (mediaBoxArea.Width - (cropBoxArea.Left + cropBoxArea.Width)), cropBoxArea.Height, cropBoxArea.Width);
        }
        else if (annotationTranform.Angle == 180.0)
        {
          // At 180 degrees both offsets are measured from the far edges. For example, MediaBox
          // 600x800 with CropBox (20,20,500,700) gives x = 600-520 = 80 and y = 800-720 = 80.
          currentRect = new System.Windows.Rect((mediaBoxArea.Width - (cropBoxArea.Left + cropBoxArea.Width)), (mediaBoxArea.Height - (cropBoxArea.Top + cropBoxArea.Height)), cropBoxArea.Width, cropBoxArea.Height);
        }
        else
        {
          // Any angle other than 0, 90 or 180 uses this 270-degree mapping.
          currentRect = new System.Windows.Rect((mediaBoxArea.Height - (cropBoxArea.Top + cropBoxArea.Height)), cropBoxArea.Left, cropBoxArea.Height, cropBoxArea.Width);
        }

        // One child overlapping the CropBox is enough for the annotation to reach the finer line
        // check below.
        if (currentRect.IntersectsWith(rect[i]))
        {
          isHitCropBox = true;
        }
      }

      if (!isHitCropBox)
      {
        // No child overlaps the CropBox, so the whole annotation is hidden.
        rotateGrid.Visibility = Visibility.Collapsed;
        return;
      }

      for (int i = 0; i < rotateGrid.Children.Count; ++i)
      {
        // Children whose first element is a Path are treated as lines and tested precisely. The
        // first child without one ends the loop and keeps the annotation visible.
        System.Windows.Shapes.Path line = grid[i].Children[0] as System.Windows.Shapes.Path;
        if (line != null)
        {
          // End points come from the grid cells, the line's margins and its LineStartPosition
          // attribute.
          Point[] targetPoint = getLinePointForGrid(grid[i], line);

          // CropBox領域生成
          RectangleGeometry rect1 = new RectangleGeometry(currentRect);

          // Lineポイント生成
          GeometryGroup myGeometryGroup = new GeometryGroup();
          myGeometryGroup.FillRule = FillRule.Nonzero;
          LineGeometry myLineGeometry = new LineGeometry(targetPoint[(int)PointIndex.Start], targetPoint[(int)PointIndex.End]);
          // Widening the segment by the line's StrokeThickness gives it an area, so the
          // containment test covers the drawn stroke rather than a zero-width line.
          myGeometryGroup.Children.Add(myLineGeometry.GetWidenedPathGeometry(new System.Windows.Media.Pen(line.Fill, line.StrokeThickness)));

          // CropBox領域とLineポイントが内包関係にあるか検出
          IntersectionDetail rectangleIntersect = rect1.FillContainsWithDetail(myGeometryGroup);

          // 内包していない場合は非表示対象とする
          if ((rectangleIntersect == IntersectionDetail.Empty) ||
            (rectangleIntersect == IntersectionDetail.NotCalculated))
          {
            // Empty means the stroke lies wholly outside the CropBox, and NotCalculated is treated
            // the same way. Once false, only a later non-Path child sets the flag back to true.
            isHitCropBox = false;
          }
        }
        else
        {
          // A child that is not a line keeps the annotation, based on the overlap found in the
          // first pass.
          isHitCropBox = true;
          break;
        }
      }

      if (!isHitCropBox)
      {
        // Every line tested fell outside the CropBox, with no non-line child after it, so the
        // annotation is hidden.
        rotateGrid.Visibility = Visibility.Collapsed;
      }
    }

    /// <summary>
    /// Grid上にあるLine始点・終点ポイント取得処理
    /// </summary>
    /// <remarks>GridのパラメータからRotate考慮したLine始点・終点のXY座標を求める処理</remarks>
    /// <param name="i_objectBaseGrid">注釈表示領域Grid</param>
    /// <param name="i_line">対象Lineオブジェクト</param>
    /// <returns>始点・終点座標配列</returns>
    private static Point[] getLinePointForGrid(Grid i_objectBaseGrid, System.Windows.Shapes.Path i_line)
    {
      // Rotate回転する時の起点
      LineStartPosition lineStartPosition = reflectStartPositonForTag(i_line);
      // Two entries, indexed by PointIndex.Start and PointIndex.End.
      Point[] linePoint = new Point[Enum.GetValues(typeof(PointIndex)).Length];

      // Lineのマージンに補正座標差を加算して描画領域を算出する
      Thickness iw_currentButtomMargine = i_line.Margin;
      // Each margin side is enlarged by s_diffSize. For example, margin 0 with column 0 = 100 and
      // column 1 = 200 places the near x at 136.7 and the far x at 263.3.
      iw_currentButtomMargine.Left += s_diffSize;
      iw_currentButtomMargine.Top += s_diffSize;
      iw_currentButtomMargine.Right += s_diffSize;
      iw_currentButtomMargine.Bottom += s_diffSize;
      // neWidth and newHeight are the near edges, and maxWidth and maxHeight the far edges, of the
      // line's box inside the grid.
      double neWidth = i_objectBaseGrid.ColumnDefinitions[0].Width.Value + iw_currentButtomMargine.Left;
      double maxWidth = i_objectBaseGrid.ColumnDefinitions[0].Width.Value + i_objectBaseGrid.ColumnDefinitions[1].Width.Value - iw_currentButtomMargine.Right;
      double newHeight = i_objectBaseGrid.RowDefinitions[0].Height.Value + iw_currentButtomMargine.Top;
      double maxHeight = i_objectBaseGrid.RowDefinitions[0].Height.Value + i_objectBaseGrid.RowDefinitions[1].Height.Value - iw_currentButtomMargine.Bottom;

      // LineStartPosition.Leftは始点．左上起点
      if ((lineStartPosition & LineStartPosition.Left) == LineStartPosition.Left)
      {
        // Left runs the line from the near x to the far x, and Right reverses it. Left wins when
        // both flags are set.
        linePoint[0].X = neWidth;
        linePoint[1].X = maxWidth;
      }
      else if ((lineStartPosition & LineStartPosition.Right) == LineStartPosition.Right)
      {
        linePoint[0].X = maxWidth;
        linePoint[1].X = neWidth;
      }
      else
      {//LineStartPosition.None
        // Without Left or Right, both ends share the far x, giving a vertical line.
        linePoint[0].X = maxWidth;
        linePoint[1].X = maxWidth;
      }

      // The same scheme applies to y: Top goes from near to far, Bottom from far to near.
      if ((lineStartPosition & LineStartPosition.Top) == LineStartPosition.Top)
      {
        linePoint[0].Y = newHeight;
        linePoint[1].Y = maxHeight;
      }
      else if ((lineStartPosition & LineStartPosition.Bottom) == LineStartPosition.Bottom)
      {
        linePoint[0].Y = maxHeight;
        linePoint[1].Y = newHeight;
      }
      else
      {//LineStartPosition.None
        // Without Top or Bottom, both ends share the far y, giving a horizontal line. With no
        // flags at all, both ends are the same point.
        linePoint[0].Y = maxHeight;
        linePoint[1].Y = maxHeight;
      }

      return (linePoint);
    }

    /// <summary>
    /// タグ情報からLine生成時始点情報取得処理
    /// </summary>
    /// <param name="line">対象Lineオブジェクト</param>
    /// <returns>始点情報</returns>
    private static LineStartPosition reflectStartPositonForTag(System.Windows.Shapes.Path line)
    {
      var iw_position = LineStartPosition.None;
      // A line without the LineStartPosition attribute counts as None.
      var tmp = CDtXamlExtend.ReadAttribute(line, ExtendAttributes.LineStartPosition);
      if (tmp != null)
      {
        iw_position = (LineStartPosition)tmp;
      }

      return iw_position;
    }

    /// <summary>
    /// ページサイズ差分調整呼出し処理
    /// </summary>
    /// <param name="rotateGrid">操作対象の回転グリッド</param>
    /// <param name="mediaBoxArea"></param>
    private static void adjustAnnotationPosition(Grid rotateGrid, System.Windows.Rect mediaBoxArea)
    {
      // The grid must carry a RotateTransform. Dispatch uses exact angles, and anything other than
      // 0, 90 or 180 is handled as 270.
      RotateTransform transform = rotateGrid.RenderTransform as RotateTransform;

      if (transform.Angle == 0.0)
      {
        adjustAnnotationPosition0(rotateGrid, mediaBoxArea);
      }
      else if (transform.Angle == 90.0)
      {
        adjustAnnotationPosition90(rotateGrid, mediaBoxArea);
      }
      else if (transform.Angle == 180.0)
      {
        adjustAnnotationPosition180(rotateGrid, mediaBoxArea);
      }
      else //270
      {
        adjustAnnotationPosition270(rotateGrid, mediaBoxArea);
      }
    }

    /// <summary>
    /// At 0 degrees each annotation keeps its left offset in column 0 and its distance to the
    /// bottom in row 2. The size cells are clamped so the annotation fits inside the new grid size.
    /// </summary>
    private static void adjustAnnotationPosition0(Grid rotateGrid, System.Windows.Rect mediaBoxArea)
    {
      // The rotate grid takes the MediaBox size; at 0 degrees width and height are not swapped.
      rotateGrid.Width = mediaBoxArea.Width;
      rotateGrid.Height = mediaBoxArea.Height;

      foreach (Grid childGrid in rotateGrid.Children)
      {
        // left is column 0 (offset), right is column 1 (width), top is row 1 (height) and bottom
        // is row 2 (distance from the bottom edge).
        double left = childGrid.ColumnDefinitions[0].Width.Value;
        double right = childGrid.ColumnDefinitions[1].Width.Value;
        double top = childGrid.RowDefinitions[1].Height.Value;
        double bottom = childGrid.RowDefinitions[2].Height.Value;
        // If the left offset or the bottom distance already reaches the new size, the whole rotate
        // grid is collapsed. The return skips its remaining children.
        if ((rotateGrid.Height <= bottom) ||
            (rotateGrid.Width <= left))
        {
          rotateGrid.Visibility = Visibility.Collapsed;
          return;
        }
        // The type is read from the rotate grid and the text memo kind from each child grid; both
        // attributes have to be present for these casts.
        AnnotationTypes annotationType = (AnnotationTypes)CDtXamlExtend.ReadAttribute(rotateGrid, ExtendAttributes.Type);
        TextMemoType textMemoType = TextMemoType.None;
        if (annotationType == AnnotationTypes.TextMemo)
        {
          textMemoType = (TextMemoType)CDtXamlExtend.ReadAttribute(childGrid, ExtendAttributes.TextMemoType);
        }
        // Only the first element's margin is recalculated; every later element in the child grid
        // copies it.
        FrameworkElement annotationBaseElement = childGrid.Children[0] as FrameworkElement;
        for (int i = 0; i < childGrid.Children.Count; i++)
        {
          if (i == 0)
          {
            Thickness original = annotationBaseElement.Margin;
            if (annotationType == AnnotationTypes.Line ||
              textMemoType == TextMemoType.Line)
            {
              // For lines and line-type text memos, s_diffSize is added to the recalculated sides
              // for the clamping and subtracted again before the margin is stored.
              original.Top += s_diffSize;
              original.Right += s_diffSize;
            }

            // Subtracting the margins turns right and top into the visible width and height of the
            // annotation.
            right -= original.Right;
            top -= original.Top;
            // If the annotation does not fit, column 1 reaches the right edge, column 2 becomes 0
            // and the overflow becomes a negative right margin. For example, width 600, left 500
            // and right 150 give column 1 = 100 and margin Right = -50. Otherwise the margin is
            // folded into column 1 and column 2 takes the leftover.
            if (rotateGrid.Width < (left + right))
            {
              original.Right = rotateGrid.Width - left - right;
              childGrid.ColumnDefinitions[1].Width = new GridLength(rotateGrid.Width - left, childGrid.ColumnDefinitions[1].Width.GridUnitType);
              childGrid.ColumnDefinitions[2].Width = new GridLength(0, childGrid.ColumnDefinitions[2].Width.GridUnitType);
            }
            else
            {
              original.Right = 0;
              childGrid.ColumnDefinitions[1].Width = new GridLength(right, childGrid.ColumnDefinitions[1].Width.GridUnitType);
              childGrid.ColumnDefinitions[2].Width = new GridLength(rotateGrid.Width - (left + right), childGrid.ColumnDefinitions[2].Width.GridUnitType);
            }
            // Vertically the overflow goes to the top. Row 0 becomes 0 and the excess becomes a
            // negative top margin; otherwise row 0 fills the space above. For example, height 800,
            // bottom 100 and top 300 give row 0 = 400 and row 1 = 300.
            if (rotateGrid.Height < (bottom + top))
            {
              original.Top = rotateGrid.Height - bottom - top;
              childGrid.RowDefinitions[0].Height = new GridLength(0, childGrid.RowDefinitions[0].Height.GridUnitType);
              childGrid.RowDefinitions[1].Height = new GridLength(rotateGrid.Height - bottom, childGrid.RowDefinitions[1].Height.GridUnitType);
            }
            else
            {
              original.Top = 0;
              childGrid.RowDefinitions[0].Height = new GridLength(rotateGrid.Height - (bottom + top), childGrid.RowDefinitions[0].Height.GridUnitType);
              childGrid.RowDefinitions[1].Height = new GridLength(top, childGrid.RowDefinitions[1].Height.GridUnitType);
            }
            if (annotationType == AnnotationTypes.Line ||
              textMemoType == TextMemoType.Line)
            {
              // Removes the s_diffSize that was added to the line's margins before clamping.
              original.Top -= s_diffSize;
              original.Right -= s_diffSize;
            }
            annotationBaseElement.Margin = original;
          }
          else
          {
            (childGrid.Children[i] as FrameworkElement).Margin = annotationBaseElement.Margin;
          }
        }
      }
    }

    /// <summary>
    /// At 90 degrees each annotation keeps its distance to the right edge in column 2 and to the
    /// bottom in row 2. Column 0 and row 0 absorb the remaining space.
    /// </summary>
    private static void adjustAnnotationPosition90(Grid rotateGrid, System.Windows.Rect mediaBoxArea)
    {
      // The grid is laid out turned, so its width takes the MediaBox height and its height takes
      // the MediaBox width.
      rotateGrid.Width = mediaBoxArea.Height;
      rotateGrid.Height = mediaBoxArea.Width;
      foreach (Grid childGrid in rotateGrid.Children)
      {
        // left is column 1 (width), right is column 2 (distance from the right edge), top is row 1
        // (height) and bottom is row 2 (distance from the bottom).
        double left = childGrid.ColumnDefinitions[1].Width.Value;
        double right = childGrid.ColumnDefinitions[2].Width.Value;
        double top = childGrid.RowDefinitions[1].Height.Value;
        double bottom = childGrid.RowDefinitions[2].Height.Value;
        // If the right or bottom distance already reaches the new size, the whole rotate grid is
        // collapsed and the remaining children are skipped.
        if ((rotateGrid.Height <= bottom) ||
      (rotateGrid.Width <= right))
        {
          rotateGrid.Visibility = Visibility.Collapsed;
          return;
        }
        AnnotationTypes annotationType = (AnnotationTypes)CDtXamlExtend.ReadAttribute(rotateGrid, ExtendAttributes.Type);
        TextMemoType textMemoType = TextMemoType.None;
        if (annotationType == AnnotationTypes.TextMemo)
        {
          textMemoType = (TextMemoType)CDtXamlExtend.ReadAttribute(childGrid, ExtendAttributes.TextMemoType);
        }
        FrameworkElement annotationBaseElement = childGrid.Children[0] as FrameworkElement;
        for (int i = 0; i < childGrid.Children.Count; i++)
        {
          if (i == 0)
          {
            Thickness original = annotationBaseElement.Margin;
            if (annotationType == AnnotationTypes.Line ||
              textMemoType == TextMemoType.Line)
            {
              // Line annotations get s_diffSize on the top and left sides, the two sides
              // recalculated at this angle.
              original.Top += s_diffSize;
              original.Left += s_diffSize;
            }

            left -= original.Left;
            top -= original.Top;
            // Overflow goes to the left: column 0 becomes 0 and the excess becomes a negative left
            // margin. Otherwise the margin is folded into column 1 and column 0 fills the rest.
            if (rotateGrid.Width < (right + left))
            {
              original.Left = rotateGrid.Width - right - left;
              childGrid.ColumnDefinitions[1].Width = new GridLength(rotateGrid.Width - right, childGrid.ColumnDefinitions[1].Width.GridUnitType);
              childGrid.ColumnDefinitions[0].Width = new GridLength(0, childGrid.ColumnDefinitions[0].Width.GridUnitType);
            }
            else
            {
              original.Left = 0;
              childGrid.ColumnDefinitions[1].Width = new GridLength(left, childGrid.ColumnDefinitions[1].Width.GridUnitType);
              childGrid.ColumnDefinitions[0].Width = new GridLength(rotateGrid.Width - (right + left), childGrid.ColumnDefinitions[0].Width.GridUnitType);
            }
            // Vertical handling matches the 0-degree case: overflow becomes a negative top margin,
            // and otherwise row 0 fills the space above.
            if (rotateGrid.Height < (bottom + top))
            {
              original.Top = rotateGrid.Height - bottom - top;
              childGrid.RowDefinitions[0].Height = new GridLength(0, childGrid.RowDefinitions[0].Height.GridUnitType);
              childGrid.RowDefinitions[1].Height = new GridLength(rotateGrid.Height - bottom, childGrid.RowDefinitions[1].Height.GridUnitType);
            }
            else
            {
              original.Top = 0;
              childGrid.RowDefinitions[0].Height = new GridLength(rotateGrid.Height - (bottom + top), childGrid.RowDefinitions[0].Height.GridUnitType);
              childGrid.RowDefinitions[1].Height = new GridLength(top, childGrid.RowDefinitions[1].Height.GridUnitType);
            }
            if (annotationType == AnnotationTypes.Line ||
              textMemoType == TextMemoType.Line)
            {
              original.Left -= s_diffSize;
              original.Top -= s_diffSize;
            }
            annotationBaseElement.Margin = original;
          }
          else
          {
            (childGrid.Children[i] as FrameworkElement).Margin = annotationBaseElement.Margin;
          }
        }
      }
    }

    /// <summary>
    /// At 180 degrees each annotation keeps its distance to the right edge in column 2 and to the
    /// top in row 0. Column 0 and row 2 absorb the remaining space.
    /// </summary>
    private static void adjustAnnotationPosition180(Grid rotateGrid, System.Windows.Rect mediaBoxArea)
    {
      rotateGrid.Width = mediaBoxArea.Width;
      rotateGrid.Height = mediaBoxArea.Height;
      foreach (Grid childGrid in rotateGrid.Children)
      {
        // left is column 1 (width), right is column 2, top is row 0 (distance from the top) and
        // bottom is row 1 (height).
        double left = childGrid.ColumnDefinitions[1].Width.Value;
        double right = childGrid.ColumnDefinitions[2].Width.Value;
        double top = childGrid.RowDefinitions[0].Height.Value;
        double bottom = childGrid.RowDefinitions[1].Height.Value;
        // If the top or right distance already reaches the new size, the whole rotate grid is
        // collapsed and the remaining children are skipped.
        if ((rotateGrid.Height <= top) ||
      (rotateGrid.Width <= right))
        {
          rotateGrid.Visibility = Visibility.Collapsed;
          return;
        }
        AnnotationTypes annotationType = (AnnotationTypes)CDtXamlExtend.ReadAttribute(rotateGrid, ExtendAttributes.Type);
        TextMemoType textMemoType = TextMemoType.None;
        if (annotationType == AnnotationTypes.TextMemo)
        {
          textMemoType = (TextMemoType)CDtXamlExtend.ReadAttribute(childGrid, ExtendAttributes.TextMemoType);
        }
        FrameworkElement annotationBaseElement = childGrid.Children[0] as FrameworkElement;
        for (int i = 0; i < childGrid.Children.Count; i++)
        {
          if (i == 0)
          {
            Thickness original = annotationBaseElement.Margin;
            if (annotationType == AnnotationTypes.Line ||
              textMemoType == TextMemoType.Line)
            {
              // Line annotations get s_diffSize on the bottom and left sides, the two sides
              // recalculated at this angle.
              original.Bottom += s_diffSize;
              original.Left += s_diffSize;
            }

            left -= original.Left;
            bottom -= original.Bottom;
            // Horizontal overflow becomes a negative left margin with column 0 set to 0; otherwise
            // column 0 fills the space on the left.
            if (rotateGrid.Width < (right + left))
            {
              original.Left = rotateGrid.Width - right - left;
              childGrid.ColumnDefinitions[1].Width = new GridLength(rotateGrid.Width - right, childGrid.ColumnDefinitions[1].Width.GridUnitType);
              childGrid.ColumnDefinitions[0].Width = new GridLength(0, childGrid.ColumnDefinitions[0].Width.GridUnitType);
            }
            else
            {
              original.Left = 0;
              childGrid.ColumnDefinitions[1].Width = new GridLength(left, childGrid.ColumnDefinitions[1].Width.GridUnitType);
              childGrid.ColumnDefinitions[0].Width = new GridLength(rotateGrid.Width - (right + left), childGrid.ColumnDefinitions[0].Width.GridUnitType);
            }
            // Vertical overflow becomes a negative bottom margin with row 2 set to 0. Otherwise
            // the margin is folded into row 1 and row 2 fills the space below.
            if (rotateGrid.Height < (top + bottom))
            {
              original.Bottom = rotateGrid.Height - top - bottom;
              childGrid.RowDefinitions[2].Height = new GridLength(0, childGrid.RowDefinitions[2].Height.GridUnitType);
              childGrid.RowDefinitions[1].Height = new GridLength(rotateGrid.Height - top, childGrid.RowDefinitions[1].Height.GridUnitType);
            }
            else
            {
              original.Bottom = 0;
              childGrid.RowDefinitions[2].Height = new GridLength(rotateGrid.Height - (top + bottom), childGrid.RowDefinitions[2].Height.GridUnitType);
              childGrid.RowDefinitions[1].Height = new GridLength(bottom, childGrid.RowDefinitions[1].Height.GridUnitType);
            }
            if (annotationType == AnnotationTypes.Line ||
              textMemoType == TextMemoType.Line)
            {
              original.Left -= s_diffSize;
              original.Bottom -= s_diffSize;
            }
            annotationBaseElement.Margin = original;
          }
          else
          {
            (childGrid.Children[i] as FrameworkElement).Margin = annotationBaseElement.Margin;
          }
        }
      }
    }

    /// <summary>
    /// At 270 degrees each annotation keeps its left offset in column 0 and its top offset in row
    /// 0. Column 2 and row 2 absorb the remaining space.
    /// </summary>
    private static void adjustAnnotationPosition270(Grid rotateGrid, System.Windows.Rect mediaBoxArea)
    {
      // The grid is laid out turned, so width and height are swapped just as at 90 degrees.
      rotateGrid.Width = mediaBoxArea.Height;
      rotateGrid.Height = mediaBoxArea.Width;
      foreach (Grid childGrid in rotateGrid.Children)
      {
        // left is column 0, right is column 1 (width), top is row 0 and bottom is row 1 (height).
        double left = childGrid.ColumnDefinitions[0].Width.Value;
        double right = childGrid.ColumnDefinitions[1].Width.Value;
        double top = childGrid.RowDefinitions[0].Height.Value;
        double bottom = childGrid.RowDefinitions[1].Height.Value;

        // If the top or left offset already reaches the new size, the whole rotate grid is
        // collapsed and the remaining children are skipped.
        if ((rotateGrid.Height <= top) ||
      (rotateGrid.Width <= left))
        {
          rotateGrid.Visibility = Visibility.Collapsed;
          return;
        }
        AnnotationTypes annotationType = (AnnotationTypes)CDtXamlExtend.ReadAttribute(rotateGrid, ExtendAttributes.Type);
        TextMemoType textMemoType = TextMemoType.None;
        if (annotationType == AnnotationTypes.TextMemo)
        {
          textMemoType = (TextMemoType)CDtXamlExtend.ReadAttribute(childGrid, ExtendAttributes.TextMemoType);
        }
        FrameworkElement annotationBaseElement = childGrid.Children[0] as FrameworkElement;
        for (int i = 0; i < childGrid.Children.Count; i++)
        {
          if (i == 0)
          {
            Thickness original = annotationBaseElement.Margin;
            if (annotationType == AnnotationTypes.Line ||
              textMemoType == TextMemoType.Line)
            {
              // Line annotations get s_diffSize on the bottom and right sides, the two sides
              // recalculated at this angle.
              original.Bottom += s_diffSize;
              original.Right += s_diffSize;
            }

            right -= original.Right;
            bottom -= original.Bottom;
            // Horizontal overflow becomes a negative right margin with column 2 set to 0;
            // otherwise column 2 fills the space on the right.
            if (rotateGrid.Width < (left + right))
            {
              original.Right = rotateGrid.Width - left - right;
              childGrid.ColumnDefinitions[1].Width = new GridLength(rotateGrid.Width - left, childGrid.ColumnDefinitions[1].Width.GridUnitType);
              childGrid.ColumnDefinitions[2].Width = new GridLength(0, childGrid.ColumnDefinitions[2].Width.GridUnitType);
            }
            else
            {
              original.Right = 0;
              childGrid.ColumnDefinitions[1].Width = new GridLength(right, childGrid.ColumnDefinitions[1].Width.GridUnitType);
              childGrid.ColumnDefinitions[2].Width = new GridLength(rotateGrid.Width - (left + right), childGrid.ColumnDefinitions[2].Width.GridUnitType);
            }
            // Vertical overflow becomes a negative bottom margin with row 2 set to 0; otherwise
            // row 2 fills the space below.
            if (rotateGrid.Height < (top + bottom))
            {
              original.Bottom = rotateGrid.Height - top - bottom;
              childGrid.RowDefinitions[2].Height = new GridLength(0, childGrid.RowDefinitions[2].Height.GridUnitType);
              childGrid.RowDefinitions[1].Height = new GridLength(rotateGrid.Height - top, childGrid.RowDefinitions[1].Height.GridUnitType);
            }
            else
            {
              original.Bottom = 0;
              childGrid.RowDefinitions[2].Height = new GridLength(rotateGrid.Height - (top + bottom), childGrid.RowDefinitions[2].Height.GridUnitType);
              childGrid.RowDefinitions[1].Height = new GridLength(bottom, childGrid.RowDefinitions[1].Height.GridUnitType);
            }
            if (annotationType == AnnotationTypes.Line ||
              textMemoType == TextMemoType.Line)
            {
              original.Right -= s_diffSize;
              original.Bottom -= s_diffSize;
            }
            annotationBaseElement.Margin = original;
          }
          else
          {
            (childGrid.Children[i] as FrameworkElement).Margin = annotationBaseElement.Margin;
          }
        }
      }
    }

    /// <summary>
    /// XAMLバージョン差分調整呼出し処理
    /// </summary>
    /// <param name="annotationGrid">操作対象の注釈グリッド</param>
    /// <param name="mediaBoxArea"></param>
    /// <param name="cropBoxArea"></param>
    private void convertNewVersionXaml(Grid annotationGrid, System.Windows.Rect mediaBoxArea, System.Windows.Rect cropBoxArea)
    {
      // With no annotations, nothing is converted and no version is written.
      if (0 == annotationGrid.Children.Count)
      {
        return;
      }

      // As in checkAreaAndVisible, only the first rotate grid's size and angle decide the branch.
      Grid annotationRoateGrid = annotationGrid.Children[0] as Grid;

      RotateTransform annotationTranform = annotationRoateGrid.RenderTransform as RotateTransform;
      if (annotationTranform == null)
      {
        annotationTranform = new RotateTransform();
      }

      double annotationWidth;
      double annotationHeight;
      // At 90 and 270 degrees the grid's Height is compared with the box width and its Width with
      // the box height.
      if ((annotationTranform.Angle == 90.0) || (annotationTranform.Angle == 270.0))
      {
        annotationWidth = annotationRoateGrid.Height;
        annotationHeight = annotationRoateGrid.Width;
      }
      else
      {
        annotationWidth = annotationRoateGrid.Width;
        annotationHeight = annotationRoateGrid.Height;
      }

      // 座標変換処理
      if ((annotationWidth.Equals(cropBoxArea.Width)) &&
        (annotationHeight.Equals(cropBoxArea.Height)) &&
        (mediaBoxArea.Equals(cropBoxArea)))
      {
        // If the first grid already has the CropBox size and the CropBox equals the MediaBox,
        // positions are left alone and only XamlVersion is set to m_fileVersion.
        CDtXamlExtend.WriteAttribute(annotationGrid, ExtendAttributes.XamlVersion, m_fileVersion);
      }
      else
      {
        // Each annotation first gets the CropBox offset, then is fitted to the MediaBox size. The
        // offset step can clear a grid's children when the annotation lies outside the MediaBox,
        // so the child count is checked before fitting.
        foreach (Grid childGrid in annotationGrid.Children)
        {
          CDtConvertDrawData.addBoxPositionDifference(childGrid, mediaBoxArea, cropBoxArea);
          if (childGrid.Children.Count != 0)
          {
            // ページサイズ差分調整
            CDtConvertDrawData.adjustAnnotationPosition(childGrid, mediaBoxArea);
          }
        }
        // The current version is written after conversion, so the output carries m_fileVersion.
        CDtXamlExtend.WriteAttribute(annotationGrid, ExtendAttributes.XamlVersion, m_fileVersion);

        // Visibility is checked against the CropBox after all grids are moved and resized; grids
        // collapsed earlier are skipped there.
        foreach (Grid childGrid in annotationGrid.Children)
        {
          CDtConvertDrawData.checkAnnotationVisibleInCropBox(childGrid, mediaBoxArea, cropBoxArea);
        }
      }
    }

    /// <summary>
    /// MediaBoxとCropBoxの差分値を加算する処理
    /// </summary>
    /// <param name="rotateGrid">操作対象の回転グリッド</param>
    /// <param name="mediaBoxArea"></param>
    /// <param name="cropBoxArea"></param>
    private static void addBoxPositionDifference(Grid rotateGrid, System.Windows.Rect mediaBoxArea, System.Windows.Rect cropBoxArea)
    {
      // Adds the CropBox's Left and Top, already relative to the MediaBox origin, to the offset
      // cells of the first child grid. The angle decides which cells are used; afterwards the
      // matching method fits the annotations to the MediaBox height.
      RotateTransform annotationTranform = rotateGrid.RenderTransform as RotateTransform;
      Grid annotationBaseGrid = rotateGrid.Children[0] as Grid;
      if (annotationTranform.Angle == 0)
      {
        // At 0 degrees column 0 gains the CropBox Left and row 0 gains the CropBox Top. For
        // example, column 0 = 100 with CropBox Left 20 becomes 120.
        annotationBaseGrid.ColumnDefinitions[0].Width = new GridLength(annotationBaseGrid.ColumnDefinitions[0].Width.Value + cropBoxArea.Left, annotationBaseGrid.ColumnDefinitions[0].Width.GridUnitType);
        annotationBaseGrid.RowDefinitions[0].Height = new GridLength(annotationBaseGrid.RowDefinitions[0].Height.Value + cropBoxArea.Top, annotationBaseGrid.RowDefinitions[0].Height.GridUnitType);
        CDtConvertDrawData.adjustPositionToCurrentMediaBoxYCoodinate0(rotateGrid, mediaBoxArea);
      }
      else if (annotationTranform.Angle == 90)
      {
        // At 90 degrees column 0 gains the CropBox Top and row 2 gains the CropBox Left.
        annotationBaseGrid.ColumnDefinitions[0].Width = new GridLength(annotationBaseGrid.ColumnDefinitions[0].Width.Value + cropBoxArea.Top, annotationBaseGrid.ColumnDefinitions[0].Width.GridUnitType);
        annotationBaseGrid.RowDefinitions[2].Height = new GridLength(annotationBaseGrid.RowDefinitions[2].Height.Value + cropBoxArea.Left, annotationBaseGrid.RowDefinitions[2].Height.GridUnitType);
        CDtConvertDrawData.adjustPositionToCurrentMediaBoxYCoodinate90(rotateGrid, mediaBoxArea);
      }
      else if (annotationTranform.Angle == 180)
      {
        // At 180 degrees the far cells move: column 2 gains the CropBox Left and row 2 the CropBox
        // Top.
        annotationBaseGrid.ColumnDefinitions[2].Width = new GridLength(annotationBaseGrid.ColumnDefinitions[2].Width.Value + cropBoxArea.Left, annotationBaseGrid.ColumnDefinitions[2].Width.GridUnitType);
        annotationBaseGrid.RowDefinitions[2].Height = new GridLength(annotationBaseGrid.RowDefinitions[2].Height.Value + cropBoxArea.Top, annotationBaseGrid.RowDefinitions[2].Height.GridUnitType);
        CDtConvertDrawData.adjustPositionToCurrentMediaBoxYCoodinate180(rotateGrid, mediaBoxArea);
      }
      else
      {
        // Any other angle is handled as 270 degrees: column 2 gains the CropBox Top and row 0 the
        // CropBox Left.
        annotationBaseGrid.ColumnDefinitions[2].Width = new GridLength(annotationBaseGrid.ColumnDefinitions[2].Width.Value + cropBoxArea.Top, annotationBaseGrid.ColumnDefinitions[2].Width.GridUnitType);
        annotationBaseGrid.RowDefinitions[0].Height = new GridLength(annotationBaseGrid.RowDefinitions[0].Height.Value + cropBoxArea.Left, annotationBaseGrid.RowDefinitions[0].Height.GridUnitType);
        CDtConvertDrawData.adjustPositionToCurrentMediaBoxYCoodinate270(rotateGrid, mediaBoxArea);
      }
    }

    /// <summary>
    /// At 0 degrees row 0 is the top offset, row 1 the annotation height and row 2 the space below.
    /// Rows are fitted into the MediaBox height.
    /// </summary>
    private static void adjustPositionToCurrentMediaBoxYCoodinate0(Grid rotateGrid, System.Windows.Rect mediaBoxArea)
    {
      foreach (Grid childGrid in rotateGrid.Children)
      {
        double top = childGrid.RowDefinitions[0].Height.Value;
        double bottom = childGrid.RowDefinitions[1].Height.Value;

        // A child whose top offset reaches the MediaBox bottom hides the whole annotation and
        // clears its children. The caller sees the empty list and skips fitting.
        if (mediaBoxArea.Height <= top)
        {
          rotateGrid.Visibility = Visibility.Collapsed;
          rotateGrid.Children.Clear();
          return;
        }
        AnnotationTypes annotationType = (AnnotationTypes)CDtXamlExtend.ReadAttribute(rotateGrid, ExtendAttributes.Type);
        TextMemoType textMemoType = TextMemoType.None;
        if (annotationType == AnnotationTypes.TextMemo)
        {
          textMemoType = (TextMemoType)CDtXamlExtend.ReadAttribute(childGrid, ExtendAttributes.TextMemoType);
        }
        FrameworkElement annotationBaseElement = childGrid.Children[0] as FrameworkElement;
        for (int i = 0; i < childGrid.Children.Count; i++)
        {
          if (i == 0)
          {
            Thickness original = annotationBaseElement.Margin;

            if (annotationType == AnnotationTypes.Line ||
              textMemoType == TextMemoType.Line)
            {
              // Line annotations get s_diffSize on the bottom margin during fitting; it is removed
              // again before the margin is stored.
              original.Bottom += s_diffSize;
            }

            // マージンがMediaBox領域を超えた場合
            if (mediaBoxArea.Height <= (top + bottom - original.Bottom))
            {
              // 設定したマージンを反映すると、アンカーグリッドが外枠領域を超えるため、外枠領域内に収める。
              original.Bottom = mediaBoxArea.Height - (top + bottom - original.Bottom);
              // If the annotation, less its bottom margin, reaches the MediaBox bottom, row 1 is
              // cut to the remaining height and row 2 becomes 0. The excess stays as a negative
              // bottom margin; for example, height 800, top 700, row 1 = 150 and margin 0 give row
              // 1 = 100 and Bottom = -50.
              childGrid.RowDefinitions[1].Height = new GridLength(mediaBoxArea.Height - top, childGrid.RowDefinitions[1].Height.GridUnitType);
              childGrid.RowDefinitions[2].Height = new GridLength(0, childGrid.RowDefinitions[2].Height.GridUnitType);
            }
            else
            {
              // Row 1 is set while original.Bottom still holds the margin, because its new height
              // uses it. For example, 150 with margin 10 becomes 140, and row 2 then takes the
              // rest of the height.
              childGrid.RowDefinitions[1].Height = new GridLength(bottom - original.Bottom, childGrid.RowDefinitions[1].Height.GridUnitType);
              original.Bottom = 0;
              childGrid.RowDefinitions[2].Height = new GridLength(mediaBoxArea.Height - (top + childGrid.RowDefinitions[1].Height.Value), childGrid.RowDefinitions[2].Height.GridUnitType);
            }

            if (annotationType == AnnotationTypes.Line ||
              textMemoType == TextMemoType.Line)
            {
              // Removes the s_diffSize added before fitting, so line margins keep their usual
              // offset.
              original.Bottom -= s_diffSize;
            }
            annotationBaseElement.Margin = original;
          }
          else
          {
            (childGrid.Children[i] as FrameworkElement).Margin = annotationBaseElement.Margin;
          }
        }
      }
    }

    /// <summary>
    /// At 90 degrees the fit runs along the columns: column 0 is the offset, column 1 the size and
    /// column 2 the rest. All are bounded by the MediaBox height because the grid is turned.
    /// </summary>
    private static void adjustPositionToCurrentMediaBoxYCoodinate90(Grid rotateGrid, System.Windows.Rect mediaBoxArea)
    {
      foreach (Grid childGrid in rotateGrid.Children)
      {
        double left = childGrid.ColumnDefinitions[0].Width.Value;
        double right = childGrid.ColumnDefinitions[1].Width.Value;

        // A child whose offset reaches the MediaBox height hides the annotation and clears its
        // children.
        if (mediaBoxArea.Height <= left)
        {
          rotateGrid.Visibility = Visibility.Collapsed;
          rotateGrid.Children.Clear();
          return;
        }
        AnnotationTypes annotationType = (AnnotationTypes)CDtXamlExtend.ReadAttribute(rotateGrid, ExtendAttributes.Type);
        TextMemoType textMemoType = TextMemoType.None;
        if (annotationType == AnnotationTypes.TextMemo)
        {
          textMemoType = (TextMemoType)CDtXamlExtend.ReadAttribute(childGrid, ExtendAttributes.TextMemoType);
        }

        FrameworkElement annotationBaseElement = childGrid.Children[0] as FrameworkElement;
        for (int i = 0; i < childGrid.Children.Count; i++)
        {
          if (i == 0)
          {
            Thickness original = annotationBaseElement.Margin;

            if (annotationType == AnnotationTypes.Line ||
              textMemoType == TextMemoType.Line)
            {
              // Line annotations get s_diffSize on the right margin during fitting.
              original.Right += s_diffSize;
            }

            // マージンがMediaBox領域を超えた場合
            if (mediaBoxArea.Height <= (left + right - original.Right))
            {
              // 設定したマージンを反映すると、アンカーグリッドが外枠領域を超えるため、外枠領域内に収める。
              original.Right = mediaBoxArea.Height - (left + right - original.Right);
              // Overflow cuts column 1 at the MediaBox height, sets column 2 to 0 and keeps the
              // excess as a negative right margin.
              childGrid.ColumnDefinitions[1].Width = new GridLength(mediaBoxArea.Height - left, childGrid.ColumnDefinitions[1].Width.GridUnitType);
              childGrid.ColumnDefinitions[2].Width = new GridLength(0, childGrid.ColumnDefinitions[2].Width.GridUnitType);
            }
            else
            {
              // Column 1 is set while original.Right still holds the margin, then column 2 takes
              // the remaining length.
              childGrid.ColumnDefinitions[1].Width = new GridLength(right - original.Right, childGrid.ColumnDefinitions[1].Width.GridUnitType);
              original.Right = 0;
              childGrid.ColumnDefinitions[2].Width = new GridLength(mediaBoxArea.Height - (left + childGrid.ColumnDefinitions[1].Width.Value), childGrid.ColumnDefinitions[2].Width.GridUnitType);
            }

            if (annotationType == AnnotationTypes.Line ||
              textMemoType == TextMemoType.Line)
            {
              original.Right -= s_diffSize;
            }
            annotationBaseElement.Margin = original;
          }
          else
          {
            (childGrid.Children[i] as FrameworkElement).Margin = annotationBaseElement.Margin;
          }
        }
      }
    }

    /// <summary>
    /// At 180 degrees the rows are fitted from the other end: row 2 is the offset, row 1 the size
    /// and row 0 the remainder.
    /// </summary>
    private static void adjustPositionToCurrentMediaBoxYCoodinate180(Grid rotateGrid, System.Windows.Rect mediaBoxArea)
    {
      foreach (Grid childGrid in rotateGrid.Children)
      {
        double top = childGrid.RowDefinitions[1].Height.Value;
        double bottom = childGrid.RowDefinitions[2].Height.Value;
        // A child whose offset in row 2 reaches the MediaBox height hides the annotation and
        // clears its children.
        if (mediaBoxArea.Height <= bottom)
        {
          rotateGrid.Visibility = Visibility.Collapsed;
          rotateGrid.Children.Clear();
          return;
        }
        AnnotationTypes annotationType = (AnnotationTypes)CDtXamlExtend.ReadAttribute(rotateGrid, ExtendAttributes.Type);
        TextMemoType textMemoType = TextMemoType.None;
        if (annotationType == AnnotationTypes.TextMemo)
        {
          textMemoType = (TextMemoType)CDtXamlExtend.ReadAttribute(childGrid, ExtendAttributes.TextMemoType);
        }

        FrameworkElement annotationBaseElement = childGrid.Children[0] as FrameworkElement;
        for (int i = 0; i < childGrid.Children.Count; i++)
        {
          if (i == 0)
          {

            Thickness original = annotationBaseElement.Margin;
            if (annotationType == AnnotationTypes.Line ||
              textMemoType == TextMemoType.Line)
            {
              // Line annotations get s_diffSize on the top margin during fitting.
              original.Top += s_diffSize;
            }

            // マージンがMediaBox領域を超えた場合
            if (mediaBoxArea.Height <= (bottom + top - original.Top))
            {
              // 設定したマージンを反映すると、アンカーグリッドが外枠領域を超えるため、外枠領域内に収める。
              original.Top = mediaBoxArea.Height - (bottom + top - original.Top);
              // Overflow cuts row 1 at the MediaBox height, sets row 0 to 0 and keeps the excess
              // as a negative top margin.
              childGrid.RowDefinitions[1].Height = new GridLength(mediaBoxArea.Height - bottom, childGrid.RowDefinitions[1].Height.GridUnitType);
              childGrid.RowDefinitions[0].Height = new GridLength(0, childGrid.RowDefinitions[0].Height.GridUnitType);
            }
            else
            {
              // Row 1 is set while original.Top still holds the margin, then row 0 takes the
              // remaining height.
              childGrid.RowDefinitions[1].Height = new GridLength(top - original.Top, childGrid.RowDefinitions[1].Height.GridUnitType);
              original.Top = 0;
              childGrid.RowDefinitions[0].Height = new GridLength(mediaBoxArea.Height - (bottom + childGrid.RowDefinitions[1].Height.Value), childGrid.RowDefinitions[0].Height.GridUnitType);
            }

            if (annotationType == AnnotationTypes.Line ||
              textMemoType == TextMemoType.Line)
            {
              original.Top -= s_diffSize;
            }
            annotationBaseElement.Margin = original;
          }
          else
          {
            (childGrid.Children[i] as FrameworkElement).Margin = annotationBaseElement.Margin;
          }
        }
      }
    }

    /// <summary>
    /// At 270 degrees column 2 is the offset, column 1 the size and column 0 the remainder, all
    /// bounded by the MediaBox height.
    /// </summary>
    private static void adjustPositionToCurrentMediaBoxYCoodinate270(Grid rotateGrid, System.Windows.Rect mediaBoxArea)
    {
      foreach (Grid childGrid in rotateGrid.Children)
      {
        double left = childGrid.ColumnDefinitions[1].Width.Value;
        double right = childGrid.ColumnDefinitions[2].Width.Value;
        // A child whose offset in column 2 reaches the MediaBox height hides the annotation and
        // clears its children.
        if (mediaBoxArea.Height <= right)
        {
          rotateGrid.Visibility = Visibility.Collapsed;
          rotateGrid.Children.Clear();
          return;
        }
        AnnotationTypes annotationType = (AnnotationTypes)CDtXamlExtend.ReadAttribute(rotateGrid, ExtendAttributes.Type);
        TextMemoType textMemoType = TextMemoType.None;
        if (annotationType == AnnotationTypes.TextMemo)
        {
          textMemoType = (TextMemoType)CDtXamlExtend.ReadAttribute(childGrid, ExtendAttributes.TextMemoType);
        }

        FrameworkElement annotationBaseElement = childGrid.Children[0] as FrameworkElement;
        for (int i = 0; i < childGrid.Children.Count; i++)
        {
          if (i == 0)
          {
            Thickness original = annotationBaseElement.Margin;

            if (annotationType == AnnotationTypes.Line ||
              textMemoType == TextMemoType.Line)
            {
              // Line annotations get s_diffSize on the left margin during fitting.
              original.Left += s_diffSize;
            }
            // マージンがMediaBox領域を超えた場合
            if (mediaBoxArea.Height <= (right + left - original.Left))
            {
              // 設定したマージンを反映すると、アンカーグリッドが外枠領域を超えるため、外枠領域内に収める。
              original.Left = mediaBoxArea.Height - (right + left - original.Left);
              // Overflow cuts column 1 at the MediaBox height, sets column 0 to 0 and keeps the
              // excess as a negative left margin.
              childGrid.ColumnDefinitions[1].Width = new GridLength(mediaBoxArea.Height - right, childGrid.ColumnDefinitions[1].Width.GridUnitType);
              childGrid.ColumnDefinitions[0].Width = new GridLength(0, childGrid.ColumnDefinitions[0].Width.GridUnitType);
            }
            else
            {
              // Column 1 is set while original.Left still holds the margin, then column 0 takes
              // the remaining length.
              childGrid.ColumnDefinitions[1].Width = new GridLength(left - original.Left, childGrid.ColumnDefinitions[1].Width.GridUnitType);
              original.Left = 0;
              childGrid.ColumnDefinitions[0].Width = new GridLength(mediaBoxArea.Height - (right + childGrid.ColumnDefinitions[1].Width.Value), childGrid.ColumnDefinitions[0].Width.GridUnitType);
            }

            if (annotationType == AnnotationTypes.Line ||
              textMemoType == TextMemoType.Line)
            {
              original.Left -= s_diffSize;
            }
            annotationBaseElement.Margin = original;
          }
          else
          {
            (childGrid.Children[i] as FrameworkElement).Margin = annotationBaseElement.Margin;
          }
        }
      }
    }

    /// <summary>
    /// 編集対象のXML Documentから使用するXML Nodeを取得します。
    /// 　以下を行います。
    /// 　● 仕様書管理ソフト V2.0.0 以降の注釈を、仕様書管理ソフト V2.0.0 以前の注釈にマージ。
    /// 　● 旧注釈を除去する。
    /// </summary>
    /// <param name="i_drawDataDocument">編集対象のXML Document</param>
    /// <returns>編集対象のXML Node</returns>
    private XmlNode getMergeAndVersionCheckedNode(XmlDocument i_drawDataDocument)
    {
      // MajorVersionUpの場合は、AnnotationXMLを取得しない。 かつ、マージ＆版数差分処理を行わない。
      if (CDtVersionDef.IsMajorUpVersion( this.CompatibleVersion ))
      {
        // A major-up compatible version skips the merge and filtering entirely, and callers
        // receive null.
        return null;
      }

      // iWTicketノードをエレメントとして取得
      var iw_drawDataDocumentRoot = i_drawDataDocument.DocumentElement;

      // 注釈ノードを取得
      var iw_annotationNode2 = iw_drawDataDocumentRoot.SelectSingleNode(PageDrawDataElements.Annotation.ToString());
      // Without an Annotation node directly under the root, null is returned and the newer
      // AnnotationAfterV200 node is ignored.
      if (null != iw_annotationNode2)
      {
        // 仕様書管理ソフト V2.0.0 以降で取得したノードを取得。データが空の場合は、マージしない。
        var iw_newXamlDataNode = iw_drawDataDocumentRoot.SelectSingleNode(PageDrawDataElements.AnnotationAfterV200.ToString());
        if (null != iw_newXamlDataNode)
        {
          // マージ処理
          CDtConvertDrawData.mergeAnnotationAfterV200(i_drawDataDocument, iw_annotationNode2, iw_newXamlDataNode);
        }

        // 旧注釈削除処理
        CDtConvertDrawData.removeUnknownAnnotation(iw_annotationNode2);
      }

      // Returns the Annotation node itself, edited in place, so its inner text holds the merged
      // and filtered XAML.
      return iw_annotationNode2;
    }

    /// <summary>
    /// Reads the merged and filtered XAML from DrawData without Convert's lock, image extraction or
    /// empty-result check.
    /// </summary>
    internal string GetXaml()
    {
      string drawDataString = null;
      XmlDocument drawDataDocument = null;
      XmlNode annotationNode = null;
      try
      {
        drawDataDocument = new XmlDocument();
        // The whole buffer is decoded as UTF-8. If the text does not even contain the ticket
        // element name, it is never parsed and null is returned; this is a substring test, not the
        // root-name test Convert uses.
        drawDataString = Encoding.UTF8.GetString(m_drawData.ToArray());
        if (drawDataString.Contains(PageDrawDataElements.elroVoAnnotationTicket.ToString()))
        {
          // 描画データノードを取得
          drawDataDocument.LoadXml(drawDataString);
          // A parse error in LoadXml propagates after the finally block has run.
          annotationNode = this.getMergeAndVersionCheckedNode(drawDataDocument);
        }
      }
      finally
      {
        if (null != drawDataDocument)
        {
          drawDataDocument.RemoveAll();
          drawDataDocument = null;
        }
        drawDataString = string.Empty;
      }

      if( null != annotationNode )
      {
        // The node was detached from the cleared document but keeps its own content, so its inner
        // text is still readable here.
        return annotationNode.InnerText;
      }
      return null;
    }
    #endregion private

    #region 注釈データ作成
    /// <summary>
    /// 文字注釈情報作成
    /// </summary>
    /// <param name="i_additionData">注釈データ</param>
    /// <returns>文字注釈情報</returns>
    public static CDtAbstractAnnotationInfo ConvertDtTextStampAnnotationInfo(CDtAdditionData i_additionData)
    {
      // Null input gives null.
      CDtStampAnnotationInfo iw_annotationInfo = null;
      if (null != i_additionData)
      {
        iw_annotationInfo = new CDtStampAnnotationInfo(AnnotationTypes.TextStamp);
        iw_annotationInfo.AppAnnotationType = AnnotationTypes.TextStamp;

        iw_annotationInfo.PageNumber = i_additionData.PageNo;
        // ExternalRect is the pixel bounding box of the rect after rotation. OriginalRect is the
        // unrotated rect, converted with ConvertPointToDevPixel.
        iw_annotationInfo.ExternalRect = CDtConvertDrawData.calculateRoateRect(i_additionData.RotateAngle, i_additionData.ExternalRect);
        iw_annotationInfo.OriginalRect = new System.Windows.Rect(CDtDataConvertCommon.ConvertPointToDevPixel(i_additionData.ExternalRect.X),
                                                       CDtDataConvertCommon.ConvertPointToDevPixel(i_additionData.ExternalRect.Y),
                                                       CDtDataConvertCommon.ConvertPointToDevPixel(i_additionData.ExternalRect.Width),
                                                       CDtDataConvertCommon.ConvertPointToDevPixel(i_additionData.ExternalRect.Height));
        // スタンプ回転角度
        iw_annotationInfo.DrawRotateAngle = 0;
        // Drawing angle 0, no offset and zoom 1 are fixed here; the stamp's actual rotation
        // travels in RotateAngle and RotatePoint set below.
        iw_annotationInfo.RenderingOffset = new System.Windows.Point(0, 0);
        iw_annotationInfo.ZoomRate = 1;

        #region テキストスタンプ情報
        // Each text entry becomes both a text stamp block and a PDF text info. The two loops walk
        // the same list, so both lists end up in the same order and length.
        if (null != i_additionData.TextBoxData)
        {
          // テキストスタンプブロック情報
          foreach (CDtTextData iw_textData in i_additionData.TextBoxData.TextDataList)
          {
            CDtPDFTextStampBlockInfo iw_blockInfo = new CDtPDFTextStampBlockInfo();
            iw_blockInfo.BlockType = DtBlockType.Normal;
            iw_blockInfo.TextFontSettings = new CDtPDFTextBoxFontSettings();
            iw_blockInfo.TextFontSettings.FontName = iw_textData.FontName;
            iw_blockInfo.TextFontSettings.FontSize = iw_textData.FontSize;
            iw_blockInfo.TextFontSettings.IsBold = iw_textData.IsBold;
            iw_blockInfo.TextFontSettings.IsItalic = iw_textData.IsItalic;
            iw_blockInfo.TextFontSettings.IsUnderline = iw_textData.UnderlineWidth > 0 ? true : false;
            iw_blockInfo.TextFontSettings.IsStrikethrough = iw_textData.StrikethroughWidth > 0 ? true : false;
            iw_blockInfo.TextFontSettings.Color = iw_textData.FontColor;
            // Transparency is stored as 1 minus Opacity; for example, opacity 0.8 gives 0.2.
            iw_blockInfo.TextFontSettings.Transparency = 1.0 - iw_textData.Opacity;

            // A CDtTextPropertySettings built from name, bold and italic supplies the WPF family,
            // weight, style and stretch values.
            CDtTextPropertySettings iw_textPropertySettings = new CDtTextPropertySettings();
            iw_textPropertySettings.FontName = iw_textData.FontName;
            iw_textPropertySettings.IsBold = iw_textData.IsBold;
            iw_textPropertySettings.IsItalic = iw_textData.IsItalic;
            iw_blockInfo.TextFontSettings.FontFamily = iw_textPropertySettings.FontFamily;
            iw_blockInfo.TextFontSettings.FontWeight = iw_textPropertySettings.FontWeight;
            iw_blockInfo.TextFontSettings.FontStyle = iw_textPropertySettings.FontStyle;
            iw_blockInfo.TextFontSettings.FontStretch = iw_textPropertySettings.FontStretch;

            CDtTextStampTextBoxInfo iw_textBoxInfo = new CDtTextStampTextBoxInfo();
            iw_textBoxInfo.Text = iw_textData.Text;
            // The text box rect is the union of all write offsets, and Rect.Empty is neutral for
            // Union. For example, (0,0,10,5) and (0,5,10,5) give (0,0,10,10).
            Rect iw_rect = Rect.Empty;
            foreach (Rect iw_findRect in iw_textData.TextWriteOffset)
            {
              iw_rect.Union(iw_findRect);
            }
            iw_textBoxInfo.TextRect = new System.Windows.Rect(CDtDataConvertCommon.ConvertPointToDevPixel(iw_rect.X),
                                                         CDtDataConvertCommon.ConvertPointToDevPixel(iw_rect.Y),
                                                         CDtDataConvertCommon.ConvertPointToDevPixel(iw_rect.Width),
                                                         CDtDataConvertCommon.ConvertPointToDevPixel(iw_rect.Height));

            iw_blockInfo.TextBoxInfoList.Add(iw_textBoxInfo);
            iw_blockInfo.TextStampAlignment = DtTextStampAlignment.Left;
            iw_blockInfo.BlockType = DtBlockType.Normal;
            // テキストブロック情報を作成
            iw_annotationInfo.PDFTextStampInfo.BlockTextInfoList.Add(iw_blockInfo);
          }

          // PDF文字注釈情報
          foreach (CDtTextData iw_textData in i_additionData.TextBoxData.TextDataList)
          {
            CDtPDFTextInfo iw_pdfTextInfo = new CDtPDFTextInfo();
            iw_pdfTextInfo.Text = iw_textData.Text;
            iw_pdfTextInfo.FontName = iw_textData.FontName;
            iw_pdfTextInfo.FontSize = iw_textData.FontSize;
            iw_pdfTextInfo.FontColor = iw_textData.FontColor;
            iw_pdfTextInfo.BaselineStart = new System.Windows.Point(CDtDataConvertCommon.ConvertPointToDevPixel(iw_textData.BaselineStart.X), 
                                                                    CDtDataConvertCommon.ConvertPointToDevPixel(iw_textData.BaselineStart.Y));
            iw_pdfTextInfo.IsBold = iw_textData.IsBold;
            iw_pdfTextInfo.IsItalic = iw_textData.IsItalic;
            iw_pdfTextInfo.StrikethroughStart = iw_textData.StrikethroughStart;
            iw_pdfTextInfo.StrikethroughEnd = iw_textData.StrikethroughEnd;
            iw_pdfTextInfo.StrikethroughWidth = iw_textData.StrikethroughWidth;
            iw_pdfTextInfo.UnderlineStart = iw_textData.UnderlineStart;
            iw_pdfTextInfo.UnderlineEnd = iw_textData.UnderlineEnd;
            iw_pdfTextInfo.UnderlineWidth = iw_textData.UnderlineWidth;
            iw_pdfTextInfo.StartIndex = 0;
            // EndIndex is the index of the last character, so an empty Text gives -1.
            iw_pdfTextInfo.EndIndex = iw_pdfTextInfo.Text.Length - 1;
            iw_pdfTextInfo.RotateAngle = 0;
            // The per-text transparency goes through CDtDataConvertCommon.ConvertToTransparency,
            // unlike the block font transparency computed directly above.
            iw_pdfTextInfo.TextTransparency = CDtDataConvertCommon.ConvertToTransparency(iw_textData.Opacity);
            foreach (Rect iw_rect in iw_textData.TextWriteOffset)
            {
              Rect ics_rect = new System.Windows.Rect(CDtDataConvertCommon.ConvertPointToDevPixel(iw_rect.X),
                                 CDtDataConvertCommon.ConvertPointToDevPixel(iw_rect.Y),
                                 CDtDataConvertCommon.ConvertPointToDevPixel(iw_rect.Width),
                                 CDtDataConvertCommon.ConvertPointToDevPixel(iw_rect.Height));
              iw_pdfTextInfo.TextWriteOffset.Add(ics_rect);
            }
            iw_pdfTextInfo.LineCount = iw_textData.LineCount;
            iw_annotationInfo.PDFTextStampInfo.PDFTextInfoList.Add(iw_pdfTextInfo);
          }
        }
        #endregion テキストスタンプ情報

        #region 図形枠情報
        // These frame defaults stay when there is no CircumFigureData: no figure, no border,
        // colors 0 and transparency 1.
        iw_annotationInfo.CircumFigureType = StampBoxTypes.None;
        iw_annotationInfo.BorderlineStyle = LineTypes.None;
        iw_annotationInfo.BorderlineWidth = 0;
        iw_annotationInfo.FillColor24Bit = 0;
        iw_annotationInfo.StrokeColor24Bit = 0;
        iw_annotationInfo.TransFill = 1;
        iw_annotationInfo.TransStroke = 1;

        if (null != i_additionData.CircumFigureData)
        {
          // The figure and line types are mapped to this library's enums; unknown values become
          // None.
          iw_annotationInfo.CircumFigureType = CDtConvertDrawData.setCircumFigureType(i_additionData.CircumFigureData.CircumFigureType);
          iw_annotationInfo.BorderlineStyle = CDtConvertDrawData.setBorderlineStyle(i_additionData.CircumFigureData.LineType);
          iw_annotationInfo.BorderlineWidth = i_additionData.CircumFigureData.LineWidth;
          iw_annotationInfo.FillColor24Bit = i_additionData.CircumFigureData.FillColor24Bit;
          iw_annotationInfo.StrokeColor24Bit = i_additionData.CircumFigureData.LineColor;
          iw_annotationInfo.TransFill = CDtDataConvertCommon.ConvertToTransparency(i_additionData.CircumFigureData.OpactiyFill);
          iw_annotationInfo.TransStroke = CDtDataConvertCommon.ConvertToTransparency(i_additionData.CircumFigureData.OpactiyStroke);
        }
        #endregion 図形枠情報
        iw_annotationInfo.RotateAngle = i_additionData.RotateAngle;
        iw_annotationInfo.RotatePoint = new System.Windows.Point(CDtDataConvertCommon.ConvertPointToDevPixel(i_additionData.RotatePoint.X), CDtDataConvertCommon.ConvertPointToDevPixel(i_additionData.RotatePoint.Y));
        // RotatePoint and ClipRect go through ConvertPointToDevPixel like the other rectangles, so
        // all geometry on the info is in pixels.
        iw_annotationInfo.ClipRect = new System.Windows.Rect(CDtDataConvertCommon.ConvertPointToDevPixel(i_additionData.ClipRect.X), CDtDataConvertCommon.ConvertPointToDevPixel(i_additionData.ClipRect.Y), CDtDataConvertCommon.ConvertPointToDevPixel(i_additionData.ClipRect.Width), CDtDataConvertCommon.ConvertPointToDevPixel(i_additionData.ClipRect.Height));
        // テキストボックスの枠
        iw_annotationInfo.PDFTextStampInfo.BorderRect = new System.Windows.Rect(0, 0, iw_annotationInfo.OriginalRect.Width, iw_annotationInfo.OriginalRect.Height);
      }
      return (iw_annotationInfo);
    }

    /// <summary>
    /// 図形注釈情報作成
    /// </summary>
    /// <param name="i_additionData">注釈データ</param>
    /// <returns>画像図形注釈情報</returns>
    public static CDtAbstractAnnotationInfo ConvertDtImageStampAnnotationInfo(CDtAdditionData i_additionData)
    {
      // Null input gives null.
      CDtStampAnnotationInfo iw_annotationInfo = null;
      if (null != i_additionData)
      {
        iw_annotationInfo = new CDtStampAnnotationInfo(AnnotationTypes.ImageStamp);
        iw_annotationInfo.AppAnnotationType = AnnotationTypes.ImageStamp;

        iw_annotationInfo.PageNumber = i_additionData.PageNo;
        iw_annotationInfo.ExternalRect = CDtConvertDrawData.calculateRoateRect(i_additionData.RotateAngle, i_additionData.ExternalRect);
        iw_annotationInfo.OriginalRect = new System.Windows.Rect(CDtDataConvertCommon.ConvertPointToDevPixel(i_additionData.ExternalRect.X),
                                                       CDtDataConvertCommon.ConvertPointToDevPixel(i_additionData.ExternalRect.Y),
                                                       CDtDataConvertCommon.ConvertPointToDevPixel(i_additionData.ExternalRect.Width),
                                                       CDtDataConvertCommon.ConvertPointToDevPixel(i_additionData.ExternalRect.Height));
        // スタンプ回転角度
        iw_annotationInfo.DrawRotateAngle = 0;
        iw_annotationInfo.RenderingOffset = new System.Windows.Point(0, 0);
        iw_annotationInfo.ZoomRate = 1;

        #region イメージ画像情報
        if (null != i_additionData.ImageData)
        {
          // Without a file path the image is passed as in-memory data. Jpeg, Tiff and Bmp set
          // LogoKind, and any other kind leaves it unchanged; with a path only LogoFilePath is
          // set.
          if (String.IsNullOrEmpty(i_additionData.ImageData.ImageFilePath))
          {
            iw_annotationInfo.LogoMemory = i_additionData.ImageData.GetImageMemory();
            if (i_additionData.ImageData.ImageKind == DtImageKind.Jpeg)
            {
              iw_annotationInfo.LogoKind = DtLogoKinds.Jpeg;
            }
            else if (i_additionData.ImageData.ImageKind == DtImageKind.Tiff)
            {
              iw_annotationInfo.LogoKind = DtLogoKinds.Tiff;
            }
            else if (i_additionData.ImageData.ImageKind == DtImageKind.Bmp)
            {
              iw_annotationInfo.LogoKind = DtLogoKinds.Bmp;
            }
          }
          else
          {
            iw_annotationInfo.LogoFilePath = i_additionData.ImageData.ImageFilePath;
          }
        }
        #endregion イメージ画像情報
        
        #region 図形枠情報
        iw_annotationInfo.CircumFigureType = StampBoxTypes.None;
        iw_annotationInfo.BorderlineStyle = LineTypes.None;
        iw_annotationInfo.BorderlineWidth = 0;
        iw_annotationInfo.FillColor24Bit = 0;
        iw_annotationInfo.StrokeColor24Bit = 0;
        // Fill transparency follows the image opacity through ConvertToTransparency.
        iw_annotationInfo.TransFill = CDtDataConvertCommon.ConvertToTransparency(i_additionData.ImageData.ImageOpacity);
        // ペンを透明化
        iw_annotationInfo.TransStroke = 0.0;
        #endregion 図形枠情報
        iw_annotationInfo.RotatePoint = new System.Windows.Point(CDtDataConvertCommon.ConvertPointToDevPixel(i_additionData.RotatePoint.X), CDtDataConvertCommon.ConvertPointToDevPixel(i_additionData.RotatePoint.Y));
        iw_annotationInfo.ClipRect = new System.Windows.Rect(CDtDataConvertCommon.ConvertPointToDevPixel(i_additionData.ClipRect.X), CDtDataConvertCommon.ConvertPointToDevPixel(i_additionData.ClipRect.Y), CDtDataConvertCommon.ConvertPointToDevPixel(i_additionData.ClipRect.Width), CDtDataConvertCommon.ConvertPointToDevPixel(i_additionData.ClipRect.Height));
      }

      return (iw_annotationInfo);
    }

    /// <summary>
    /// 直線・複線注釈情報作成
    /// </summary>
    /// <param name="i_additionData">注釈データ</param>
    /// <returns>直線・複線注釈情報</returns>
    public static IList<CDtAbstractAnnotationInfo> ConvertDtLineAnnotationInfo(CDtAdditionData i_additionData)
    {
      // Null input gives null; otherwise the list has one entry per line data item.
      List<CDtAbstractAnnotationInfo> iw_annotationInfo = null;
      if (null != i_additionData)
      {
        iw_annotationInfo = new List<CDtAbstractAnnotationInfo>();
        foreach (CDtLineData iw_line in i_additionData.LineDataList)
        {
          CDtAbstractAnnotationInfo iw_info = null;

          List<System.Windows.Point> iw_pointCollection = new List<System.Windows.Point>();
          foreach (System.Windows.Point iw_point in iw_line.Points)
          {
            // Points are relative to ExternalRect, so its X and Y are added before the conversion
            // to pixels.
            System.Windows.Point iw_tmp = new Point(CDtDataConvertCommon.ConvertPointToDevPixel(iw_point.X + i_additionData.ExternalRect.X), CDtDataConvertCommon.ConvertPointToDevPixel(iw_point.Y + i_additionData.ExternalRect.Y));
            // 座標リスト
            iw_pointCollection.Add(iw_tmp);
          }
          // Exactly two points make a straight line. Other counts make a polygon when the first
          // and last raw points are equal, and a polyline otherwise.
          if (iw_line.Points.Count == 2)
          {
            // 直線注釈情報
            CDtLineAnnotationInfo iw_lineAnnotationInfo = new CDtLineAnnotationInfo(AnnotationTypes.Line);
            iw_lineAnnotationInfo.AppAnnotationType = AnnotationTypes.Line;

            iw_lineAnnotationInfo.StartPoint = iw_pointCollection[0];
            iw_lineAnnotationInfo.EndPoint = iw_pointCollection[1];
            iw_lineAnnotationInfo.DrawRotateAngle = i_additionData.RotateAngle;

            iw_lineAnnotationInfo.LineStyle = iw_line.LineType;
            iw_lineAnnotationInfo.LineWidth = iw_line.LineThickness;
            iw_lineAnnotationInfo.LineStrokeColor24Bit = iw_line.LineColor;
            // 塗りつぶしなし
            iw_lineAnnotationInfo.LineFillColor24Bit = 0;
            iw_lineAnnotationInfo.TransLineStroke = 0.0;
            iw_lineAnnotationInfo.TransLineFill = 0.0;
            // 矢印なし
            iw_lineAnnotationInfo.LineStartPointStyle = LineEndTypes.None;
            iw_lineAnnotationInfo.LineEndPointStyle = LineEndTypes.None;
            // 外接矩形作成
            double iw_size = 0.0;
            // Two values count as equal only when their difference is below double.Epsilon, which
            // for finite doubles means they are exactly equal.
            Func<double, double, bool> EpsilonEqual = (left, right) =>
            {
              return (Math.Abs(left - right) < double.Epsilon);
            };
            // 縦線
            if (EpsilonEqual(iw_lineAnnotationInfo.StartPoint.X, iw_lineAnnotationInfo.EndPoint.X))
            {
              // A line with equal X values is treated as vertical, and everything else as
              // horizontal with a zero-height rect. For example, (10,10) to (10,50) gives
              // (10,10,0,40).
              if (iw_lineAnnotationInfo.StartPoint.Y < iw_lineAnnotationInfo.EndPoint.Y)
              {
                iw_size = iw_lineAnnotationInfo.EndPoint.Y - iw_lineAnnotationInfo.StartPoint.Y;
                iw_lineAnnotationInfo.ExternalRect = new Rect(iw_lineAnnotationInfo.StartPoint.X, iw_lineAnnotationInfo.StartPoint.Y, 0, iw_size);
              }
              else
              {
                iw_size = iw_lineAnnotationInfo.StartPoint.Y - iw_lineAnnotationInfo.EndPoint.Y;
                iw_lineAnnotationInfo.ExternalRect = new Rect(iw_lineAnnotationInfo.EndPoint.X, iw_lineAnnotationInfo.EndPoint.Y, 0, iw_size);
              }
            }
            // 横線
            else
            {
              // The rect starts at the end with the smaller X and spans the X distance, at that
              // end's Y.
              if (iw_lineAnnotationInfo.StartPoint.X < iw_lineAnnotationInfo.EndPoint.X)
              {
                iw_size = iw_lineAnnotationInfo.EndPoint.X - iw_lineAnnotationInfo.StartPoint.X;
                iw_lineAnnotationInfo.ExternalRect = new Rect(iw_lineAnnotationInfo.StartPoint.X, iw_lineAnnotationInfo.StartPoint.Y, iw_size, 0);
              }
              else
              {
                iw_size = iw_lineAnnotationInfo.StartPoint.X - iw_lineAnnotationInfo.EndPoint.X;
                iw_lineAnnotationInfo.ExternalRect = new Rect(iw_lineAnnotationInfo.EndPoint.X, iw_lineAnnotationInfo.EndPoint.Y, iw_size, 0);
              }
            }

            iw_info = iw_lineAnnotationInfo;
          }
          else
          {
            int iw_lastIndex = iw_line.Points.Count - 1;

            // Closing is tested with Point equality, an exact comparison on the raw points before
            // conversion.
            if (iw_line.Points[0] == iw_line.Points[iw_lastIndex])
            {
              // 多角形注釈情報
              CDtPolygonAnnotationInfo iw_polygonAnnotationInfo = new CDtPolygonAnnotationInfo();
              iw_polygonAnnotationInfo.AppAnnotationType = AnnotationTypes.Polygon;

              iw_polygonAnnotationInfo.DrawRotateAngle = i_additionData.RotateAngle;

              iw_polygonAnnotationInfo.BorderlineStyle = iw_line.LineType;
              iw_polygonAnnotationInfo.BorderlineWidth = iw_line.LineThickness;
              iw_polygonAnnotationInfo.StrokeColor24Bit = iw_line.LineColor;
              // 塗りつぶしなし
              iw_polygonAnnotationInfo.FillColor24Bit = int.MinValue;
              iw_polygonAnnotationInfo.TransStroke = 0.0;
              iw_polygonAnnotationInfo.TransFill = 0.0;

              // 座標リスト
              Rect iw_externalRect = new Rect(iw_pointCollection[0],iw_pointCollection[1]);
              // The repeated closing point is left out, so 5 points give 4 vertices. The bounds
              // start from the first two points and grow with each vertex.
              for (int iw_index = 0; iw_index < iw_lastIndex; iw_index++)
              {
                // 座標リスト
                iw_polygonAnnotationInfo.VerticesPositions.Add(iw_pointCollection[iw_index]);
                iw_externalRect.Union(iw_pointCollection[iw_index]);
              }

              // The bounds grow by half the stroke width on each side, so they cover the drawn
              // stroke. For example, a stroke of 4 pixels adds 2 on every side.
              double iw_offsetValue = CDtPDFModelCommon.PointToDevPixel(iw_line.LineThickness);
              iw_externalRect.Inflate(iw_offsetValue / 2, iw_offsetValue / 2);
              iw_polygonAnnotationInfo.ExternalRect = iw_externalRect;

              iw_info = iw_polygonAnnotationInfo;
            }
            else
            {
              // 多角線注釈情報
              CDtPolylineAnnotationInfo iw_polylineAnnotationInfo = new CDtPolylineAnnotationInfo();
              iw_polylineAnnotationInfo.AppAnnotationType = AnnotationTypes.Polyline;

              iw_polylineAnnotationInfo.DrawRotateAngle = i_additionData.RotateAngle;

              iw_polylineAnnotationInfo.LineStyle = iw_line.LineType;
              iw_polylineAnnotationInfo.LineWidth = iw_line.LineThickness;
              iw_polylineAnnotationInfo.LineStrokeColor24Bit = iw_line.LineColor;
              // 塗りつぶしなし
              iw_polylineAnnotationInfo.LineFillColor24Bit = 0;
              iw_polylineAnnotationInfo.TransLineStroke = 0.0;
              iw_polylineAnnotationInfo.TransLineFill = 0.0;
              // 矢印なし
              iw_polylineAnnotationInfo.LineStartPointStyle = LineEndTypes.None;
              iw_polylineAnnotationInfo.LineEndPointStyle = LineEndTypes.None;

              iw_polylineAnnotationInfo.StartPoint = iw_pointCollection[0];
              iw_polylineAnnotationInfo.EndPoint = iw_pointCollection[iw_lastIndex];
              // 座標リスト
              Rect iw_externalRect = new Rect(iw_polylineAnnotationInfo.StartPoint,iw_polylineAnnotationInfo.EndPoint);
              // Polylines keep every point, including the last, so 4 points give 4 vertices.
              for (int iw_index = 0; iw_index <= iw_lastIndex; iw_index++)
              {
                // 座標リスト
                iw_polylineAnnotationInfo.VerticesPositions.Add(iw_pointCollection[iw_index]);
                iw_externalRect.Union(iw_pointCollection[iw_index]);
              }
              double iw_offsetValue = CDtPDFModelCommon.PointToDevPixel(iw_line.LineThickness);
              iw_externalRect.Inflate(iw_offsetValue / 2, iw_offsetValue / 2);
              iw_polylineAnnotationInfo.ExternalRect = iw_externalRect;

              iw_info = iw_polylineAnnotationInfo;
            }
          }
          if (iw_info != null)
          {
            // Every info produced gets the page number of the addition data.
            iw_info.PageNumber = i_additionData.PageNo;
            iw_annotationInfo.Add(iw_info);
          }
        }
      }
      return (iw_annotationInfo);
    }

    /// <summary>
    /// 画像のSource属性を、画像ファイルパスを参照するBitmapImage要素に変換する
    /// </summary>
    /// <param name="xaml"></param>
    /// <returns></returns>
    private static string changeImageData(string xaml)
    {
      // Each Image whose Source names an existing file gets an Image.Source property element
      // instead of the attribute. It holds a BitmapImage with UriSource set to the path and
      // CacheOption OnLoad, so the image is read fully while the XAML loads.
      XmlDocument doc = new XmlDocument();
      doc.LoadXml(xaml);
      foreach (XmlNode node in doc.GetElementsByTagName(AnnotationElementNames.Image.ToString()))
      {
        //"Image.Source"タグを付加
        XmlAttributeCollection attribute = node.Attributes;
        // Each Image element is expected to carry a Source attribute; sources that are not
        // existing files stay as attributes.
        XmlNode attributeNode = attribute.GetNamedItem(AnnotationAttributeNames.Source.ToString());
        string path = attributeNode.InnerText;
        if (File.Exists(path))
        {
          attribute.RemoveNamedItem(AnnotationAttributeNames.Source.ToString());
          // New elements take the root's namespace URI, so XamlReader resolves them in the same
          // namespace as the rest of the annotation XAML.
          XmlElement elem = doc.CreateElement("Image.Source", doc.DocumentElement.NamespaceURI);
          XmlNode elemNode = node.AppendChild(elem);

          XmlElement bitmapNode = doc.CreateElement("BitmapImage", doc.DocumentElement.NamespaceURI);
          bitmapNode.SetAttribute("UriSource", path);
          bitmapNode.SetAttribute("CacheOption", "OnLoad");
          elemNode.AppendChild(bitmapNode);
        }
      }
      return doc.OuterXml;
    }

    /// <summary>
    /// BitmapImage要素を、画像ファイルパスのSource属性に戻す
    /// </summary>
    /// <param name="xaml"></param>
    /// <returns></returns>
    private static string restoreImageData(string xaml)
    {
      XmlDocument doc = new XmlDocument();
      doc.LoadXml(xaml);
      // Reverses changeImageData. The first child's first child of an Image is taken as the bitmap
      // element, its UriSource becomes the Source attribute again, and the property element is
      // removed.
      foreach (XmlNode node in doc.GetElementsByTagName(AnnotationElementNames.Image.ToString()))
      {
        if (node.FirstChild != null)
        {
          XmlNode sourceChildNode = node.FirstChild.FirstChild;
          if (sourceChildNode != null)
          {
            XmlAttributeCollection attribute = sourceChildNode.Attributes;
            // The bitmap element must have a UriSource attribute.
            string path = attribute.GetNamedItem("UriSource").InnerText;
            attribute.RemoveAll();

            ((node as XmlElement)).SetAttribute("Source", path);
            node.RemoveChild(node.FirstChild);
          }
        }
      }

      return doc.OuterXml;
    }


    /// <summary>
    /// 回転時のRectを算出
    /// </summary>
    /// <param name="i_rotateAngle">回転角度</param>
    /// <param name="i_rect">Rect</param>
    /// <returns>回転時の最大数値</returns>
    private static Rect calculateRoateRect(double i_rotateAngle, System.Windows.Rect i_rect)
    {
      // The four corners are rotated about the rect's center by rotationPoint, and the
      // axis-aligned bounds of the results are returned.
      CDtQuad quad = new CDtQuad();
      quad.SetQuad(i_rect.TopLeft.X, i_rect.TopLeft.Y, i_rect.TopRight.X, i_rect.TopRight.Y, i_rect.BottomRight.X, i_rect.BottomRight.Y, i_rect.BottomLeft.X, i_rect.BottomLeft.Y);

      Point iw_center = CDtPDFModelCommon.GetCenterPoint(quad);
      // TopLeft回転後
      Point iw_newTopLeft = CDtConvertDrawData.rotationPoint(i_rect.TopLeft, iw_center, i_rotateAngle);
      // TopRight回転後
      Point iw_newTopRight = CDtConvertDrawData.rotationPoint(i_rect.TopRight, iw_center, i_rotateAngle);
      // BottomRight回転後
      Point iw_newBottomRight = CDtConvertDrawData.rotationPoint(i_rect.BottomRight, iw_center, i_rotateAngle);
      // BottomLeft回転後
      Point iw_newBottomLeft = CDtConvertDrawData.rotationPoint(i_rect.BottomLeft, iw_center, i_rotateAngle);

      double iw_x0 = 0, iw_x1 = 0, iw_y0 = 0, iw_y1 = 0;

      // xの最小値取 = 「new TopLeft.x」、「new TopRight.x」、「new BottomRight.x」、「new BottomLeft.x」
      iw_x0 = Math.Min(iw_newTopLeft.X, iw_newTopRight.X);
      iw_x0 = Math.Min(iw_x0, iw_newBottomRight.X);
      iw_x0 = Math.Min(iw_x0, iw_newBottomLeft.X);

      // xの最大値取 = 「new TopLeft.x」、「new TopRight.x」、「new BottomRight.x」、「new BottomLeft.x」
      iw_x1 = Math.Max(iw_newTopLeft.X, iw_newTopRight.X);
      iw_x1 = Math.Max(iw_x1, iw_newBottomRight.X);
      iw_x1 = Math.Max(iw_x1, iw_newBottomLeft.X);

      // yの最小値取 = 「new TopLeft.y」、「new TopRight.y」、「new BottomRight.y」、「new BottomLeft.y」
      iw_y0 = Math.Min(iw_newTopLeft.Y, iw_newTopRight.Y);
      iw_y0 = Math.Min(iw_y0, iw_newBottomRight.Y);
      iw_y0 = Math.Min(iw_y0, iw_newBottomLeft.Y);

      // yの最大値取 = 「new TopLeft.y」、「new TopRight.y」、「new BottomRight.y」、「new BottomLeft.y」
      iw_y1 = Math.Max(iw_newTopLeft.Y, iw_newTopRight.Y);
      iw_y1 = Math.Max(iw_y1, iw_newBottomRight.Y);
      // Points are scaled to pixels by 96/72. For example, a 72x36 rect at (0,0) turned 90 degrees
      // has bounds (18,-18,36,72) in points, returned as (24,-24,48,96).
      iw_y1 = Math.Max(iw_y1, iw_newBottomLeft.Y);

      // 回転後Rect(Pixcel単位)
      return (new Rect(iw_x0 * 96d / 72d, iw_y0 * 96d / 72d, (iw_x1 - iw_x0) * 96d / 72d, (iw_y1 - iw_y0) * 96d / 72d));
    }

    /// <summary>
    /// 回転後の座標計算（回転方向：左回転(−rotateAngle)）
    /// </summary>
    /// <param name="i_targetPoint">ポイント</param>
    /// <param name="i_centerPoint">中央ポイント</param>
    /// <param name="i_rotateAngle">回転角度</param>
    /// <returns>回転後ポイント</returns>
    private static Point rotationPoint(Point i_targetPoint, Point i_centerPoint, double i_rotateAngle)
    {
      Point iw_point = new Point();

      // Degrees are converted to radians for Math.Cos and Math.Sin.
      double iw_angle = i_rotateAngle * Math.PI / 180;

      // 回転後の角度
      double iw_cos = Math.Cos(iw_angle * -1);
      // With the negated angle the formulas below give x' = x cos a - y sin a and y' = y cos a + x
      // sin a. For example, angle 90 moves the offset (10,0) to about (0,10); Math.Cos of that
      // angle is not exactly zero.
      double iw_sin = Math.Sin(iw_angle * -1);

      // 中心座標からの距離
      double iw_x = i_targetPoint.X - i_centerPoint.X;
      double iw_y = i_targetPoint.Y - i_centerPoint.Y;

      // 回転後座標算出
      iw_point.X = iw_x * iw_cos + iw_y * iw_sin;
      iw_point.Y = iw_y * iw_cos - iw_x * iw_sin;

      // The rotated offset is moved back so the result is in the same coordinates as the input
      // point.
      iw_point.X += i_centerPoint.X;
      iw_point.Y += i_centerPoint.Y;

      return (iw_point);
    }

    /// <summary>
    /// 図形タイプ設定処理（type変換）
    /// </summary>
    /// <param name="i_circumFigureType">枠タイプ</param>
    /// <returns>枠タイプ</returns>
    private static StampBoxTypes setCircumFigureType(DtCircumFigureType i_circumFigureType)
    {
      var iw_circumFigureType = StampBoxTypes.None;

      // Only Circle and Square are mapped; every other figure type gives StampBoxTypes.None.
      if (i_circumFigureType == DtCircumFigureType.Circle)
      {
        iw_circumFigureType = StampBoxTypes.Round;
      }
      else if (i_circumFigureType == DtCircumFigureType.Square)
      {
        iw_circumFigureType = StampBoxTypes.Square;
      }

      return (iw_circumFigureType);
    }


    /// <summary>
    /// 枠線の線種設定処理（Type変換）
    /// </summary>
    /// <param name="i_lineType">DtLineType</param>
    /// <returns>LineTypes</returns>
    private static LineTypes setBorderlineStyle(DtLineType i_lineType)
    {
      // Each listed DtLineType maps to the LineTypes member of the same name; any other value
      // gives None.
      LineTypes iw_borderlineStyle = LineTypes.None;

      // 実線
      if (i_lineType == DtLineType.Solid)
      {
        iw_borderlineStyle = LineTypes.Solid;
      }
      // 点線
      else if (i_lineType == DtLineType.Dot)
      {
        iw_borderlineStyle = LineTypes.Dot;
      }
      // 破線
      else if (i_lineType == DtLineType.Dash)
      {
        iw_borderlineStyle = LineTypes.Dash;
      }
      // 一点鎖線
      else if (i_lineType == DtLineType.DashDot)
      {
        iw_borderlineStyle = LineTypes.DashDot;
      }
      // 二点鎖線
      else if (i_lineType == DtLineType.DashDotDot)
      {
        iw_borderlineStyle = LineTypes.DashDotDot;
      }
      // 中点線
      else if (i_lineType == DtLineType.DotMiddle)
      {
        iw_borderlineStyle = LineTypes.DotMiddle;
      }
      // 大点線
      else if (i_lineType == DtLineType.DotLarge)
      {
        iw_borderlineStyle = LineTypes.DotLarge;
      }
      // 中一点鎖線
      else if (i_lineType == DtLineType.DashDotMiddle)
      {
        iw_borderlineStyle = LineTypes.DashDotMiddle;
      }
      // 大一点鎖線
      else if (i_lineType == DtLineType.DashDotLarge)
      {
        iw_borderlineStyle = LineTypes.DashDotLarge;
      }
      // 長一点鎖線
      else if (i_lineType == DtLineType.DotLongDash)
      {
        iw_borderlineStyle = LineTypes.DotLongDash;
      }

      return (iw_borderlineStyle);
    }
    #endregion 注釈データ作成
    #region Dispose

    /// <summary>
    /// オブジェクト破棄処理
    /// </summary>
    public void Dispose()
    {
      // Dispose(true) releases the wait events, and SuppressFinalize keeps the runtime from
      // finalizing this object afterwards.
      Dispose(true);
      // ファイナライズ回避
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// 指定して破棄
    /// </summary>
    /// <param name="i_disposing">破棄フラグ</param>
    protected virtual void Dispose(bool i_disposing)
    {
    // m_disposed makes repeated Dispose calls do nothing after the first.
    if( false == m_disposed )
    {
      // The wait events are released only when called with true, as Dispose() does; with false
      // only the flag is set.
      if (i_disposing)
      {
        if( null != m_CallThreadWaitEvent )
        {
          m_CallThreadWaitEvent.Dispose();
          m_CallThreadWaitEvent = null;
        }

        if( null != m_STAWaitEvent )
        {
          m_STAWaitEvent.Dispose();
          m_STAWaitEvent = null;
        }
      }

      m_disposed = true;
    }
    }
    #endregion Dispose

    #endregion Method
  }
}
