using System;


namespace Selnevel.elroVo.DMS
{

	/// <summary>
	/// The class object is sent by SetLibrary method.
	/// </summary>
	/// <remarks>Version 3.0.0</remarks>
	public class CDtLibraryRegistResult
	{
        /// <summary>
        /// Gets or sets the path of an connected library. 
        /// </summary>
		public string LibraryPath { get; set; }

        /// <summary>
        /// Gets or sets the connexion result.
        /// </summary>
		public DtLibraryRegistResultKinds Result { get; set; }
        /// <summary>
        /// Gets or sets the exception object. 
        /// </summary>
		public System.Exception Exception { get; set; }

	}
}
