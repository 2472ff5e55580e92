/*
 * Describes one chapter change: its kind and the chapter's index before and after the change, with
 * a ToString that writes all three.
 */
using System;
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.Common
{
    public class CDtChapterChangeSettings
    {
        public enum DtKind
        {
            None = 0,
            Add,
            Delete,
            Update,
            Move,
        }

        public DtKind Kind { set; get; }

        public int OldChapterIndex { set; get; }
        public int NewChapterIndex { set; get; }

        public CDtChapterChangeSettings()
        {
            Kind = DtKind.None;
            // -1 marks an index that is not set, so a new instance has kind None and both indexes
            // at -1.
            OldChapterIndex = -1;
            NewChapterIndex = -1;
        }


        public override string ToString()
        {
            var str = string.Empty;
            try
            {
                StringBuilder _builder = new StringBuilder();
                _builder.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
                _builder.AppendFormat(CultureInfo.CurrentCulture, ", Kind: {0}", Kind);
                _builder.AppendFormat(CultureInfo.CurrentCulture, ", OldChapterIndex: {0}", OldChapterIndex);
                _builder.AppendFormat(CultureInfo.CurrentCulture, ", NewChapterIndex: {0}", NewChapterIndex);
                str = _builder.ToString();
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
