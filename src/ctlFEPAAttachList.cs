/*
 * Lists the attachments of an XML file by name and, on selection, decodes the chosen one's base64
 * content and hands it to ViewItem. The stored elements keep the same order as the list items, so
 * one index addresses both.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Linq;

namespace dormeVel
{
    public delegate void ViewItemHandler(int nIdx, string sAttName, ref byte[] content);

    [ComSourceInterfaces(typeof(IctlFEPAAttachListEvents))]
    public class ctlFEPAAttachList : ListBox, IctlFEPAAttachList
    {
        public new event Action Click;
        public event Action DblClick;
        public event ViewItemHandler ViewItem;

        XElement[] aAllegati;

        public ctlFEPAAttachList()
        {
            base.Click += (o, e) => Click?.Invoke();
            DoubleClick += (o, e) => DblClick?.Invoke();
            SelectedIndexChanged += (o, e) =>
            {
                // An index of -1 means no selection, so there is nothing to decode.
                if (SelectedIndex < 0)
                    return;
                byte[] aContent = Convert.FromBase64String((string)aAllegati[SelectedIndex].Element("Attachment"));
                // content is passed by ref, but the control does not read it back after the
                // handler returns.
                ViewItem?.Invoke(SelectedIndex, (string)SelectedItem, ref aContent);
            };
        }

        public int ForegroundColor { get => ColorTranslator.ToOle(ForeColor); set => ForeColor = ColorTranslator.FromOle(value); }
        public int BackgroundColor { get => ColorTranslator.ToOle(BackColor); set => BackColor = ColorTranslator.FromOle(value); }

        public void LoadAttachments(string sFEPA)
        {
            // Matches Allegati elements with no namespace at any depth, so a namespaced root does
            // not hide them.
            aAllegati = XDocument.Load(sFEPA).Descendants("Allegati").ToArray();
            Items.Clear();
            foreach (var oAtt in aAllegati)
                Items.Add((string)oAtt.Element("NomeAttachment"));
        }
    }
}
