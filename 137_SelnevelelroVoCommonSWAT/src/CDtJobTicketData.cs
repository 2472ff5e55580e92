/*
 * Base ticket data shared by the PDF, image and Office tickets: the list of files to correct and
 * the list of OCR languages. Both lists are created lazily by their getters and replaced only by
 * copying through the Set methods. Clone also uses those methods, so a clone gets lists of its
 * own.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.SWAT
{
    /// <summary>
    /// ジョブチケットを作成等するために必要な情報を保持するベースクラスです。
    /// </summary>
    public class CDtJobTicketData : ICloneable
    {
        /// <summary>
        /// 補正対象となるファイルパス一覧へのアクセス用インスタンス。
        /// </summary>
        private IList<string> _contentFilePath;

        /// <summary>
        /// ocr言語リストのアクセス用インスタンス。
        /// </summary>
        private IList<DtSwatOCRLanguage> _ocrLanguageList;

        /// <summary>
        /// 補正対象となるファイルパス一覧を取得します。
        /// </summary>
        public IList<string> ContentFilePathList
        {
            get
            {
                // Created on first read, so the getter never returns null and callers may add to
                // the list directly.
                if (_contentFilePath == null)
                {
                    _contentFilePath = new List<string>();
                }
                return _contentFilePath;
            }
        }

        /// <summary>
        /// Ocr言語リストを取得します。
        /// </summary>
        public IList<DtSwatOCRLanguage> OCRLanguageList
        {
            get
            {
                if (_ocrLanguageList == null)
                {
                    _ocrLanguageList = new List<DtSwatOCRLanguage>();
                }

                return _ocrLanguageList;
            }
        }

        /// <summary>
        /// 既定のコンストラクタです。
        /// </summary>
        protected CDtJobTicketData()
        {
        }

        /// <summary>
        /// 現在のオブジェクトの文字列表現を返します。
        /// </summary>
        /// <returns>文字列。</returns>
        public override string ToString()
        {
            // Reading the list properties here also creates empty lists if none existed yet.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "ContentFilePathList", this.ContentFilePathList,
                "OCRLanguageList", this.OCRLanguageList);
        }

        /// <summary>
        /// 現在のオブジェクトの複製を返します。
        /// </summary>
        /// <returns>複製後のオブジェクト。</returns>
        public virtual object Clone()
        {
            // MemberwiseClone copies the subclass's value fields too, but it leaves both list
            // fields pointing at this object's lists; the two Set calls below replace them with
            // new lists holding the same elements.
            var copyObj = (CDtJobTicketData)this.MemberwiseClone();
            copyObj.SetContentFilePathList(this.ContentFilePathList);
            copyObj.SetOCRLanguageList(this.OCRLanguageList);
            return copyObj;
        }

        /// <summary>
        /// 補正対象ファイルパスのリストを設定します。
        /// </summary>
        /// <param name="i_pathList">ファイルパスのリスト。</param>
        public void SetContentFilePathList(IList<string> i_pathList)
        {
            // A null argument is ignored and the current list stays. A non-null list is copied, so
            // later changes to the caller's list don't reach this object: passing a list of two
            // paths and then adding a third to it leaves this object with two.
            if (i_pathList != null)
            {
                _contentFilePath = new List<string>(i_pathList);
            }
        }

        /// <summary>
        /// OCR言語リストを設定します。
        /// </summary>
        /// <param name="i_ocrLanguageList">OCR言語リスト。</param>
        public void SetOCRLanguageList(IList<DtSwatOCRLanguage> i_ocrLanguageList)
        {
            if (i_ocrLanguageList != null)
            {
                _ocrLanguageList = new List<DtSwatOCRLanguage>(i_ocrLanguageList);
            }
        }
    }
}
