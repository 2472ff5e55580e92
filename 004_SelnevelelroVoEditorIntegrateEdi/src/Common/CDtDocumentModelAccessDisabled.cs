/*
 * Tracks nested requests to block access to the document model and exposes the result as one
 * bindable flag. Start and End must be called in pairs: a counter records how many Start calls are
 * still open, and the flag changes only when the counter moves between zero and one. Only those
 * two transitions raise a change notification, so bound views update once per nesting level.
 */
using System;
using System.ComponentModel;
using Selnevel.elroVo.CommonUI.MVVMToolKit;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    //###################################
    // CDtDocumentModelAccessDisabled Class
    //###################################

    /// <summary>
    /// CDtDocumentModelAccessDisabled Class
    /// </summary>
    public class CDtDocumentModelAccessDisabled : CDtViewModelBase
    {
        #region --- FIELD
        /// <summary>
        /// Number of Start calls not yet matched by End; zero means access is allowed.
        /// </summary>
        private Int32 disableCounter;
        #endregion

        #region --- PROPERTY

        private Boolean _DisabledDocumentModelAccess;

        /// <summary>
        /// Whether or not DocumentModel access is disabled
        /// </summary>
        public Boolean DisabledDocumentModelAccess
        {
            get { return _DisabledDocumentModelAccess; }
            private set
            {
                // Notification fires only on an actual change, so calling Start again while the
                // flag is already true raises nothing.
                if( _DisabledDocumentModelAccess != value )
                {
                    _DisabledDocumentModelAccess = value;
                    this.NotifyPropertyChanged( "DisabledDocumentModelAccess" );
                }
            }
        }
        #endregion


        #region --- Constructor/Destructor
        /// <summary>
        /// Constructor
        /// </summary>
        internal CDtDocumentModelAccessDisabled()
        {
            _DisabledDocumentModelAccess = false;
        }
        #endregion

        #region --- PUBLIC METHOD

        /// <summary>
        /// Starts disabling access to the document model
        /// </summary>
        public void Start()
        {
            // Example: Start, Start takes the counter 0→1 and sets the flag, then 1→2 with no
            // further change.
            disableCounter = disableCounter + 1;
            if( disableCounter == 1 )
            {
                DisabledDocumentModelAccess = true;
            }
        }

        /// <summary>
        /// Ends disabling access to the document model
        /// </summary>
        public void End()
        {
            // Example after two Starts: End takes 2→1 and the flag stays true, then 1→0 clears it;
            // End with no open Start takes 0→-1 and throws.
            disableCounter = disableCounter - 1;
            if( disableCounter < 0 )
            {
                throw new ArgumentException( "DisableCounter Not Plus" );
            }

            if( disableCounter == 0 )
            {
                DisabledDocumentModelAccess = false;
            }
        }

        #endregion  //PUBLIC METHOD

    }

}
