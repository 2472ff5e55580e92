using System.Text;
using System.Windows.Media;
using System;
using System.Reflection;
using Selnevel.elroVo.Binder.Preview;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.WorkPane
{
    /// <summary>
    /// Event argument of a creating image is completed.
    /// </summary>
    internal class CDtCreationCompletedEventArgs : EventArgs
    {
        private const string LOG_CLASS_NAME = "CDtCreationCompletedEventArgs";

        /// <summary>
        /// Backing store only. The CanResume getter also requires IsSuspended, so setting CanResume
        /// alone never makes it read true.
        /// </summary>
        private bool _canResume;

        /// <summary>
        /// Source of an image
        /// </summary>
        internal IDtPreviewSource Source { get; set; }

        /// <summary>
        /// Creation image.
        /// </summary>
        internal System.Windows.Media.ImageSource Image { get; set; }

        /// <summary>
        /// Exception from creation sub thread. If is not from creation sub thread, then null.
        /// </summary>
        internal Exception Exception { get; set; }

        /// <summary>
        /// Represent whether it was suspended.
        /// </summary>
        internal bool IsSuspended { get; set; }

        /// <summary>
        /// Represent whether it can be supended and then resumed.
        /// </summary>
        internal bool CanResume
        {
            get
            {
                bool returnValue = false;

                // Resumable means suspended and flagged as resumable. Example: IsSuspended false
                // with the flag true reads false.
                if (IsSuspended == true && _canResume == true)
                {
                    returnValue = true;
                }

                return returnValue;
            }
            set
            {
                _canResume = value;
            }
        }

        /// <summary>
        /// Represent the creation result.
        /// </summary>
        internal DtImageCreationResult CreationResult { get; set; }

        /// <summary>
        /// Image warning.
        /// </summary>
        internal DtImageWarning Warning { get; set; }

        /// <summary>
        /// Initialize the instance of <see cref="CDtCreationCompletedEventArgs"/>.
        /// </summary>
        internal CDtCreationCompletedEventArgs()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + LOG_CLASS_NAME, null);

                this.Source = null;
                this.Image = null;
                this.Exception = null;
                this.IsSuspended = false;
                this.CanResume = false;
                // A new instance reads as success with no image and no warning until the creator
                // overwrites these values.
                this.CreationResult = DtImageCreationResult.Success;
                this.Warning = DtImageWarning.None;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + LOG_CLASS_NAME, null);
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("Base: ").Append(base.ToString());
            sb.Append(" Source: ").Append(this.Source);
            sb.Append(" Image: ").Append(this.Image);
            sb.Append(" Exception: ").Append(this.Exception);
            sb.Append(" IsSuspended: ").Append(this.IsSuspended);
            // Prints the combined getter value, so it shows false while IsSuspended is false,
            // whatever was stored.
            sb.Append(" CanResume: ").Append(this.CanResume);
            sb.Append(" CreationResult: ").Append(this.CreationResult);
            sb.Append(" Warning: ").Append(this.Warning);

            return sb.ToString();
        }

        /// <summary>
        /// Evaluates whether can do image creation retry. 
        /// </summary>
        /// <returns>It can do image creation retry if returns true, otherwise returns false.</returns>
        internal bool CanRetry()
        {
            bool canRetry = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, null);

                // Without a Source there is nothing to retry, so the answer stays false.
                if (Source != null)
                {
                    canRetry = Source.CanRetry();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", canRetry);
            }

            return canRetry;
        }
    }
}
