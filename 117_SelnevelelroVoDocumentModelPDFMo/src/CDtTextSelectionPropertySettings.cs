using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon{
    /// <summary>
    /// Text Selection Property Settings (TextAnnotation)
    /// </summary>
    public class CDtTextSelectionPropertySettings : System.ICloneable
    {
        /// <summary>CDtQuad list on the entire selection area</summary>
        public IList<CDtQuad> TextQuad { get; private set; }
        /// <summary>List of CDtManuscriptTextInfo on the entire selection area</summary>
        private IList<CDtManuscriptTextInfo> m_textInfo;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CDtTextSelectionPropertySettings()
            :this( new List<CDtQuad>(), null )
        {
        }

        /// <summary>
        /// Constructor with specified CDtQuad and CDtManuscriptTextInfo.
        /// </summary>
        /// <param name="i_textQuad">Collection of CDtQuad on the entire selection area</param>
        /// <param name="i_textInfo">Collection of CDtManuscriptTextInfo</param>
        public CDtTextSelectionPropertySettings( IList<CDtQuad> i_textQuad, IList<CDtManuscriptTextInfo> i_textInfo )
        {
            // Both lists are kept by reference, not copied, so later changes by the caller show
            // here. Null text info is allowed.
            TextQuad = i_textQuad;
            m_textInfo = i_textInfo;
        }

        /// <summary>
        /// Creates string format of this instance.
        /// </summary>
        /// <returns>String format of this instance.</returns>
        public override string ToString()
        {
            // This prints the list object itself, not each quad.
            return string.Format( CultureInfo.CurrentCulture, "TextQuad: {0}", TextQuad );
        }

        #region ICloneable members

        /// <summary>
        /// Clones CDtTextSelectionPropertySettings instance..
        /// </summary>
        /// <returns>Clone, including CDtQuad and CDtManuscriptTextInfo.</returns>
        public object Clone()
        {
            // MemberwiseClone copies only the list references. Both lists are then replaced by
            // item copies, so the clone shares no list or item with this instance.
            var tmpTextSettings = this.MemberwiseClone() as CDtTextSelectionPropertySettings;
            tmpTextSettings.m_textInfo = this.GetManuscriptTextInfo();
            // A null quad list stays null in the clone.
            if( this.TextQuad != null )
            {
                tmpTextSettings.TextQuad = new List<CDtQuad>();
                foreach( var quad in this.TextQuad )
                {
                    tmpTextSettings.TextQuad.Add( quad.Clone() as CDtQuad );
                }
            }
            return tmpTextSettings;
        }
        #endregion

        /// <summary>
        /// Gets CDtManuscriptTextInfos.
        /// </summary>
        /// <returns>Collection of CDtManuscriptTextInfo</returns>
        public IList<CDtManuscriptTextInfo> GetManuscriptTextInfo()
        {
            // This returns fresh copies on each call, or null when there is no text info. Editing
            // the copies does not change this instance.
            IList<CDtManuscriptTextInfo> manuTextInfoColl = null;
            if( this.m_textInfo != null )
            {
                manuTextInfoColl = new List<CDtManuscriptTextInfo>();
                foreach( var manu in this.m_textInfo )
                {
                    manuTextInfoColl.Add( manu.Clone() as CDtManuscriptTextInfo );
                }
            }
            return manuTextInfoColl;
        }

        /// <summary>
        /// Sets TextQuad.
        /// </summary>
        /// <param name="i_textQuad">Collection of CDtQuad on the entire selection area</param>
        public void SetTextQuad( IList<CDtQuad> i_textQuad )
        {
            // The list is stored by reference, and null is accepted.
            this.TextQuad = i_textQuad;
        }
    }
}
