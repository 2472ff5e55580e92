// Stand-in for the native iW CPDFL PDF engine (DALVINIA): form fields (ICNPLAcroField) as PDF field/widget
// dictionaries in the catalog's /AcroForm and the page's /Annots, and signature fields (ICNPLSignatureField):
// signing hands on to PDFsharp's digital signature handler, verifying to the framework's CMS (SignedCms) over the
// signed byte range of the file. Types carry the numbers of IwAcroFieldType, states those of IwValidState.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.Signatures;

namespace DALVINIA
{
    /// <summary>An engine form field: a terminal field merged with its widget.</summary>
    internal sealed class CNplAcroField : CNplObject, ICNplRebindable
    {
        internal const int TYPE_BUTTON = 1, TYPE_CHECKBOX = 2, TYPE_RADIO = 3, TYPE_TEXT = 4, TYPE_LISTBOX = 5, TYPE_COMBOBOX = 6, TYPE_SIGNATURE = 7;

        private const int FF_READONLY = 1, FF_RADIO = 1 << 15, FF_PUSHBUTTON = 1 << 16, FF_COMBO = 1 << 17;

        private int m_notedObject = -1;

        private CNplAcroField(CNplDocument i_document, PdfDictionary i_field)
        {
            Document = i_document;
            Field = i_field;
        }

        internal CNplDocument Document { get; private set; }

        /// <summary>The field (and widget) dictionary.</summary>
        internal PdfDictionary Field { get; private set; }

        /// <summary>The signature field object of a signature field, made on first use.</summary>
        internal CNplSignatureField Signature { get; set; }

        #region document and page entry points

        /// <summary>Makes a field of a type with its widget rectangle (not yet on a page; see AddToPage).</summary>
        internal static CNplAcroField Create(CNplDocument i_document, int i_type, double i_x1, double i_y1, double i_x2, double i_y2, string i_name)
        {
            i_document.RequireOpen();
            if (i_type < TYPE_BUTTON || i_type > TYPE_SIGNATURE || string.IsNullOrEmpty(i_name))
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            PdfDocument pdf = i_document.Pdf;
            PdfDictionary field = new PdfDictionary(pdf);
            field.Elements.SetName("/Type", "/Annot");
            field.Elements.SetName("/Subtype", "/Widget");
            field.Elements.SetRectangle("/Rect", CNplValue.Rectangle(i_x1, i_y1, i_x2, i_y2));
            field.Elements.SetInteger("/F", 4);
            CNplAnnotation.SetTextEntry(field, "/T", i_name);
            switch (i_type)
            {
                case TYPE_BUTTON: field.Elements.SetName("/FT", "/Btn"); field.Elements.SetInteger("/Ff", FF_PUSHBUTTON); break;
                case TYPE_CHECKBOX: field.Elements.SetName("/FT", "/Btn"); break;
                case TYPE_RADIO: field.Elements.SetName("/FT", "/Btn"); field.Elements.SetInteger("/Ff", FF_RADIO); break;
                case TYPE_TEXT: field.Elements.SetName("/FT", "/Tx"); break;
                case TYPE_LISTBOX: field.Elements.SetName("/FT", "/Ch"); break;
                case TYPE_COMBOBOX: field.Elements.SetName("/FT", "/Ch"); field.Elements.SetInteger("/Ff", FF_COMBO); break;
                default: field.Elements.SetName("/FT", "/Sig"); break;
            }
            pdf.Internals.AddObject(field);
            return Of(i_document, field);
        }

        /// <summary>The engine field of a field dictionary, made on first use and kept.</summary>
        internal static CNplAcroField Of(CNplDocument i_document, PdfDictionary i_field)
        {
            CNplDocumentParts parts = CNplDocumentParts.Of(i_document);
            foreach (CNplAcroField known in parts.AcroFields)
            {
                if (ReferenceEquals(known.Field, i_field))
                {
                    return known;
                }
            }
            CNplAcroField created = new CNplAcroField(i_document, i_field);
            parts.AcroFields.Add(parts.Own(created));
            parts.AddRebindable(created);
            return created;
        }

