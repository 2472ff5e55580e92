namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Globalization;
    using Selnevel.iW.Wrapper.CPDFL.Common;

    /// <summary>
    /// Holds the usage of the optional content data
    /// </summary>
    public partial class CIwOptionalContentData
    {
        private IwOptionalContentUsage _Usage;

        /// <summary>
        /// Understands the usage of the optional content data
        /// </summary>
        public IwOptionalContentUsage Usage
        {
            get { return this._Usage; }
            set { this._Usage = value; }
        }


        /// <summary>
        /// Constructor for the class with unmanaged structure.
        /// </summary>
        /// <param name="i_unmanaged">Pointer for unmanaged structure.</param>
        public unsafe CIwOptionalContentData(IW_OPTIONAL_CONTENT_DATA* i_unmanaged)
        {
            // The pointer must reference a valid IW_OPTIONAL_CONTENT_DATA, because the constructor
            // reads it directly.
            this.FromUnmanaged(i_unmanaged);
        }

        /// <summary>
        /// Override the ToString Method
        /// </summary>
        public override string ToString()
        {
            string result = String.Format(CultureInfo.CurrentCulture, "Usage: {0}", this.Usage);

            return result;
        }

        /// <summary>
        /// Convert from unmanagestructures
        /// </summary>
        /// <param name="i_unmanaged">Value that was set to unmanaged structures</param>
        public unsafe void FromUnmanaged(IW_OPTIONAL_CONTENT_DATA* i_unmanaged)
        {
            // The structure's first int is reinterpreted as the usage enum. Values the enum does
            // not define are kept as they are.
            this.Usage = (IwOptionalContentUsage)(*(int*)i_unmanaged);
        }
    }
}
