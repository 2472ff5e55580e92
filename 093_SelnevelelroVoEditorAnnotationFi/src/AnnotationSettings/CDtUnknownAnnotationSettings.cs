namespace Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings
{
   using System;
   using System.Globalization;
   using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

   /// <summary>
   /// The CDtUnknownAnnotationSettings class wraps the Unknown settings.
   /// </summary>
   [CLSCompliant(false)]
   public sealed class CDtUnknownAnnotationSettings : CDtAbstractAnnotationSettings
   {
      /// <summary>
      /// Initializes a new instance of the CDtUnknownAnnotationSettings class.
      /// </summary>
      public CDtUnknownAnnotationSettings()
      {
      }

      /// <summary>
      /// Initializes a new instance of the CDtUnknownAnnotationSettings class.
      /// </summary>
      /// <param name="i_type">Annotation Type.</param>
      public CDtUnknownAnnotationSettings(AnnotationTypes i_type)
         : base(i_type)
      {
      }

      /// <summary>
      /// Overridden. Creates a string which identifies this instance.
      /// </summary>
      /// <returns>A string which identifies this instance.</returns>
      public override string ToString()
      {
         // The class adds no state of its own, so its text is only the base description after a
         // "Base: " prefix. The argument is already a string, so the culture passed leaves it
         // unchanged.
         return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
      }
   }
}