        /// <summary>
        /// Puts a field's widget on a page and the field in the form; with i_share, both widgets become kids of one
        /// field (the name and value are shared). False when the field is on a page already.
        /// </summary>
        internal static bool AddToPage(CNplDocument i_document, PdfPage i_page, CNplAcroField i_field, CNplAcroField i_share)
        {
            if (i_field.Field.Elements.ContainsKey("/P"))
            {
                return false;
            }
            CNplUndoManager.WillChange(i_document, i_page);
            PdfDocument pdf = i_document.Pdf;
            PdfArray fields = Fields(pdf);
            if (i_share != null)
            {
                PdfDictionary parent = CNplAnnotation.Resolve(i_share.Field.Elements["/Parent"]);
                if (parent == null)
                {
                    parent = new PdfDictionary(pdf);
                    foreach (string key in new string[] { "/FT", "/T", "/Ff", "/V", "/DV" })
                    {
                        if (i_share.Field.Elements.ContainsKey(key))
                        {
                            parent.Elements[key] = i_share.Field.Elements[key];
                            i_share.Field.Elements.Remove(key);
                        }
                    }
                    pdf.Internals.AddObject(parent);
                    PdfArray kids = new PdfArray(pdf);
                    kids.Elements.Add(i_share.Field.Reference);
                    parent.Elements["/Kids"] = kids;
                    i_share.Field.Elements["/Parent"] = parent.Reference;
                    ReplaceIn(fields, i_share.Field, parent);
                }
                foreach (string key in new string[] { "/FT", "/T", "/Ff", "/V", "/DV" })
                {
                    i_field.Field.Elements.Remove(key);
                }
                i_field.Field.Elements["/Parent"] = parent.Reference;
                parent.Elements.GetArray("/Kids").Elements.Add(i_field.Field.Reference);
            }
            else
            {
                fields.Elements.Add(i_field.Field.Reference);
            }
            i_field.Field.Elements["/P"] = i_page.Reference;
            CNplAnnotation.Annots(i_page, true).Elements.Add(i_field.Field.Reference);
            i_document.MarkEdited(i_page);
            return true;
        }

        private static void ReplaceIn(PdfArray io_array, PdfDictionary i_old, PdfDictionary i_new)
        {
            for (int i = 0; i < io_array.Elements.Count; i++)
            {
                if (ReferenceEquals(CNplAnnotation.Resolve(io_array.Elements[i]), i_old))
                {
                    io_array.Elements[i] = i_new.Reference;
                    return;
                }
            }
            io_array.Elements.Add(i_new.Reference);
        }

        /// <summary>The /Fields array of the catalog's /AcroForm (made when missing).</summary>
        private static PdfArray Fields(PdfDocument i_pdf)
        {
            PdfDictionary acroForm = i_pdf.Internals.Catalog.Elements.GetDictionary("/AcroForm");
            if (acroForm == null)
            {
                acroForm = new PdfDictionary(i_pdf);
                i_pdf.Internals.AddObject(acroForm);
                i_pdf.Internals.Catalog.Elements["/AcroForm"] = acroForm.Reference;
            }
            PdfArray fields = acroForm.Elements.GetArray("/Fields");
            if (fields == null)
            {
                fields = new PdfArray(i_pdf);
                acroForm.Elements["/Fields"] = fields;
            }
            return fields;
        }

        /// <summary>The widgets of a page's /Annots.</summary>
        private static List<PdfDictionary> Widgets(PdfPage i_page)
        {
            List<PdfDictionary> widgets = new List<PdfDictionary>();
            foreach (PdfDictionary annotation in CNplAnnotation.Dictionaries(i_page))
            {
                if (annotation != null && annotation.Elements.GetName("/Subtype") == "/Widget")
                {
                    widgets.Add(annotation);
                }
            }
            return widgets;
        }

        /// <summary>The field of a page with a PDF object number; INVALID_ARGUMENT when the page has none such.</summary>
        internal static CNplAcroField OnPage(CNplDocument i_document, PdfPage i_page, int i_objectNumber)
        {
            foreach (PdfDictionary widget in Widgets(i_page))
            {
                if (widget.Reference.ObjectNumber == i_objectNumber)
                {
                    return Of(i_document, widget);
                }
            }
            throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
        }

