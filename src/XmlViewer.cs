/*
 * Shows an XML file as read-only text, either as indented XML or as the output of an XSL
 * transform. Navigation, printing and zooming each catch their own failures and raise a matching
 * error event with the message instead of throwing. Text and the recorded URLs change only after a
 * load succeeds, so a failed navigation leaves the previous view in place. Colors are exposed as
 * OLE color integers.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.Xsl;

namespace dormeVel
{
    [ComSourceInterfaces(typeof(IXmlViewerEvents))]
    public class XmlViewer : RichTextBox, IXmlViewer
    {
        /// <summary>
        /// Hides the inherited Click with a parameterless event; the constructor forwards the base
        /// event to it.
        /// </summary>
        public new event Action Click;
        public event Action DblClick, PrintComplete;
        public event Action<string> FileOpen, PrintError, ZoomError;
        public event Action<string, string> FileError;
        public event Action<double> ZoomComplete;

        string[] aUrls = { };

        public XmlViewer()
        {
            ReadOnly = true;
            base.Click += (o, e) => Click?.Invoke();
            DoubleClick += (o, e) => DblClick?.Invoke();
        }

        public int ForegroundColor { get => ColorTranslator.ToOle(ForeColor); set => ForeColor = ColorTranslator.FromOle(value); }
        public int BackgroundColor { get => ColorTranslator.ToOle(BackColor); set => BackColor = ColorTranslator.FromOle(value); }

        public bool AllowNavigation { get; set; } = true;
        public bool NavigateTo(string sUrl) => NavigateWithXsl(sUrl, null);

        public bool NavigateWithXsl(string sUrlContent, string sUrlXsl)
        {
            // When disabled, returns false without raising FileOpen or FileError.
            if (!AllowNavigation)
                return false;
            try
            {
                var oOut = new System.IO.StringWriter();
                if (sUrlXsl == null)
                    oOut.Write(XDocument.Load(sUrlContent));
                else
                {
                    var oXsl = new XslCompiledTransform();
                    oXsl.Load(sUrlXsl);
                    oXsl.Transform(sUrlContent, null, oOut);
                }
                Text = oOut.ToString();
                // GetURLs returns the content path, plus the stylesheet path when one was used.
                aUrls = sUrlXsl == null ? new[] { sUrlContent } : new[] { sUrlContent, sUrlXsl };
                FileOpen?.Invoke(sUrlContent);
                return true;
            }
            catch (Exception ex)
            {
                FileError?.Invoke(sUrlContent, ex.Message);
                return false;
            }
        }

        public void PrintWithDialog()
        {
            try
            {
                var oDoc = new PrintDocument();
                if (new PrintDialog { Document = oDoc }.ShowDialog() != DialogResult.OK)
                    return;
                string sRest = Text;
                oDoc.PrintPage += (o, e) =>
                {
                    // nChars is how many characters fit in the margin rectangle; those are drawn
                    // and cut off, and further pages are requested while any text remains.
                    e.Graphics.MeasureString(sRest, Font, e.MarginBounds.Size, null, out int nChars, out _);
                    e.Graphics.DrawString(sRest, Font, Brushes.Black, e.MarginBounds);
                    sRest = sRest.Substring(nChars);
                    e.HasMorePages = sRest != "";
                };
                oDoc.Print();
                PrintComplete?.Invoke();
            }
            catch (Exception ex)
            {
                PrintError?.Invoke(ex.Message);
            }
        }

        public void ZoomIn() => ZoomFactor *= 1.25;
        public void ZoomOut() => ZoomFactor /= 1.25;
        public void Zoom100() => ZoomFactor = 1;
        public new double ZoomFactor
        {
            // Zoom is the font size relative to the default control font; ZoomIn from 1 gives
            // 1.25, and ZoomOut divides back.
            get => Font.Size / DefaultFont.Size;
            set
            {
                try
                {
                    // A size of zero makes the Font constructor throw, so ZoomError fires and the
                    // font, and thus the factor, stays unchanged.
                    Font = new Font(Font.Name, (float)(DefaultFont.Size * value), Font.Style);
                    ZoomComplete?.Invoke(value);
                }
                catch (Exception ex)
                {
                    ZoomError?.Invoke(ex.Message);
                }
            }
        }

        public string GetText() => Text;
        public string[] GetURLs() => aUrls;
    }
}
