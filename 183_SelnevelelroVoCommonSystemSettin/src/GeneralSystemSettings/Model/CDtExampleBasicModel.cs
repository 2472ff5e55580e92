/*
 * Three view-model classes of identical shape each hold a boolean Example flag and a NeedSave
 * flag. Setting Example stores the value, marks NeedSave true and raises a change notification
 * named "Example" through the inherited NotifyPropertyChanged; Initialize sets the flag the same
 * way. Nothing in these classes sets NeedSave back to false, so callers clear it themselves.
 */
using Selnevel.elroVo.Common.SystemSettings.Common;

namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Model
{
    /// <summary>
    /// Basic Example model class
    /// </summary>
    public class CDtExampleBasicModel : ViewModelBase
    {
        /// <summary>
        /// Set to true by every Example assignment; only outside code can set it back to false.
        /// </summary>
        private bool m_NeedSave;
        private bool m_Example;

        /// <summary>
        /// Need save
        /// </summary>
        public bool NeedSave
        {
            get
            {
                return this.m_NeedSave;
            }
            set
            {
                // Plain assignment with no change notification, so anything bound to NeedSave is
                // not told when it flips.
                this.m_NeedSave = value;
            }
        }

        /// <summary>
        /// Example flag
        /// </summary>
        public bool Example
        {
            get
            {
                return this.m_Example;
            }
            set
            {
                // No equality check: assigning the current value again still marks NeedSave and
                // raises the event.
                this.m_Example = value;
                // NeedSave is set before the notification, so handlers of the "Example" event
                // already see NeedSave as true.
                this.NeedSave = true;
                this.NotifyPropertyChanged("Example");
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtExampleBasicModel()
            : base()
        {
        }

        /// <summary>
        /// Initializer
        /// </summary>
        /// <param name="i_sample">Bool flag</param>
        public void Initialize(bool i_sample)
        {
            // Goes through the Example setter, so even Initialize(false) leaves NeedSave true; a
            // caller wanting an unchanged state must reset NeedSave afterward.
            this.Example = i_sample;
        }
    }

    /// <summary>
    /// Display Example model class
    /// </summary>
    public class CDtExampleDisplayModel : ViewModelBase
    {
        /// <summary>
        /// Same role as in the basic model: it only becomes true through Example, never false here.
        /// </summary>
        private bool m_NeedSave;
        private bool m_Example;

        /// <summary>
        /// Need save
        /// </summary>
        public bool NeedSave
        {
            get
            {
                return this.m_NeedSave;
            }
            set
            {
                this.m_NeedSave = value;
            }
        }

        /// <summary>
        /// Example flag
        /// </summary>
        public bool Example
        {
            get
            {
                return this.m_Example;
            }
            set
            {
                // Same as the basic model: every assignment marks NeedSave and notifies, even for
                // an unchanged value.
                this.m_Example = value;
                this.NeedSave = true;
                this.NotifyPropertyChanged("Example");
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtExampleDisplayModel()
            : base()
        {
        }

        /// <summary>
        /// Initializer
        /// </summary>
        /// <param name="i_sample">Bool flag</param>
        public void Initialize(bool i_sample)
        {
            // As in the basic model, initializing leaves NeedSave true.
            this.Example = i_sample;
        }
    }

    /// <summary>
    /// Output Example model class
    /// </summary>
    public class CDtExampleOutputModel : ViewModelBase
    {
        private bool m_NeedSave;
        private bool m_Example;

        /// <summary>
        /// Need save
        /// </summary>
        public bool NeedSave
        {
            get
            {
                return this.m_NeedSave;
            }
            set
            {
                this.m_NeedSave = value;
            }
        }

        /// <summary>
        /// Example flag
        /// </summary>
        public bool Example
        {
            get
            {
                return this.m_Example;
            }
            set
            {
                // Every assignment marks NeedSave and notifies, whether or not the value changed.
                this.m_Example = value;
                this.NeedSave = true;
                this.NotifyPropertyChanged("Example");
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtExampleOutputModel()
            : base()
        {
        }

        /// <summary>
        /// Initializer
        /// </summary>
        /// <param name="i_sample">Bool flag</param>
        public void Initialize(bool i_sample)
        {
            // Uses the setter, so NeedSave is true after this call.
            this.Example = i_sample;
        }
    }
}
