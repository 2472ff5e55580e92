/*
 * Wraps a Selector and the SelectionChangedEventArgs it raised, so action code can read the items
 * source and the newly selected item without handling the event arguments itself. A boolean kept
 * in the Selector's Tag is true only while UpdateSelectedBinding refreshes the SelectedValue
 * binding target, and is reset to false in a finally block even if the refresh throws. Code that
 * runs during that refresh can therefore read IsUpdateTarget to tell the refresh apart from a user
 * selection.
 */
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common {
    /// <summary>
    /// CDtSelectionChangedArgsを使わせない為に中で使っているもの用の入力変換クラス。
    /// </summary>
    internal class CDtSelectionChangedHelper {

        private SelectionChangedEventArgs m_eventArgs;

        private System.Windows.Controls.Primitives.Selector m_associatedSelector;

        internal bool? IsUpdateTarget {
            get {
                bool? l_isUpdateTarget = null;
                if (this.m_associatedSelector != null) {
                    if (this.m_associatedSelector.Tag != null) {
                        // The Tag is cast directly to bool, so any other non-null value stored
                        // there throws InvalidCastException; a null Tag or no selector gives null.
                        l_isUpdateTarget = (bool)this.m_associatedSelector.Tag;
                    }
                }
                return l_isUpdateTarget;
            }
            set {
                if (this.m_associatedSelector != null) {
                    if (value != null) {
                        this.m_associatedSelector.Tag = value.Value;
                    } else {
                        this.m_associatedSelector.Tag = null;
                    }
                }
            }
        }

        internal CDtSelectionChangedHelper(System.Windows.Controls.Primitives.Selector i_associatedSelector, SelectionChangedEventArgs i_eventArgs) {
            this.m_associatedSelector = i_associatedSelector;
            this.m_eventArgs = i_eventArgs;
        }

        internal System.Collections.Generic.IEnumerable<TSource> GetItemsSource<TSource>() {
            System.Collections.Generic.IEnumerable<TSource> l_source = null;
            if (this.m_associatedSelector != null) {
                // Returns null when there is no selector or when its ItemsSource does not
                // implement IEnumerable of TSource.
                l_source = this.m_associatedSelector.ItemsSource as System.Collections.Generic.IEnumerable<TSource>;
            }
            return l_source;
        }

        internal TSource GetNewSelectedItem<TSource>() where TSource : class {
            TSource l_value = null;
            if (this.m_eventArgs != null) {
                System.Collections.Generic.IEnumerable<TSource> l_addedItems = this.m_eventArgs.AddedItems.Cast<TSource>();
                if (l_addedItems != null) {
                    // Gives null when the event added no items, as when the selection is cleared;
                    // Cast throws if the first added item is not a TSource.
                    l_value = l_addedItems.FirstOrDefault();
                }
            }
            return l_value;
        }

        internal void UpdateSelectedBinding() {
            if (this.m_associatedSelector != null) {
                try {
                    this.IsUpdateTarget = true;
                    CDtAnnotationUIUtility.UpdateBindingTarget(this.m_associatedSelector, System.Windows.Controls.Primitives.Selector.SelectedValueProperty);
                } finally {
                    this.IsUpdateTarget = false;
                }
            }
        }
    }
}
