/*
 * Holds twelve images for a selectable list: a row background and a delete-button image for each
 * of the normal, hover and clicked looks, both unselected and selected.
 */
using System.Drawing;

namespace CoreCsharpControls
{
    /// <summary>
    /// Row backgrounds and delete-button images, one per look of a row.
    /// </summary>
    public class SelListGraphics
    {
        /// <summary>
        /// Each image starts as null and stays so until it is set.
        /// </summary>
        public Image NormalBackground { get; set; }
        public Image HoverBackground { get; set; }
        public Image ClickedBackground { get; set; }
        public Image SelectedNormalBackground { get; set; }
        public Image SelectedHoverBackground { get; set; }
        public Image SelectedClickedBackground { get; set; }
        /// <summary>
        /// The delete-button images cover the same six looks, in the same order, as the
        /// backgrounds.
        /// </summary>
        public Image DelButtonNormal { get; set; }
        public Image DelButtonHover { get; set; }
        public Image DelButtonClicked { get; set; }
        public Image DelButtonSelectedNormal { get; set; }
        public Image DelButtonSelectedHover { get; set; }
        public Image DelButtonSelectedClicked { get; set; }
    }
}