        /// <summary>Object numbers of a page's fields of a type (0 for every type).</summary>
        internal static int[] ObjectNumbers(CNplDocument i_document, PdfPage i_page, int i_type)
        {
            List<int> numbers = new List<int>();
            foreach (PdfDictionary widget in Widgets(i_page))
            {
                if (i_type == 0 || TypeOf(widget) == i_type)
                {
                    numbers.Add(widget.Reference.ObjectNumber);
                }
            }
            return numbers.ToArray();
        }

        /// <summary>Takes a field's widget off a page and the field out of the form.</summary>
        internal static void RemoveFromPage(CNplDocument i_document, PdfPage i_page, int i_objectNumber)
        {
            CNplAcroField field = OnPage(i_document, i_page, i_objectNumber);
            CNplUndoManager.WillChange(i_document, i_page);
            PdfArray annots = CNplAnnotation.Annots(i_page, false);
            RemoveFrom(annots, field.Field);
            PdfDictionary parent = CNplAnnotation.Resolve(field.Field.Elements["/Parent"]);
            if (parent != null)
            {
                RemoveFrom(parent.Elements.GetArray("/Kids"), field.Field);
            }
            else
            {
                RemoveFrom(Fields(i_document.Pdf), field.Field);
            }
            field.Field.Elements.Remove("/P");
            i_document.MarkEdited(i_page);
        }

        private static void RemoveFrom(PdfArray io_array, PdfDictionary i_item)
        {
            for (int i = 0; io_array != null && i < io_array.Elements.Count; i++)
            {
                if (ReferenceEquals(CNplAnnotation.Resolve(io_array.Elements[i]), i_item))
                {
                    io_array.Elements.RemoveAt(i);
                    return;
                }
            }
        }

        #endregion

        /// <summary>A field entry, inherited from the parent fields when the field does not have it.</summary>
        internal static PdfItem Inherited(PdfDictionary i_field, string i_key)
        {
            for (PdfDictionary field = i_field; field != null; field = CNplAnnotation.Resolve(field.Elements["/Parent"]))
            {
                if (field.Elements.ContainsKey(i_key))
                {
                    return field.Elements[i_key];
                }
            }
            return null;
        }

        private static int TypeOf(PdfDictionary i_field)
        {
            PdfName type = Inherited(i_field, "/FT") as PdfName;
            int flags = (int)CNplValue.Number(Inherited(i_field, "/Ff"));
            switch (type == null ? string.Empty : type.Value)
            {
                case "/Btn": return (flags & FF_PUSHBUTTON) != 0 ? TYPE_BUTTON : ((flags & FF_RADIO) != 0 ? TYPE_RADIO : TYPE_CHECKBOX);
                case "/Tx": return TYPE_TEXT;
                case "/Ch": return (flags & FF_COMBO) != 0 ? TYPE_COMBOBOX : TYPE_LISTBOX;
                case "/Sig": return TYPE_SIGNATURE;
                default: return 0;
            }
        }

        internal int Type
        {
            get { return TypeOf(Field); }
        }

        internal bool ReadOnly
        {
            get { return ((int)CNplValue.Number(Inherited(Field, "/Ff")) & FF_READONLY) != 0; }
        }

        /// <summary>Widget rectangle x1, y1, x2, y2.</summary>
        internal double[] Rect
        {
            get
            {
                PdfRectangle rect = Field.Elements.GetRectangle("/Rect");
                return new double[] { Math.Min(rect.X1, rect.X2), Math.Min(rect.Y1, rect.Y2), Math.Max(rect.X1, rect.X2), Math.Max(rect.Y1, rect.Y2) };
            }
        }

        void ICNplRebindable.NotePlace()
        {
            m_notedObject = Field.Reference != null ? Field.Reference.ObjectNumber : -1;
        }

        void ICNplRebindable.Rebind()
        {
            if (m_notedObject < 0 || Document.Pdf == null)
            {
                return;
            }
            foreach (PdfPage page in Document.Pdf.Pages)
            {
                foreach (PdfDictionary widget in Widgets(page))
                {
                    if (widget.Reference.ObjectNumber == m_notedObject)
                    {
                        Field = widget;
                        return;
                    }
                }
            }
        }
    }

    /// <summary>An engine signature field over a form field of type signature.</summary>
    internal sealed class CNplSignatureField : CNplObject
    {
        internal const int STATE_BLANK = 1, STATE_UNKNOWN = 2, STATE_INVALID = 3, STATE_VALID = 4, STATE_VALID_CHANGE = 5;
        internal const int CERTIFICATE_PKCS7 = 1, CERTIFICATE_X509 = 2;

