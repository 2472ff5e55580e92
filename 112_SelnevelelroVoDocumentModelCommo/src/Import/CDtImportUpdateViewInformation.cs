using System;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.Common.Import
{
    /// <summary>
    /// Document Model import 更新イベントデータ
    /// </summary>
    public class CDtImportUpdateViewInformation
    {
        /// <summary>
        /// Upload events(P2.0-X)
        /// </summary>
        public DtImportUpdateViewEventKind EventKind
        {
            get;
            set;
        }

        /// <summary>
        /// Event Message.Extend event data(P2.0-X)
        /// </summary>
        public Object Information
        {
            // A plain object whose type is not checked here, so readers must cast it themselves.
            get;
            set;
        }
        /// <summary>
        /// default constructor
        ///  evtkind = none message = null
        /// </summary>
        public CDtImportUpdateViewInformation()
        {
            // Starts as None with no payload, until the caller sets both values.
            this.EventKind = DtImportUpdateViewEventKind.None;
            this.Information = null;
        }

        /// <summary>
        /// このインスタンスを表す文字列を返します。
        /// </summary>
        /// <returns>
        /// イベント種別とイベント情報を含む文字列
        /// </returns>
        public override string ToString()
        {
            return string.Format(
                        CultureInfo.CurrentCulture,
                        "EventKind: {0}, Information: {1}",
                        this.EventKind,
                        this.Information
                        );
        }
    }
}
