/*
 * Adapts one CDtESealData record into bindable properties for a row of the manage-signature dialog
 * list. Title, Signature and SignatureType are computed on each read from the wrapped record, with
 * icons looked up in the application resources. They fall back to an empty string or null when no
 * record is set. Only IsVisible writes back to the record and raises PropertyChanged, through
 * NotifyPropertyChanged.
 */
using System.ComponentModel;
using w = System.Windows;
using wm = System.Windows.Media;
using Selnevel.elroVo.Editor.Annotation.FileControl;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageSignatureDialog
{
    /// <summary>
    /// 管理签名Dialog签名列表的项自定义数据类
    /// </summary>
    internal sealed class CDtSignatureListItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Assigning this record raises no change notification for any of the properties derived
        /// from it.
        /// </summary>
        private CDtESealData _eSealData;
        /// <summary>
        /// 电子签名数据
        /// </summary>
        public CDtESealData ESealData
        {
            get
            {
                return _eSealData;
            }
            set
            {
                _eSealData = value;
            }
        }

        /// <summary>
        /// 签名标题
        /// </summary>
        public string Title
        {
            get
            {
                if (_eSealData == null)
                    return string.Empty;

                return _eSealData.Name;
            }
        }

        /// <summary>
        /// 签名图
        /// </summary>
        public w.Media.ImageSource Signature
        {
            get
            {
                w.Media.ImageSource result = null;

                // Only a Default seal gets the SealListDefaultIcon resource. Any other seal, a
                // missing resource or a resource that is not an ImageSource yields null.
                if (_eSealData != null
                    && _eSealData.ESeal == ESeals.Default)
                {
                    result = w.Application.Current.TryFindResource("SealListDefaultIcon") as w.Media.ImageSource;
                }
                return result;
            }
        }

        /// <summary>
        /// 签名类型图（图片签名/文字签名）
        /// </summary>
        public w.Media.ImageSource SignatureType
        {
            get
            {
                w.Media.ImageSource result = null;

                if (_eSealData != null)
                {
                    // Image and text seal types map to their own list icons, and any other type
                    // returns null.
                    if (_eSealData.ESealType == ESealTypes.ImageESeal)
                    {
                        result = w.Application.Current.TryFindResource("SealListImageIcon") as w.Media.ImageSource;
                    }
                    else if (_eSealData.ESealType == ESealTypes.TextESeal)
                    {
                        result = w.Application.Current.TryFindResource("SealListTextIcon") as w.Media.ImageSource;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// 是否显示
        /// </summary>
        public bool IsVisible
        {
            get
            {
                bool result = false;

                // Reports false when no record is attached.
                if (_eSealData != null)
                {
                    result = _eSealData.IsVisible;
                }

                return result;
            }
            set
            {
                // With no record the assignment is dropped, and an unchanged value raises no
                // event, so listeners hear only of real changes to the record.
                if (_eSealData != null
                    && value != _eSealData.IsVisible)
                {
                    _eSealData.IsVisible = value;
                    NotifyPropertyChanged("IsVisible");
                }
            }
        }

        public CDtSignatureListItem()
            : base()
        {
        }

        private void NotifyPropertyChanged(string property)
        {
            // Without subscribers the event field is null, so the check avoids invoking it.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
}
