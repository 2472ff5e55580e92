/*
 * Holds the settings of one favorite annotation entry: its ID, name, image path, caret mode,
 * tooltip size, free-insert flag and a list of child entries. IsEnable is derived from
 * IsProcessing and is the only property that raises PropertyChanged, so bound views are notified
 * only when that state flips. Two static properties look up context-menu resources from the
 * application on first use and cache them per thread. ToXml serializes the ID, image path, caret
 * mode and each child's own XML into one element string.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using Selnevel.elroVo.Editor.Annotation.FileControl.Common;
using Selnevel.iW.Common.Library.Log;
using System.Text;
using System.Xml;
using System.Windows;

namespace Selnevel.elroVo.Editor.Annotation.FileControl.Favorite
{
    /// <summary>
    /// クイックアノテーションデータ
    /// </summary>
    [CLSCompliant(false)]
    public class CDtFavoriteAnnotationData : INotifyPropertyChanged
    {
        /// <summary>
        /// 子要素のリスト
        /// </summary>
        private Collection<CDtFavoriteAnnotationChildData> _favoriteAnnotationChildList;

        /// <summary>
        /// クイックアノテーションID
        /// </summary>
        private string _favoriteAnnotationID = string.Empty;

        /// <summary>
        /// クイックアノテーション名
        /// </summary>
        private string _favoriteName = string.Empty;

        /// <summary>
        /// クイックパレットアノテーション画像
        /// </summary>
        private string _favoriteAnnotationImagePath = string.Empty;

        /// <summary>
        /// キャレットモード
        /// </summary>
        private CaretMode _caretMode;

        /// <summary>
        /// 活性/非活性指定用変数
        /// </summary>
        private bool _isEnable;

        /// <summary>
        /// メニュー処理中の指定
        /// </summary>
        private bool _isProcessing;

        /// <summary>
        /// パレットクイックの右クリックメニュー
        /// </summary>
        [ThreadStatic]
        private static object s_palletFavoriteContextMenu;

        /// <summary>
        /// リボンクイックの右クリックメニュー
        /// </summary>
        [ThreadStatic]
        private static object s_ribbonFavoriteContextMenu;

        /// <summary>
        /// クイックパレットのサイズ
        /// </summary>
        private Size _favoriteTooltipSize;

        /// <summary>
        /// フリー挿入ケース
        /// </summary>
        private bool _isFreeInsert;

        /// <summary>
        /// INotifyPropertyChanged.PropertyChanged イベントへのアクセスを表します。
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// クイックアノテーション子要素リスト取得
        /// </summary>
        public Collection<CDtFavoriteAnnotationChildData> FavoriteAnnotationChildList
        {
            // The getter has no setter, so the list created in the constructor stays the same
            // instance; callers add or remove children through the collection itself, and ToXml
            // writes them in collection order.
            get { return this._favoriteAnnotationChildList; }
        }

        /// <summary>
        /// クイックアノテーションID取得、設定
        /// </summary>
        public string FavoriteAnnotationID
        {
            get { return _favoriteAnnotationID; }
            set { _favoriteAnnotationID = value; }
        }

        /// <summary>
        /// クイックアノテーション名取得、設定
        /// </summary>
        public string FavoriteName
        {
            get { return _favoriteName; }
            set { _favoriteName = value; }
        }

        /// <summary>
        /// クイックアノテーション画像パス取得、設定
        /// </summary>
        public string FavoriteAnnotationImagePath
        {
            get { return _favoriteAnnotationImagePath; }
            set { _favoriteAnnotationImagePath = value; }
        }

        /// <summary>
        /// キャレットモード取得、設定
        /// </summary>
        public CaretMode CaretMode
        {
            get { return _caretMode; }
            set { _caretMode = value; }
        }

        /// <summary>
        /// 活性/非活性取得、設定
        /// </summary>
        public bool IsEnable
        {
            get
            {
                return this._isEnable;
            }

            // Private, so IsEnable changes only through the constructor or the IsProcessing
            // setter. PropertyChanged fires only on a real change: setting true when it is already
            // true raises nothing.
            private set
            {
                if (this._isEnable != value)
                {
                    this._isEnable = value;
                    this.NotifyPropertyChanged("IsEnable");
                }
            }
        }

        /// <summary>
        /// メニュー処理中フラグ取得、設定
        /// </summary>
        public bool IsProcessing
        {
            get
            {
                return this._isProcessing;
            }

            // IsEnable is kept as the inverse of IsProcessing. For example, setting IsProcessing
            // to true sets IsEnable to false and raises PropertyChanged("IsEnable"). No
            // notification is raised for IsProcessing itself, and assigning the current value does
            // nothing.
            set
            {
                if (this._isProcessing != value)
                {
                    this._isProcessing = value;
                    IsEnable = !this._isProcessing;
                }
            }
        }

        /// <summary>
        /// パレットクイックの右クリックメニュー取得
        /// </summary>
        public static object PalletFavoriteContextMenu
        {
            get
            {
                // The cache field is ThreadStatic, so each thread does its own lookup.
                // TryFindResource returns null when the key is not found, so a missing resource is
                // looked up again on every get instead of being cached.
                if (s_palletFavoriteContextMenu == null)
                {
                    s_palletFavoriteContextMenu = Application.Current.TryFindResource("PalletFavoriteContextMenu");
                }

                return s_palletFavoriteContextMenu;
            }
        }

        /// <summary>
        /// リボンクイックの右クリックメニュー
        /// </summary>
        public static object RibbonFavoriteContextMenu
        {
            get
            {
                if (s_ribbonFavoriteContextMenu == null)
                {
                    s_ribbonFavoriteContextMenu = Application.Current.TryFindResource("RibbonFavoriteContextMenu");
                }

                return s_ribbonFavoriteContextMenu;
            }
        } 

        /// <summary>
        /// クイックパレットのサイズ取得、設定
        /// </summary>
        public Size FavoriteTooltipSize
        {
            get { return _favoriteTooltipSize; }
            set { _favoriteTooltipSize = value; }
        }

        /// <summary>
        /// フリー挿入ケース取得、設定
        /// </summary>
        public bool IsFreeInsert
        {
            get { return _isFreeInsert; }
            set { _isFreeInsert = value; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtFavoriteAnnotationData()
        {
            // Creating the list here means ToXml's null check passes for every instance built
            // through this constructor.
            this._favoriteAnnotationChildList = new Collection<CDtFavoriteAnnotationChildData>();

            this._isProcessing = false;
            // This goes through the setter rather than the field. Because _isEnable starts as
            // false, a new instance begins enabled and not processing.
            this.IsEnable = true;
        }

        /// <summary>
        /// オブジェクトを文字列で表現します。
        /// </summary>
        /// <returns>パラメータをまとめた文字列</returns>
        public override string ToString()
        {
            // FavoriteName, FavoriteTooltipSize and IsFreeInsert are not part of this text; only
            // the listed name/value pairs are formatted, using the current culture.
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                new object[]
                {
                    "Base", base.ToString(),
                    "CaretMode", CaretMode,
                    "FavoriteAnnotationChildList", FavoriteAnnotationChildList,
                    "FavoriteAnnotationID", FavoriteAnnotationID,
                    "FavoriteAnnotationImagePath", FavoriteAnnotationImagePath,
                    "IsEnable", IsEnable,
                    "IsProcessing", IsProcessing
                });
        }

        /// <summary>
        /// オブジェクトをXML形式に変換する
        /// </summary>
        /// <returns>変換結果</returns>
        public string ToXml()
        {
            // XMLの生成
            string returnXmlString = string.Empty;

            // Only the ID, image path, caret mode and children are written. FavoriteName,
            // FavoriteTooltipSize and IsFreeInsert do not appear in the XML, and the method
            // returns an empty string if the child list is null.
            try
            {
                // 子要素のリストがnullでない限り
                if (this._favoriteAnnotationChildList != null)
                {
                    StringBuilder favoriteXmlStrBuilder = new StringBuilder();

                    XmlWriterSettings xmlSetting = new XmlWriterSettings();
                    xmlSetting.ConformanceLevel = ConformanceLevel.Auto;
                    xmlSetting.Encoding = Encoding.UTF8;
                    xmlSetting.Indent = true;
                    // ConformanceLevel.Auto lets the writer produce a bare element with no
                    // WriteStartDocument call, so the result starts directly with the
                    // FavoriteAnnotationData element. Each child's ToXml output is inserted with
                    // WriteRaw, which neither escapes nor checks it, so every child must return
                    // well-formed XML. The builder is read only after the using block, because
                    // disposing the writer flushes its buffered output.
                    using (XmlWriter xmlWriter = XmlWriter.Create(favoriteXmlStrBuilder, xmlSetting))
                    {
                        // クイックアノテーションタグ開始
                        xmlWriter.WriteStartElement(FavoriteAnnotationSettingTags.FavoriteAnnotationData.ToString());

                        // クイックアノテーションID要素書込み
                        CDtFileControlCommon.WriteXmlString(xmlWriter, FavoriteAnnotationSettingTags.FavoriteAnnotationID.ToString(), this._favoriteAnnotationID);

                        // クイックアノテーション画像パス要素書込み
                        CDtFileControlCommon.WriteXmlString(
                            xmlWriter,
                            FavoriteAnnotationSettingTags.FavoriteAnnotationImagePath.ToString(),
                            this._favoriteAnnotationImagePath);

                        // キャレットモード要素書込み
                        CDtFileControlCommon.WriteXmlString(
                            xmlWriter,
                            FavoriteAnnotationSettingTags.CaretMode.ToString(),
                            this._caretMode.ToString());

                        // 子要素のリスト分繰り返し
                        foreach (CDtFavoriteAnnotationChildData favoriteAnnotationChild in this._favoriteAnnotationChildList)
                        {
                            // 子要素XML書込み
                            xmlWriter.WriteRaw(favoriteAnnotationChild.ToXml());
                        }

                        // クイックアノテーションタグ終了
                        xmlWriter.WriteEndElement();
                    }

                    // 生成したXMLを追加
                    returnXmlString += favoriteXmlStrBuilder.ToString();
                }
            }
            // 例外発生時
            catch (Exception out_e)
            {
                // The exception is logged and then rethrown with a bare throw, which keeps the
                // original stack trace. The caller receives the exception instead of a partial
                // string.
                CDtDefines.LOGGER.LogErrorException(out_e);
                throw;   
            }

            // すべて終了したら
            return returnXmlString;
        }

        /// <summary>
        /// プロパティ変更通知。
        /// </summary>
        /// <param name="propertyName">プロパティ名</param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            // With no subscribers the event field is null, so the check skips raising the event
            // rather than throwing.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
