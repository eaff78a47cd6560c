// Stands in for the COM host.
using System.Windows.Forms;
using dormeVel;

class Program
{
    [System.STAThread]
    static void Main(string[] args)
    {
        var oViewer = new XmlViewer { Dock = DockStyle.Fill };
        var oList = new ctlFEPAAttachList { Dock = DockStyle.Left };
        // The same XML path feeds both controls; args[1], if given, is an XSL stylesheet the
        // viewer applies before showing the result.
        oList.LoadAttachments(args[0]);
        oViewer.NavigateWithXsl(args[0], args.Length > 1 ? args[1] : null);
        Application.Run(new Form { Controls = { oViewer, oList } });
    }
}