        private int m_state = STATE_UNKNOWN;
        private bool m_verified;

        private CNplSignatureField(CNplAcroField i_field)
        {
            AcroField = i_field;
        }

        internal CNplAcroField AcroField { get; private set; }

        /// <summary>The signature field of a form field; EDIT_OBJECT_INVALID_TYPE for another type of field.</summary>
        internal static CNplSignatureField Of(CNplAcroField i_field)
        {
            if (i_field.Type != CNplAcroField.TYPE_SIGNATURE)
            {
                throw CNplError.Fail(CNplError.EDIT_OBJECT_INVALID_TYPE);
            }
            if (i_field.Signature == null)
            {
                i_field.Signature = CNplDocumentParts.Of(i_field.Document).Own(new CNplSignatureField(i_field));
            }
            return i_field.Signature;
        }

        /// <summary>The signature dictionary (/V), null for a blank field.</summary>
        internal PdfDictionary Value
        {
            get { return CNplAnnotation.Resolve(CNplAcroField.Inherited(AcroField.Field, "/V")); }
        }

        private PdfDictionary RequireValue()
        {
            PdfDictionary value = Value;
            if (value == null)
            {
                throw CNplError.Fail(CNplError.BLANK_SIGNATURE);
            }
            return value;
        }

        internal string GetText(string i_key)
        {
            PdfDictionary value = RequireValue();
            return value.Elements.ContainsKey(i_key) ? value.Elements.GetString(i_key) : string.Empty;
        }

        internal CNplDate Date
        {
            get
            {
                CNplDate date = CNplDate.Parse(RequireValue().Elements.GetString("/M"));
                if (date == null)
                {
                    throw CNplError.Fail(CNplError.NO_VALUE);
                }
                return date;
            }
        }

        /// <summary>The signing method: the /SubFilter of the signature (adbe.pkcs7.detached, ...).</summary>
        internal string SigningMethod
        {
            get
            {
                PdfDictionary value = RequireValue();
                string method = value.Elements.GetName("/SubFilter");
                return string.IsNullOrEmpty(method) ? value.Elements.GetName("/Filter").TrimStart('/') : method.TrimStart('/');
            }
        }

        internal bool IsVisible
        {
            get
            {
                double[] rect = AcroField.Rect;
                int flags = AcroField.Field.Elements.GetInteger("/F");
                return rect[2] > rect[0] && rect[3] > rect[1] && (flags & (1 | 2 | 32)) == 0;
            }
        }

        /// <summary>The state found by the last Verify; false (and no state) for a blank field.</summary>
        internal bool TryGetValidState(out int o_state)
        {
            o_state = STATE_BLANK;
            if (Value == null)
            {
                return false;
            }
            if (!m_verified)
            {
                Verify();
            }
            o_state = m_state;
            return true;
        }

        /// <summary>
        /// Checks the signature over its byte range of the saved file: valid, valid with later changes (the range
        /// does not reach the end of the file), invalid, or unknown when the file cannot be read.
        /// </summary>
        internal int Verify()
        {
            PdfDictionary value = Value;
            m_verified = true;
            if (value == null)
            {
                m_state = STATE_BLANK;
                return m_state;
            }
            string path = AcroField.Document.FilePath;
            PdfArray range = value.Elements.GetArray("/ByteRange");
            if (string.IsNullOrEmpty(path) || !File.Exists(path) || range == null || range.Elements.Count != 4)
            {
                m_state = STATE_UNKNOWN;
                return m_state;
            }
            try
            {
                byte[] file = File.ReadAllBytes(path);
                long start1 = (long)CNplValue.Number(range.Elements[0]), length1 = (long)CNplValue.Number(range.Elements[1]);
                long start2 = (long)CNplValue.Number(range.Elements[2]), length2 = (long)CNplValue.Number(range.Elements[3]);
                byte[] signed = new byte[length1 + length2];
                Array.Copy(file, start1, signed, 0, length1);
                Array.Copy(file, start2, signed, length1, length2);
                SignedCms cms = new SignedCms(new ContentInfo(signed), true);
                cms.Decode(SignatureBytes(value));
                cms.CheckSignature(true);
                m_state = start2 + length2 < TrimmedLength(file) ? STATE_VALID_CHANGE : STATE_VALID;
            }
            catch (Exception)
            {
                m_state = STATE_INVALID;
            }
            return m_state;
        }

