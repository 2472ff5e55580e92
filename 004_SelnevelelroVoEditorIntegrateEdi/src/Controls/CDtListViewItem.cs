/*
 * A list view row that postpones selecting an already selected row from mouse press to mouse
 * release. Pressing a selected row marks the event handled and records the postponement in
 * m_DoSelectButtonUp. On release it runs the base press handling and then the base release
 * handling. Presses on unselected rows keep the base behavior.
 */
namespace Selnevel.elroVo.Editor.Integrate.Editor.Controls
{
    using System.Globalization;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtListViewItem"]/overview/*'/>
    public class CDtListViewItem : ListViewItem
    {
        /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtListViewItem"]/DoSelectButtonUp/*'/>
        private bool m_DoSelectButtonUp;

        /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtListViewItem"]/toString/*'/>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} ", base.ToString());
        }
        /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtListViewItem"]/OnMouseLeftButtonDownMouseButtonEventArgs/*'/>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (e == null)
            {
                throw new System.ArgumentNullException("e");
            }

            // Only single clicks are examined. For a double click the flag keeps its value, and
            // the press goes to the base unless something already handled it.
            if (e.ClickCount == 1)
            {
                if (!this.IsSelected)
                {
                    //選択されていないときは処理を続行
                    this.m_DoSelectButtonUp = false;
                }
                else
                {
                    //選択されているときは処理を強制中断(MouseUpで選択状態にする)
                    e.Handled = true;
                    this.m_DoSelectButtonUp = true;
                }
            }

            if (!e.Handled)
            {
                base.OnMouseLeftButtonDown(e);
            }
        }
        /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtListViewItem"]/OnMouseLeftButtonUpMouseButtonEventArgs/*'/>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (e == null)
            {
                throw new System.ArgumentNullException("e");
            }

            if (m_DoSelectButtonUp)
            {
                // The base press handler is called with the release arguments, so the selection it
                // would have made on press happens on release. The flag is then cleared so that a
                // later release without a postponed press does nothing extra.
                base.OnMouseLeftButtonDown(e);
                m_DoSelectButtonUp = false;
            }
            base.OnMouseLeftButtonUp(e);
        }
    }
}
