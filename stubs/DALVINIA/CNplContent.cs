// Stand-in for the native iW CPDFL PDF engine (DALVINIA): a walk through a page's content stream (PDFsharp's
// content reader) that collects what the engine's page queries need: the colours used, the images drawn (with
// the matrix they are drawn with), the text shown (with its place and size) and whether anything else is painted.
using System;
using System.Collections.Generic;
using System.Text;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;

namespace DALVINIA
{
    /// <summary>An image XObject drawn on a page.</summary>
    internal sealed class CNplDrawnImage
    {
        internal string ResourceName;
        internal PdfDictionary Image;
        internal XMatrix Matrix;
    }

    /// <summary>A piece of text shown on a page: its characters, baseline start (user space) and size.</summary>
    internal sealed class CNplTextRun
    {
        internal string Text;
        internal double X;
        internal double Y;
        internal double FontSize;
        internal double Advance;
    }

    /// <summary>What a page's content draws.</summary>
    internal sealed class CNplContent
    {
        /// <summary>Colour class numbers as the engine gives them: black and white, gray, colour.</summary>
        internal const int COLOR_BLACK_AND_WHITE = 1;
        internal const int COLOR_GRAYSCALE = 2;
        internal const int COLOR_COLOR = 3;

        internal readonly List<CNplDrawnImage> Images = new List<CNplDrawnImage>();
        internal readonly List<CNplTextRun> TextRuns = new List<CNplTextRun>();

        /// <summary>Highest colour class used (COLOR_*).</summary>
        internal int ColorType = COLOR_BLACK_AND_WHITE;

        /// <summary>True when paths, text or inline images are painted besides image XObjects.</summary>
        internal bool PaintsOtherThanImages;

        /// <summary>Reads the content of a page.</summary>
        internal static CNplContent Read(PdfPage i_page)
        {
            CNplContent content = new CNplContent();
            content.walk(ContentReader.ReadContent(i_page), i_page.Resources.Elements.GetDictionary("/XObject"));
            return content;
        }

        private void walk(CSequence i_sequence, PdfDictionary i_xObjects)
        {
            Stack<XMatrix> stack = new Stack<XMatrix>();
            XMatrix ctm = XMatrix.Identity;
            XMatrix textMatrix = XMatrix.Identity;
            XMatrix lineMatrix = XMatrix.Identity;
            double fontSize = 0;
            double leading = 0;
            foreach (CObject item in i_sequence)
            {
                COperator op = item as COperator;
                if (op == null)
                {
                    continue;
                }
                List<double> numbers = numbersOf(op.Operands);
                switch (op.Name)
                {
                    case "q":
                        stack.Push(ctm);
                        break;
                    case "Q":
                        if (stack.Count > 0)
                        {
                            ctm = stack.Pop();
                        }
                        break;
                    case "cm":
                        if (numbers.Count == 6)
                        {
                            ctm = XMatrix.Multiply(new XMatrix(numbers[0], numbers[1], numbers[2], numbers[3], numbers[4], numbers[5]), ctm);
                        }
                        break;
                    case "BT":
                        textMatrix = XMatrix.Identity;
                        lineMatrix = XMatrix.Identity;
                        break;
                    case "Tf":
                        if (numbers.Count == 1)
                        {
                            fontSize = numbers[0];
                        }
                        break;
                    case "TL":
                        if (numbers.Count == 1)
                        {
                            leading = numbers[0];
                        }
                        break;
                    case "Td":
                    case "TD":
                        if (numbers.Count == 2)
                        {
                            if (op.Name == "TD")
                            {
                                leading = -numbers[1];
                            }
                            lineMatrix = XMatrix.Multiply(new XMatrix(1, 0, 0, 1, numbers[0], numbers[1]), lineMatrix);
                            textMatrix = lineMatrix;
                        }
                        break;
                    case "Tm":
                        if (numbers.Count == 6)
                        {
                            lineMatrix = new XMatrix(numbers[0], numbers[1], numbers[2], numbers[3], numbers[4], numbers[5]);
                            textMatrix = lineMatrix;
                        }
                        break;
                    case "T*":
                        lineMatrix = XMatrix.Multiply(new XMatrix(1, 0, 0, 1, 0, -leading), lineMatrix);
                        textMatrix = lineMatrix;
                        break;
                    case "'":
                    case "\"":
                    case "Tj":
                    case "TJ":
                        if (op.Name != "Tj" && op.Name != "TJ")
                        {
                            lineMatrix = XMatrix.Multiply(new XMatrix(1, 0, 0, 1, 0, -leading), lineMatrix);
                            textMatrix = lineMatrix;
                        }
                        string text = textOf(op.Operands);
                        if (text.Length > 0)
                        {
                            XMatrix full = XMatrix.Multiply(textMatrix, ctm);
                            XPoint start = full.Transform(new XPoint(0, 0));
                            XVector unit = full.Transform(new XVector(0, fontSize));
                            double size = Math.Sqrt(unit.X * unit.X + unit.Y * unit.Y);
                            // The stand-in has no font metrics: each character advances half the font size.
                            double advance = text.Length * fontSize * 0.5;
                            TextRuns.Add(new CNplTextRun { Text = text, X = start.X, Y = start.Y, FontSize = size, Advance = advance * (size / (fontSize == 0 ? 1 : fontSize)) });
                            textMatrix = XMatrix.Multiply(new XMatrix(1, 0, 0, 1, advance, 0), textMatrix);
                            PaintsOtherThanImages = true;
                        }
                        break;
                    case "Do":
                        drawXObject(op.Operands, i_xObjects, ctm);
                        break;
                    case "BI":
                    case "S":
                    case "s":
                    case "f":
                    case "F":
                    case "f*":
                    case "B":
                    case "B*":
                    case "b":
                    case "b*":
                    case "sh":
                        PaintsOtherThanImages = true;
                        break;
                    case "g":
                    case "G":
                        noteGray(numbers);
                        break;
                    case "rg":
                    case "RG":
                        noteRgb(numbers);
                        break;
                    case "k":
                    case "K":
                        noteCmyk(numbers);
                        break;
                    case "sc":
                    case "SC":
                    case "scn":
                    case "SCN":
                        if (numbers.Count == 1)
                        {
                            noteGray(numbers);
                        }
                        else if (numbers.Count == 3)
                        {
                            noteRgb(numbers);
                        }
                        else if (numbers.Count == 4)
                        {
                            noteCmyk(numbers);
                        }
                        break;
                }
            }
        }