        private static long TrimmedLength(byte[] i_file)
        {
            long length = i_file.Length;
            while (length > 0 && (i_file[length - 1] == '\n' || i_file[length - 1] == '\r' || i_file[length - 1] == ' '))
            {
                length--;
            }
            return length;
        }

        private static byte[] SignatureBytes(PdfDictionary i_value)
        {
            PdfString contents = i_value.Elements["/Contents"] as PdfString;
            if (contents == null)
            {
                throw CNplError.Fail(CNplError.BLANK_SIGNATURE);
            }
            string text = contents.Value;
            byte[] bytes = new byte[text.Length];
            for (int i = 0; i < text.Length; i++)
            {
                bytes[i] = (byte)text[i];
            }
            return bytes;
        }

        /// <summary>Writes the signer's certificate (DER) to a file and gives its kind.</summary>
        internal int WriteCertificate(string i_filePath)
        {
            PdfDictionary value = RequireValue();
            if (string.IsNullOrEmpty(i_filePath))
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            SignedCms cms = new SignedCms();
            cms.Decode(SignatureBytes(value));
            if (cms.Certificates.Count == 0)
            {
                throw CNplError.Fail(CNplError.NO_VALUE);
            }
            File.WriteAllBytes(i_filePath, cms.Certificates[0].Export(X509ContentType.Cert));
            return value.Elements.GetName("/SubFilter") == "/adbe.x509.rsa_sha1" ? CERTIFICATE_X509 : CERTIFICATE_PKCS7;
        }

        /// <summary>Writes the first JPEG image of the field's appearance to i_folder (file name i_prefix.jpg).</summary>
        internal string WriteLogo(string i_folder, string i_prefix)
        {
            return CNplImageExport.WriteFirstImage(AcroField.Field, i_folder, i_prefix);
        }

        /// <summary>
        /// Signs the field with a certificate (a certificate context handle, with its private key) and writes the
        /// signed document to a file; the document in the engine stays unsigned. The blank field gives its place
        /// (page and rectangle) to the signature PDFsharp adds.
        /// </summary>
        internal void Sign(string i_name, string i_reason, string i_location, string i_contactInfo, int i_hashAlgorithm,
            IntPtr i_certificateContext, string i_filePath)
        {
            if (string.IsNullOrEmpty(i_filePath) || i_certificateContext == IntPtr.Zero)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            if (Value != null)
            {
                throw CNplError.Fail(CNplError.UNSUPPORTED_OPERATION);
            }
            X509Certificate2 certificate;
            try
            {
                certificate = new X509Certificate2(i_certificateContext);
            }
            catch (Exception e)
            {
                throw new CNplException(CNplError.CERTCONTEXT_CREATION_FAILED, 0, e);
            }
            if (!certificate.HasPrivateKey)
            {
                throw CNplError.Fail(CNplError.CERTCONTEXT_CREATION_FAILED);
            }
            PdfMessageDigestType digest;
            switch (i_hashAlgorithm)
            {
                case 1: digest = PdfMessageDigestType.SHA256; break;
                case 2: digest = PdfMessageDigestType.SHA384; break;
                case 3: digest = PdfMessageDigestType.SHA512; break;
                default: digest = PdfMessageDigestType.SHA256; break;
            }
            CNplDocument document = AcroField.Document;
            PdfPage page = CNplAnnotation.Resolve(AcroField.Field.Elements["/P"]) as PdfPage;
            int pageIndex = page == null ? -1 : document.IndexOf(page);
            int objectNumber = AcroField.Field.Reference.ObjectNumber;
            double[] rect = AcroField.Rect;

            PdfDocument copy = CNplDocument.Read(document.Serialize(true), document.Password, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Modify);
            if (pageIndex >= 0)
            {
                PdfArray annots = CNplAnnotation.Annots(copy.Pages[pageIndex], false);
                for (int i = 0; annots != null && i < annots.Elements.Count; i++)
                {
                    PdfDictionary widget = CNplAnnotation.Resolve(annots.Elements[i]);
                    if (widget != null && widget.Reference.ObjectNumber == objectNumber)
                    {
                        annots.Elements.RemoveAt(i);
                        break;
                    }
                }
                PdfDictionary acroForm = copy.Internals.Catalog.Elements.GetDictionary("/AcroForm");
                PdfArray fields = acroForm == null ? null : acroForm.Elements.GetArray("/Fields");
                for (int i = 0; fields != null && i < fields.Elements.Count; i++)
                {
                    PdfDictionary field = CNplAnnotation.Resolve(fields.Elements[i]);
                    if (field != null && field.Reference.ObjectNumber == objectNumber)
                    {
                        fields.Elements.RemoveAt(i);
                        break;
                    }
                }
            }
            // The options' setters are init-only (C# 9); they are set through reflection here.
            DigitalSignatureOptions options = new DigitalSignatureOptions();
            SetOption(options, "ContactInfo", i_contactInfo);
            SetOption(options, "Location", i_location);
            SetOption(options, "Reason", i_reason);
            SetOption(options, "AppName", i_name);
            if (pageIndex >= 0)
            {
                PdfPage copyPage = copy.Pages[pageIndex];
                SetOption(options, "PageIndex", pageIndex);
                SetOption(options, "Rectangle", new XRect(rect[0], copyPage.Height.Point - rect[3], rect[2] - rect[0], rect[3] - rect[1]));
            }
            DigitalSignatureHandler.ForDocument(copy, new PdfSharpDefaultSigner(certificate, digest, null), options);
            copy.Save(i_filePath);
        }

