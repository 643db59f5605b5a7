// Stand-in for PdfViewerNet.PdfViewer, a closed-source PDF viewer control that no package registry
// serves. It has the members NWFPDFItem uses. Its licence check refuses every key, so it stays
// unlicensed, shows so, and prints nothing; it never loads a document.
using System;
using System.Windows.Forms;

namespace PdfViewerNet
{
    internal class DocumentLoadedEventArgs : EventArgs { }

    internal class PdfViewer : Control
    {
        /// <summary>The licence check: it refuses every key, and the viewer says it is unlicensed.</summary>
        public void SetLicenseInfo(string company, string key)
        {
            Text = "Unlicensed PDF viewer";
            Invalidate();
        }

        /// <summary>Prints nothing, because the viewer is unlicensed.</summary>
        public void Print() { }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        public bool ContextMenuDisabled, IsToolbarVisible, ToolbarZoomVisible, ToolbarBookmarkVisible,
            ToolbarDocumentInfoVisible, ToolbarEmailVisible, ToolbarOpenVisible, ToolbarPageViewTypeVisible,
            ToolbarRotateVisible, ToolbarSaveVisible, ToolbarSearchVisible, ToolbarVisitedPagesVisible,
            DisableParentShortcuts, DisablePdfViewerShortcuts;
    }
}