        private void drawXObject(CSequence i_operands, PdfDictionary i_xObjects, XMatrix i_ctm)
        {
            CName name = i_operands.Count > 0 ? i_operands[0] as CName : null;
            if (name == null || i_xObjects == null)
            {
                return;
            }
            PdfDictionary xObject = i_xObjects.Elements.GetDictionary(name.Name);
            if (xObject == null)
            {
                return;
            }
            string subtype = xObject.Elements.GetName("/Subtype");
            if (subtype == "/Image")
            {
                Images.Add(new CNplDrawnImage { ResourceName = name.Name.TrimStart('/'), Image = xObject, Matrix = i_ctm });
                noteImageColor(xObject);
            }
            else if (subtype == "/Form" && xObject.Stream != null)
            {
                PaintsOtherThanImages = true;
                PdfDictionary resources = xObject.Elements.GetDictionary("/Resources");
                CNplContent form = new CNplContent();
                form.walk(ContentReader.ReadContent(xObject.Stream.UnfilteredValue), resources == null ? null : resources.Elements.GetDictionary("/XObject"));
                ColorType = Math.Max(ColorType, form.ColorType);
                TextRuns.AddRange(form.TextRuns);
            }
        }

        private void noteImageColor(PdfDictionary i_image)
        {
            int bits = i_image.Elements.GetInteger("/BitsPerComponent");
            string colorSpace = i_image.Elements.GetName("/ColorSpace");
            if (i_image.Elements.GetBoolean("/ImageMask") || (bits == 1 && (colorSpace == "/DeviceGray" || colorSpace == "/CalGray")))
            {
                return;
            }
            if (colorSpace == "/DeviceGray" || colorSpace == "/CalGray")
            {
                ColorType = Math.Max(ColorType, COLOR_GRAYSCALE);
            }
            else
            {
                ColorType = COLOR_COLOR;
            }
        }

        private void noteGray(List<double> i_numbers)
        {
            if (i_numbers.Count == 1 && i_numbers[0] > 0 && i_numbers[0] < 1)
            {
                ColorType = Math.Max(ColorType, COLOR_GRAYSCALE);
            }
        }

        private void noteRgb(List<double> i_numbers)
        {
            if (i_numbers.Count != 3)
            {
                return;
            }
            if (i_numbers[0] != i_numbers[1] || i_numbers[1] != i_numbers[2])
            {
                ColorType = COLOR_COLOR;
            }
            else
            {
                noteGray(new List<double> { i_numbers[0] });
            }
        }

        private void noteCmyk(List<double> i_numbers)
        {
            if (i_numbers.Count != 4)
            {
                return;
            }
            if (i_numbers[0] != 0 || i_numbers[1] != 0 || i_numbers[2] != 0)
            {
                ColorType = COLOR_COLOR;
            }
            else
            {
                noteGray(new List<double> { 1 - i_numbers[3] });
            }
        }

        private static List<double> numbersOf(CSequence i_operands)
        {
            List<double> numbers = new List<double>();
            foreach (CObject operand in i_operands)
            {
                if (operand is CInteger)
                {
                    numbers.Add(((CInteger)operand).Value);
                }
                else if (operand is CReal)
                {
                    numbers.Add(((CReal)operand).Value);
                }
            }
            return numbers;
        }

        private static string textOf(CSequence i_operands)
        {
            StringBuilder text = new StringBuilder();
            foreach (CObject operand in i_operands)
            {
                CString value = operand as CString;
                if (value != null)
                {
                    text.Append(value.Value);
                }
                else if (operand is CArray)
                {
                    text.Append(textOf((CArray)operand));
                }
            }
            return text.ToString();
        }
    }
}
