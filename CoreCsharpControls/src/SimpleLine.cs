using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CoreCsharpControls
{
  #region Users Documentation
  /// <summary>
  ///   Description         : User defined control using for drawing simple horizontal lines with fixed width of 2 pixels.
  /// </summary>
  #endregion

  public class SimpleLine : System.Windows.Forms.Control
  {
    /// <summary>
    ///   Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    #region Private Variables
    // Encapsulated Variables
    private Color   mLineColor;
    /// <summary>
    /// Pen width in pixels. The line is drawn inside the control's height, so a thickness above the
    /// height is clipped.
    /// </summary>
    private int     mLineThickness;
    #endregion

    #region Properties
    [Browsable(true)]
    [Category("Line appearance")]
    [Description("Specifies the color of the line.")]
    public Color LineColor
    {
      get { return mLineColor; }
      set
      {
        mLineColor = value;
        // Repaints at once, so changes show both in the designer and at run time.
        Invalidate();
      }
    }
    [Browsable(true)]
    [Category("Line appearance")]
    [Description("Specifies the width of the line.")]
    public int LineThickness
    {
      get { return mLineThickness; }
      set
      {
        mLineThickness = value;
        Invalidate();
      }
    }

    #endregion

    #region Constructor
    public SimpleLine()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

      // Default values
      mLineColor = SystemColors.ControlDark;
      // Default 1 pixel, drawn at y 0 in a control 2 pixels tall.
      mLineThickness = 1;
    }
    #endregion Constructor

    #region Component Designer generated code
    /// <summary>
    ///   Required method for Designer support - do not modify
    ///   the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      // 
      // SimpleLine
      // 
    }
    #endregion Component Designer generated code

    #region Disposing
    /// <summary>
    ///   Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion

    #region Overridden Methods

    protected override Size DefaultSize
    {
      // A height of 2 fits lines up to 2 pixels thick; thicker lines need a taller control.
      get { return new Size(120, 2); }
    }

    protected override void OnPaint(PaintEventArgs pe)
    {
      // draw the horizontal line with set properties

      Pen p = new Pen(mLineColor, mLineThickness);
      // The pen is centred on y, so y = thickness / 2 puts the line's top at 0: thickness 4 gives
      // y 2 and fills rows 0 to 3. Integer division makes thickness 3 give y 1.
      pe.Graphics.DrawLine(p, 0, mLineThickness / 2, this.Width, mLineThickness / 2);
      p.Dispose();
    }

    #endregion
  }
}
