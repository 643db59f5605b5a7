/*
 * Hosts a PDF viewer control as a view item. The constructor creates the viewer and sets its
 * licence info, and disposes the item if either step throws. initializeControl turns off docking,
 * the context menu and the main toolbar, leaves the zoom toolbar button as the one visible toolbar
 * option, and keeps the parent's shortcuts active while turning off the viewer's own. Placement
 * goes through the container stored by addToContainer, and printPDF hands off to the viewer's
 * Print.
 */
using System.Windows.Forms;
using PdfViewerNet;

internal class NWFPDFItem : NWFViewItem
{
    private PdfViewerNet.PdfViewer pdfViewer;

    public unsafe NWFPDFItem(NWFView* view, ScreenTemplateItem* sti) : base(view, sti)
    {
        bool success = false;
        try
        {

            pdfViewer = new PdfViewerNet.PdfViewer();
            //Set the license key parameters.
    		this.pdfViewer.SetLicenseInfo("Example Company", "YOUR_LICENSE_KEY");

            success = true;
        }
        finally
        {
            if (!success)
            {
                Dispose(true);
            }
        }

    }

    public override void initializeControl()
    {
        base.initializeControl();

        // With Dock set to None, the rectangle given to moveControl decides the viewer's bounds;
        // the viewer does not fill its parent.
        this.pdfViewer.Dock = System.Windows.Forms.DockStyle.None;
        pdfViewer.ContextMenuDisabled = true;
        pdfViewer.IsToolbarVisible = false;
        pdfViewer.ContextMenuDisabled = true;
        pdfViewer.IsToolbarVisible = false;



        // Zoom is the only toolbar option left visible; every other toolbar option is hidden.
        pdfViewer.ToolbarZoomVisible = true;
        pdfViewer.ToolbarBookmarkVisible = false;
        pdfViewer.ToolbarDocumentInfoVisible = false;
        pdfViewer.ToolbarEmailVisible = false;
        pdfViewer.ToolbarOpenVisible = false;
        pdfViewer.ToolbarPageViewTypeVisible = false;
        pdfViewer.ToolbarRotateVisible = false;
        pdfViewer.ToolbarSaveVisible = false;
        pdfViewer.ToolbarSearchVisible = false;
        pdfViewer.ToolbarVisitedPagesVisible = false; 

        // The enclosing form's shortcuts keep working, while the viewer's built-in shortcuts are
        // turned off.
        pdfViewer.DisableParentShortcuts = false;
        pdfViewer.DisablePdfViewerShortcuts = true;

    }

    public override void addToContainer(ControlContainer container)
    {
        this.container = container;
        container.addControl(pdfViewer);
    }

    public override void removeFromContainer()
    {
        container.removeControl(pdfViewer);
        container = null;
    }

    public override unsafe void getRect(tagRECT* box)
    {
        container.getControlRect(pdfViewer, box);
    }

    public override unsafe void move(tagRECT* box)
    {
        container.moveControl(pdfViewer, box);
    }

    public override void printPDF()
    {
        // The null check covers a viewer that was never created.
        if (pdfViewer != null)
        {
            this.pdfViewer.Print();
        }

    }

    public override System.Windows.Forms.Control getControl()
    {
        return pdfViewer;
    }


    public void PdfViewer_DocumentLoaded(object sender, PdfViewerNet.DocumentLoadedEventArgs e)
    {

    }
}
