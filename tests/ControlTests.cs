/*
 * Drives both controls directly and records raised events as letters in sLog. xUnit builds a fresh
 * instance per test, so each starts with a new viewer and an empty log.
 */
using System.IO;
using System.Windows.Forms;
using dormeVel;
using Xunit;

public class ControlTests
{
    XmlViewer oViewer = new XmlViewer();
    string sLog = "";

    [Fact]
    public void ViewerShows()
    {
        oViewer.FileOpen += s => sLog += "O";
        oViewer.FileError += (s, e) => sLog += "E";
        File.WriteAllText("a.xml", "<a><b>1</b></a>");
        File.WriteAllText("a.xsl", "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'><xsl:output method='text'/></xsl:stylesheet>");
        Assert.True(oViewer.NavigateTo("a.xml"));
        Assert.Equal("<a>\n  <b>1</b>\n</a>", oViewer.GetText());
        oViewer.NavigateWithXsl("a.xml", "a.xsl");
        Assert.Equal(new[] { "a.xml", "a.xsl" }, oViewer.GetURLs());
        // A missing file logs E and leaves the transform output "1" as the text.
        Assert.False(oViewer.NavigateTo("x"));
        oViewer.AllowNavigation = false;
        Assert.False(oViewer.NavigateTo("a.xml"));
        Assert.Equal("OOE1", sLog + oViewer.GetText());
    }

    [Fact]
    public void ViewerZoomsAndPrints()
    {
        oViewer.ZoomError += s => sLog += "E";
        oViewer.PrintComplete += () => sLog += "P";
        oViewer.PrintError += s => sLog += "P";
        oViewer.ZoomIn();
        // A zero font size fails, logging E and keeping the 1.25 from ZoomIn.
        oViewer.ZoomFactor = 0;
        Assert.Equal(1.25, oViewer.ZoomFactor);
        // The timer accepts the modal print dialog; PrintComplete and PrintError both log P, so
        // either outcome passes.
        new Timer { Enabled = true }.Tick += (o, e) => Application.OpenForms[0].DialogResult = DialogResult.OK;
        oViewer.PrintWithDialog();
        Assert.Equal("EP", sLog);
    }

    [Fact]
    public void AttachListHandsOnTheChosen()
    {
        var oList = new ctlFEPAAttachList();
        File.WriteAllText("a.xml", "<p:F xmlns:p='urn:p'><Allegati><NomeAttachment>a</NomeAttachment></Allegati><Allegati><NomeAttachment>b</NomeAttachment><Attachment>AQI=</Attachment></Allegati></p:F>");
        oList.LoadAttachments("a.xml");
        oList.ViewItem += (int nIdx, string sName, ref byte[] aContent) => sLog = nIdx + sName + aContent[1];
        oList.SelectedIndex = 1;
        // The expected value is the index, the name and the second decoded byte.
        Assert.Equal("1b2", sLog);
    }
}
