// Stand-in for PdfViewerNet.PdfViewer, a closed-source PDF viewer control.
using System;
using System.Windows.Forms;

namespace PdfViewerNet
{
    internal class DocumentLoadedEventArgs : EventArgs { }

    internal class PdfViewer : Control
    {
        public void SetLicenseInfo(string company, string key) { throw new NotImplementedException(); }
        public void Print() { throw new NotImplementedException(); }
        public bool ContextMenuDisabled, IsToolbarVisible, ToolbarZoomVisible, ToolbarBookmarkVisible,
            ToolbarDocumentInfoVisible, ToolbarEmailVisible, ToolbarOpenVisible, ToolbarPageViewTypeVisible,
            ToolbarRotateVisible, ToolbarSaveVisible, ToolbarSearchVisible, ToolbarVisitedPagesVisible,
            DisableParentShortcuts, DisablePdfViewerShortcuts;
    }
}
