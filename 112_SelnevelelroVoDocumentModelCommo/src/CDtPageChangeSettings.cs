/*
 * Describes one page change like the chapter version, with an extra kind for a custom page layout
 * and an IsVariableFieldEditing flag. The two setters guard each other: the flag can be true only
 * while Kind is None or Update, and Kind can take other values only while the flag is false. To go
 * from an editing Update to Move, clear the flag first, then set Kind.
 */
using System;
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.Common
{
    public class CDtPageChangeSettings
    {
        public enum DtKind
        {
            None = 0,
            Add,
            Delete,
            Update,
            Move,
            /// <summary>ページのレイアウトを任意のレイアウトに変更した（統合原稿の変更結果）</summary>
            CustomPageLayout,
        }


        private DtKind _kind = DtKind.None;
        public DtKind Kind
        {
            set
            {
                // Example: with IsVariableFieldEditing true, setting Kind to Move throws
                // InvalidOperationException and _kind keeps its old value. Setting None or Update
                // always succeeds.
                switch (value)
                {
                    case DtKind.None:
                    case DtKind.Update:
                        break;

                    default:
                        if (IsVariableFieldEditing)
                        {
                            throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "IsVariableFieldEditingがtrueの場合はKindに{0}は設定不可.", value));
                        }
                        break;
                }
                _kind = value;
            }
            get
            {
                return _kind;
            }
        }


        public int OldPageIndex { set; get; }
        public int NewPageIndex { set; get; }

        private bool _isVariableFieldEditing = false;
        public bool IsVariableFieldEditing
        {
            set
            {
                // Setting false is always allowed. Setting true is refused while Kind is Add,
                // Delete, Move or CustomPageLayout.
                if (value && Kind != DtKind.None && Kind != DtKind.Update)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Kindが{0}の場合はIsVariableFieldEditingにtrueは設定不可.", Kind));
                }
                _isVariableFieldEditing = value;
            }
            get
            {
                return _isVariableFieldEditing;
            }
        }

        public CDtPageChangeSettings()
        {
            // Kind is set before the flag, and both values pass their setter checks starting from
            // the field defaults.
            Kind = DtKind.None;
            OldPageIndex = -1;
            NewPageIndex = -1;
            IsVariableFieldEditing = false;
        }


        public override string ToString()
        {
            var str = string.Empty;
            try
            {
                StringBuilder builder = new StringBuilder();
                builder.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
                builder.AppendFormat(CultureInfo.CurrentCulture, ", Kind: {0}", Kind);
                builder.AppendFormat(CultureInfo.CurrentCulture, ", OldPageIndex: {0}", OldPageIndex);
                builder.AppendFormat(CultureInfo.CurrentCulture, ", NewPageIndex: {0}", NewPageIndex);
                builder.AppendFormat(CultureInfo.CurrentCulture, ", IsVariableFieldEditing: {0}", IsVariableFieldEditing);
                str = builder.ToString();
            }
            catch (Exception)
            {
                str = string.Empty;
                throw;
            }
            return str;
        }
    }
}
