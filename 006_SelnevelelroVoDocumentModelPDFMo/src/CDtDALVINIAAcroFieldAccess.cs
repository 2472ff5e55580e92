using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using System;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
	using CIwAPIException = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException;
	/// <summary>
	/// Class of DALVINIA AcroField accessor
	/// </summary>
	class CDtDALVINIAAcroFieldAccess : CDtPDFError
	{
		/// <summary>
		/// AcroField
		/// </summary>
		private CIwDALVINIAAcroField m_dalviniaAcroField;

		/// <summary>
		/// Constructor of DALVINIA AcroField accessor
		/// </summary>
		/// <param name="i_dalviniaAcroField">AcroField instance</param>
		/// <param name="i_parent">Parent object</param>
		public CDtDALVINIAAcroFieldAccess(CIwDALVINIAAcroField i_dalviniaAcroField, CDtPDFError i_parent) : base(i_parent)
		{
			this.m_dalviniaAcroField = i_dalviniaAcroField;
		}

		/// <summary>
		/// Gets the instance of AcroField
		/// </summary>
		internal CIwDALVINIAAcroField DALVINIAAcroFieldInstance
		{
			get { return this.m_dalviniaAcroField; }
		}

		/// <summary>
		/// Get the signature form field accessor
		/// </summary>
		internal CDtDALVINIASignatureFieldAccess GetSignatureFieldAccess()
		{
			CDtDALVINIASignatureFieldAccess signatureFieldAccess = null;

			try
			{
				signatureFieldAccess = new CDtDALVINIASignatureFieldAccess(this.m_dalviniaAcroField.GetSignatureField(), this);
			}
			catch (CIwAPIException ex)
			{
				// If the shared handler returns instead of throwing, this method returns null.
				CDtPDFError.SupportCPDFLAPIException(ex);
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				// A bare throw keeps the original stack trace after logging.
				throw;
			}

			return signatureFieldAccess;
		}

		/// <summary>
		/// Gets the flag of read only field
		/// </summary>
		/// <returns>True for read only, False for not</returns>
		internal bool IsReadOnlyAcroField()
		{
			bool value = false;

			try
			{
				// A false result means the flag could not be read, so the field is reported as not
				// read-only even if the call wrote to the ref argument.
				if (!this.m_dalviniaAcroField.GetReadOnlyFlag(ref value))
				{
					value = false;
				}
			}
			catch (CIwAPIException ex)
			{
				CDtPDFError.SupportCPDFLAPIException(ex);
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}

			return value;
		}

		/// <summary>
		/// Gets the area of AcroField
		/// </summary>
		/// <returns>Rectangle information</returns>
		internal CIwDALVINIAFixedRect GetAcroFieldArea()
		{
			CIwDALVINIAFixedRect area = new CIwDALVINIAFixedRect();

			try
			{
				IW_DALVINIA_FIXED left, top, right, bottom;
				// ref arguments must be definitely assigned before the call.
				left = top = right = bottom = new IW_DALVINIA_FIXED();

				this.m_dalviniaAcroField.GetRect(ref left, ref top, ref right, ref bottom);

				area.Left = left;
				area.Top = top;
				area.Right = right;
				area.Bottom = bottom;
			}
			catch (CIwAPIException ex)
			{
				// If the shared handler returns, the rectangle from before the call is returned,
				// with its coordinates unset.
				CDtPDFError.SupportCPDFLAPIException(ex);
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}

			return area;
		}

		/// <summary>
		/// Gets the type of AcroField
		/// </summary>
		/// <returns>Type information</returns>
		internal IwAcroFieldType GetAcroFieldType()
		{
			IwAcroFieldType acroFieldType = default(IwAcroFieldType);

			try
			{
				acroFieldType = this.m_dalviniaAcroField.GetAcroType();
			}
			catch (CIwAPIException ex)
			{
				// If the shared handler returns, the default field type is returned.
				CDtPDFError.SupportCPDFLAPIException(ex);
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}

			return acroFieldType;
		}
	}
}
