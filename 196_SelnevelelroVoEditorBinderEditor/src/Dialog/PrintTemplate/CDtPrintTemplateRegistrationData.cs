/*
 * Holds the editable state of a print template being registered: its name, three icon images, an
 * automatic or fixed paper-orientation flag, and two lists of setting strings. It implements
 * INotifyPropertyChanged so bound views refresh. The name, icon and flag setters raise
 * PropertyChanged only when the value actually changes, passing the matching PROPERTY_NAME
 * constant. The two setting lists are created on first read and kept afterwards, and
 * CurrentSettingStringList picks one of them from IsAutoPaperOrient each time it is read. The
 * constructor starts in automatic mode and creates the icon data, logging rather than throwing if
 * that fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;


using Selnevel.elroVo.Common.FontManager;

using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Integrate.DocumentImport;

using Selnevel.elroVo.Binder.PrintTemplate;
using System.Globalization;

namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.PrintTemplate
{
    /// <summary>
    /// プリントテンプレート登録用データ
    /// </summary>
    public class CDtPrintTemplateRegistrationData : INotifyPropertyChanged
    {
        #region member variable
        /// <summary>
        /// These strings are the names sent in PropertyChanged events and equal the property names,
        /// so renaming a property without updating its constant leaves name-filtering listeners
        /// missing the change.
        /// </summary>
        public static readonly string PROPERTY_NAME_TEMPLATE_NAME            = "PrintTemplateName";
        public static readonly string PROPERTY_NAME_LARGE_ICONIMAGE          = "LargeIconImage";
        public static readonly string PROPERTY_NAME_MIDDLE_ICONIMAGE         = "MiddleIconImage";
        public static readonly string PROPERTY_NAME_SMALL_ICONIMAGE          = "SmallIconImage";
        public static readonly string PROPERTY_NAME_IS_AUTO_PAPER_ORIENDT    = "IsAutoPaperOrient";

        /// <summary>
        /// Stays null until first read through its property, so code should go through
        /// AutoPaperOrientSettingStringList or FixedPaperOrientSettingStringList rather than the
        /// fields.
        /// </summary>
        private List<CDtSettingString> _autoPaperOrientSettingStringList;
        private List<CDtSettingString> _fixedPaperOrientSettingStringList;

        private string _printTemplateName = string.Empty;
        private ImageSource _largeIconImage, _middleIconImage, _smallIconImage;

        private bool _isAutoPaperOrient;
        #endregion

        #region property
        /// <summary>
        /// 自動用設定情報リスト
        /// </summary>
        public IList<CDtSettingString> AutoPaperOrientSettingStringList
        {
            get
            {
                // After the first read the same list instance is returned every time, so items a
                // caller adds to it persist in this object.
                if( _autoPaperOrientSettingStringList == null )
                {
                    _autoPaperOrientSettingStringList = new List<CDtSettingString>();
                }

                return _autoPaperOrientSettingStringList;
            }
        }

        /// <summary>
        /// 固定用設定情報リスト
        /// </summary>
        public IList<CDtSettingString> FixedPaperOrientSettingStringList
        {
            get
            {
                if( _fixedPaperOrientSettingStringList == null )
                {
                    _fixedPaperOrientSettingStringList = new List<CDtSettingString>();
                }

                return _fixedPaperOrientSettingStringList;
            }
        }

        /// <summary>
        /// 現在の設定情報リスト(AutoPaperOrientの値に依存する)
        /// </summary>
        public IList<CDtSettingString> CurrentSettingStringList
        {
            get
            {
                IList<CDtSettingString> result = null;

                // Re-evaluated on every read, so changing IsAutoPaperOrient makes this return the
                // other list. No notification is raised under this property's name, so a view
                // bound to it updates only when it reacts to the IsAutoPaperOrient change.
                if( IsAutoPaperOrient == true )
                {
                    // 自動
                    result = AutoPaperOrientSettingStringList;
                }
                else
                {
                    // 固定
                    result = FixedPaperOrientSettingStringList;
                }

                return result;
            }
        }

        /// <summary>
        /// アイコン用のイメージ設定情報
        /// </summary>
        public CDtPrintTemplateIconControlData PrintTemplateIcon { get; set; }

        /// <summary>
        /// プリントテンプレート名(「NotifyPropertyChanged」プロパティ)
        /// </summary>
        public string PrintTemplateName
        {
            get
            {
                return _printTemplateName;
            }
            set
            {
                // string.Equals compares ordinally and accepts nulls. For example, setting "A"
                // twice raises one event, while setting null when the field holds the empty string
                // counts as a change.
                if (!string.Equals(_printTemplateName, value))
                {
                    _printTemplateName = value;
                    OnPropertyChanged(PROPERTY_NAME_TEMPLATE_NAME);
                }
            }
        }

        /// <summary>
        /// ラージアイコンイメージ(「NotifyPropertyChanged」プロパティ)
        /// </summary>
        public ImageSource LargeIconImage
        {
            get
            {
                return _largeIconImage;
            }
            set
            {
                // object.Equals handles nulls and defers to the image's own Equals, so assigning
                // the same instance again raises no event.
                if (!object.Equals(_largeIconImage, value))
                {
                    _largeIconImage = value;
                    OnPropertyChanged(PROPERTY_NAME_LARGE_ICONIMAGE);
                }
            }
        }

        /// <summary>
        /// ミドルアイコンイメージ(「NotifyPropertyChanged」プロパティ)
        /// </summary>
        public ImageSource MiddleIconImage
        {
            get
            {
                return _middleIconImage;
            }
            set
            {
                if (!object.Equals(_middleIconImage, value))
                {
                    _middleIconImage = value;
                    OnPropertyChanged(PROPERTY_NAME_MIDDLE_ICONIMAGE);
                }
            }
        }

        /// <summary>
        /// スモールアイコンイメージ(「NotifyPropertyChanged」プロパティ)
        /// </summary>
        public ImageSource SmallIconImage
        {
            get
            {
                return _smallIconImage;
            }
            set
            {
                if (!object.Equals(_smallIconImage, value))
                {
                    _smallIconImage = value;
                    OnPropertyChanged(PROPERTY_NAME_SMALL_ICONIMAGE);
                }
            }
        }

        /// <summary>
        /// 用紙向き自動化設定のフラグ値(「NotifyPropertyChanged」プロパティ)
        /// </summary>
        public bool IsAutoPaperOrient
        {
            get
            {
                return _isAutoPaperOrient;
            }
            set
            {
                // The two bools are boxed and compared by value, so only a real true/false switch
                // raises the event and flips CurrentSettingStringList.
                if (!object.Equals(_isAutoPaperOrient, value))
                {
                    _isAutoPaperOrient = value;
                    OnPropertyChanged(PROPERTY_NAME_IS_AUTO_PAPER_ORIENDT);
                }
            }
        }
        #endregion

        #region constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtPrintTemplateRegistrationData()
        {
            try
            {
                // If creating the icon data throws, PrintTemplateIcon stays null and the next line
                // is skipped, leaving IsAutoPaperOrient false.
                this.PrintTemplateIcon = new CDtPrintTemplateIconControlData();
                // Writes the field directly, so no PropertyChanged fires during construction while
                // the default is set to automatic orientation.
                _isAutoPaperOrient = true;
            }
            catch (Exception ex)
            {//例外処理
                // The exception is logged and swallowed, so construction still returns an object,
                // possibly without icon data.
                CDtDefines.Logger.LogErrorException(ex);
            }
        }
        #endregion

        #region method
        /// <summary>
        /// 文字列に変換する
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // For example, a template named Invoice gives "PrintTemplateName : Invoice"; an empty
            // name leaves nothing after the colon.
            return String.Format(CultureInfo.CurrentCulture, "PrintTemplateName : {0}", PrintTemplateName);
        }
        #endregion

        #region event
        /// <summary>
        /// PropertyChanged用イベントハンドラ
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1030:ExtensibleInformationForPropertyChanged")]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// プロパティ変更通知イベント
        /// </summary>
        /// <param name="i_information"></param>
        private void OnPropertyChanged(string i_information)
        {
            // Raising is skipped when no handler is subscribed; the event args carry the property
            // name given by the caller.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(i_information));
            }
        }
        #endregion
    }
}