        private static void SetOption(DigitalSignatureOptions io_options, string i_name, object i_value)
        {
            typeof(DigitalSignatureOptions).GetProperty(i_name).SetValue(io_options, i_value, null);
        }
    }

    /// <summary>Images of appearance streams written to files.</summary>
    internal static class CNplImageExport
    {
        /// <summary>
        /// Writes the first JPEG image found in the normal appearance of an annotation or widget to i_folder as
        /// i_prefix.jpg and gives the path; NO_IMAGE_RESOURCE when there is none.
        /// </summary>
        internal static string WriteFirstImage(PdfDictionary i_annotation, string i_folder, string i_prefix)
        {
            if (string.IsNullOrEmpty(i_folder) || !Directory.Exists(i_folder))
            {
                throw CNplError.Fail(CNplError.NO_FILE_OR_DIRECTORY);
            }
            PdfDictionary appearance = i_annotation.Elements.GetDictionary("/AP");
            PdfDictionary normal = appearance == null ? null : CNplAnnotation.Resolve(appearance.Elements["/N"]);
            PdfDictionary image = FindImage(normal, 0);
            if (image == null)
            {
                throw CNplError.Fail(CNplError.NO_IMAGE_RESOURCE);
            }
            PdfItem filter = image.Elements["/Filter"];
            PdfArray filters = filter as PdfArray;
            string filterName = filter is PdfName ? ((PdfName)filter).Value : (filters != null && filters.Elements.Count == 1 ? filters.Elements.GetName(0) : null);
            if (filterName != "/DCTDecode")
            {
                throw CNplError.Fail(CNplError.UNSUPPORTED_FILTER);
            }
            string path = Path.Combine(i_folder, (i_prefix ?? string.Empty) + ".jpg");
            File.WriteAllBytes(path, image.Stream.Value);
            return path;
        }

        private static PdfDictionary FindImage(PdfDictionary i_form, int i_depth)
        {
            if (i_form == null || i_depth > 8)
            {
                return null;
            }
            PdfDictionary resources = i_form.Elements.GetDictionary("/Resources");
            PdfDictionary objects = resources == null ? null : resources.Elements.GetDictionary("/XObject");
            if (objects == null)
            {
                return null;
            }
            foreach (string key in objects.Elements.Keys)
            {
                PdfDictionary item = CNplAnnotation.Resolve(objects.Elements[key]);
                if (item == null)
                {
                    continue;
                }
                if (item.Elements.GetName("/Subtype") == "/Image")
                {
                    return item;
                }
                PdfDictionary inner = FindImage(item, i_depth + 1);
                if (inner != null)
                {
                    return inner;
                }
            }
            return null;
        }
    }
}
