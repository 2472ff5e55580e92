/*
 * Keeps the security print attribute switched off whenever the current device cannot do trust
 * printing for the document's paper size. All three overrides rely on the TrustPrint capability:
 * they ask the device with the paper size when it is nonzero, and without a paper size in the
 * rounding and validity paths when it is 0. Only the document level is handled; the chapter and
 * page hooks keep the base class's empty behaviour.
 */
using System;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
	/// <summary>
	/// セキュリティ印刷の拡張ルール
	/// </summary>
	internal class CDtSecurityPrintRoundCommand : CDtRoundCommand
	{
		/// <summary>
		/// Binds this command to the SecurityPrint attribute, which the base helpers read and log.
		/// </summary>
		protected override DtAttribute AttributeID
		{
			get { return DtAttribute.SecurityPrint; }
		}

		public CDtSecurityPrintRoundCommand( CDtRoundCommandParameter i_parameter )
			: base( i_parameter )
		{
		}

		/// <summary>
		/// ドキュメント属性のアラタネティブによるラウンド値を設定する
		/// </summary>
		/// <param name="i_documentAlternative">
		/// ドキュメント属性のアラタネティブ
		/// </param>
		/// <param name="io_documentPrintSettings">
		/// ドキュメント印刷設定
		/// </param>
		public override void RoundDocumentValueByNonDeviceCapability( CDtAttributeAlternativeDocument i_documentAlternative, ref IDtPrintSettings io_documentPrintSettings )
		{
			try
			{
				// Only an enabled security print is checked; a disabled one is left as it is.
				DtSecurityPrint schinkenPrinting = (DtSecurityPrint)io_documentPrintSettings.GetValue( DtAttribute.SecurityPrint );

				if ( schinkenPrinting == DtSecurityPrint.True )
				{
					Int32 paperValue = (Int32)io_documentPrintSettings.GetValue( DtAttribute.PaperSize );

					// With paper size 0, the device is asked about trust printing without a paper
					// size, so security print can stay on here.
					Boolean returnValue = this.isAvailableTrustPrint( paperValue );

					if ( !returnValue )
					{
						io_documentPrintSettings.SetValue( DtAttribute.SecurityPrint, DtSecurityPrint.False );
					}
				}
			}
			finally
			{
			}
		}

		/// <summary>
		/// 他属性による更新のドキュメント値を計算する
		/// </summary>
		/// <param name="i_documentAlternative">
		/// ドキュメント属性オルタネチィブ
		/// </param>
		/// <param name="i_changedAttribute">
		/// 変更された属性
		/// </param>
		/// <param name="io_documentPrintSettings">
		/// ドキュメント印刷設定
		/// </param>
		public override void RoundDocumentValueByOtherAttributeModification( CDtAttributeAlternativeDocument i_documentAlternative, CDtAttributeData i_changedAttribute, ref IDtPrintSettings io_documentPrintSettings )
		{
			try
			{
				Boolean isRound = false;

				// After a change to any other attribute, security print is always turned off.
				// After a paper size change, it is kept only when the new nonzero paper size
				// supports trust printing.
				if ( (DtAttribute)i_changedAttribute.AttributeID == DtAttribute.PaperSize )
				{
					Int32 paperValue = (Int32)io_documentPrintSettings.GetValue( DtAttribute.PaperSize );

					// Paper size 0 turns security print off on this path. This differs from
					// isAvailableTrustPrint, which asks the device without a paper size in that
					// case.
					if ( paperValue != 0 )
					{
						Boolean available = this.CurrentDevice.IsAvailableDeviceCapability( DtDeviceCapability.TrustPrint, paperValue );

						if ( !available )
						{
							isRound = true;
						}
					}
					else
					{
						isRound = true;
					}
				}
				else
				{
					isRound = true;
				}

				if ( isRound )
				{
					io_documentPrintSettings.SetValue( DtAttribute.SecurityPrint, DtSecurityPrint.False );
				}
			}
			finally
			{
			}
		}

		/// <summary>
		/// The attribute is valid only when the generic document check passes and trust printing is
		/// available for the document's paper size. Unlike the base method, no logging or rethrow
		/// is added around the check.
		/// </summary>
		public override Boolean IsValidDocumentAttribute( IDtPrintSettings i_documentPrintSettings )
		{
			Boolean returnValue = true;

			try
			{
				if ( returnValue )
				{
					returnValue = this.IsValidAttribute( DtAttributeTarget.Document, i_documentPrintSettings );
				}

				if ( returnValue )
				{
					Int32 paperSize = (Int32)i_documentPrintSettings.GetValue( DtAttribute.PaperSize );

					Boolean availableTrustPrint = this.isAvailableTrustPrint( paperSize );

					if ( !availableTrustPrint )
					{
						returnValue = false;
					}
				}
			}
			finally
			{ }

			return returnValue;
		}

		/// <summary>
		/// セキュリティ印刷が利用可能か判定する
		/// </summary>
		/// <param name="i_paperSize">
		/// 用紙サイズ
		/// </param>
		/// <returns>
		/// 利用可能かどうか
		/// </returns>
		private Boolean isAvailableTrustPrint( Int32 i_paperSize )
		{
			Boolean returnValue = false;

			// A nonzero paper size is checked as a capability of that paper. For 0, the
			// device-wide capability check is used instead.
			if ( i_paperSize != 0 )
			{
				returnValue = this.CurrentDevice.IsAvailableDeviceCapability( DtDeviceCapability.TrustPrint, i_paperSize );
			}
			else
			{
				returnValue = this.CurrentDevice.IsAvailableDeviceCapability( DtDeviceCapability.TrustPrint );
			}

			return returnValue;
		}
	}
}
