internal partial class NWFPaneItem : NWFViewItem, ControlContainer
{
	/// <summary>
	/// Protected so that NWFScrollingPaneItem can set up scrolling on the same panel.
	/// </summary>
	protected VScrollExposingPanel control;

	public unsafe NWFPaneItem(NWFView* view, ScreenTemplateItem* sti) : base(view, sti)
	{
		bool success = false;
		try
		{
			control = new VScrollExposingPanel();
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

	public override void addToContainer(ControlContainer container)
	{
		this.container = container;
		container.addControl(control);
	}

	public override void removeFromContainer()
	{
		container.removeControl(control);
		container = null;
	}

	public override unsafe void getRect(tagRECT* box)
	{
		container.getControlRect(control, box);
	}

	public override unsafe void move(tagRECT* box)
	{
		// Reading the field into a local and checking it for null makes move do nothing when no
		// panel exists. After the move, PerformLayout lays out the panel's children at once.
		VScrollExposingPanel pane = control;
		if (pane != null)
		{
			container.moveControl(pane, box);
			control.PerformLayout();
		}
	}

	public virtual void addControl(System.Windows.Forms.Control control)
	{
		this.control.Controls.Add(control);
		// A new child goes to index 0, the front of the z-order, so the most recently added
		// control draws over earlier ones.
		this.control.Controls.SetChildIndex(control, 0);
	}

	public virtual void removeControl(System.Windows.Forms.Control control)
	{
		this.control.Controls.Remove(control);
	}

	public virtual System.Windows.Forms.Control.ControlCollection getControlCollection()
	{
		return control.Controls;
	}

	public override bool isScrollingVertically()
	{
		return control.isScrollingVertically();
	}

	public override int getVerticalScrollbarWidth()
	{
		// Reports the system's standard vertical scroll bar width, whatever the panel's state.
		return System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
	}

	public override System.Windows.Forms.Control getControl()
	{
		return control;
	}

	/// <summary>
	/// handleLayout runs only between a start call and a stop call. Each start adds another
	/// subscription, so start and stop calls need to be paired.
	/// </summary>
	public void startListeningForLayoutEvents()
	{
		control.Layout += new System.Windows.Forms.LayoutEventHandler(this.handleLayout);
	}

	public void stopListeningForLayoutEvents()
	{
		control.Layout -= new System.Windows.Forms.LayoutEventHandler(this.handleLayout);
	}
}
