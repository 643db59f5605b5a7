using System;
using System.Collections;
using System.Windows.Forms;
using CoreCsharpControls;

internal partial class NWFDateWidgetItem
{
        /// <summary>The button shows hbitmapU, or hbitmapDisabled while disabled; a click opens the
        /// calendar.</summary>
        public override unsafe void initializeControl()
        {
                base.initializeControl();
                control.loadImages(imageFetcher, screenTemplateItem);
                control.Click += new EventHandler(handleClick);
        }

        private void setCurrentDateSelection(MonthCalendar calendar)
        {
                calendar.SetDate(DateTime.Today);
        }

        /// <summary>The chosen date goes to the application as yyyy-MM-dd, and the popup closes.</summary>
        private unsafe void handleDateSelection(object sender, DateRangeEventArgs e)
        {
                popup.Close();
                NWFMapFromCDefinitions.notify(view, "date", getItemID(), e.Start.ToString("yyyy-MM-dd"));
        }
}

internal partial class NWFFractionListItem
{
        /// <summary>An edited fraction marks the list dirty and goes to the application as
        /// row=fraction. Only the current fraction cell counts, and only when the user changed it
        /// in its editing box, because Mono also reports the appended rows, the values the program
        /// sets and a cell whose edit ends unchanged.</summary>
        private unsafe void textChanged(object sender, DataGridViewCellEventArgs e)
        {
                if (e.ColumnIndex != 1 || control.CurrentCellAddress != new System.Drawing.Point(1, e.RowIndex)
                        || control.EditingControl == null || !((IDataGridViewEditingControl)control.EditingControl).EditingControlValueChanged)
                {
                        return;
                }
                setDirty(true);
                NWFMapFromCDefinitions.notify(view, "changed", getItemID(), e.RowIndex + "=" + control.Rows[e.RowIndex].Cells[1].Value);
        }
}

internal partial class NWFAddListItem
{
        public unsafe NWFAddListItem(NWFView* view, ScreenTemplateItem* sti)
                : base(view, sti)
        {
                control = new SelListBox();
                mouseLeaveTimer = new Timer();
                mouseLeaveTimer.Tick += new EventHandler(handleMouseLeaveTimerTick);
                control.RowClicked += new SelListEventHandler(handleRowClicked);
                control.RowRightClicked += new SelListEventHandler(handleRowRightClicked);
                control.DeleteItem += new SelListEventHandler(handleDeleteItemRequest);
                control.RowMouseHover += new SelListEventHandler(handleRowMouseHover);
                control.HoverIndexChanged += new SelListEventHandler(handleHoverIndexChanged);
                control.MouseLeave += new EventHandler(handleMouseLeave);
        }

        /// <summary>Row events reach the application with the row and its reference as row:reference.</summary>
        private unsafe void notifyRow(string what, SelListEventArgs e)
        {
                NWFMapFromCDefinitions.notify(view, what, getItemID(), e.RowIndex + ":" + e.UserReference);
        }

        private void handleRowClicked(object sender, SelListEventArgs e) { notifyRow("row-clicked", e); }
        private void handleRowRightClicked(object sender, SelListEventArgs e) { notifyRow("row-right-clicked", e); }
        private void handleDeleteItemRequest(object sender, SelListEventArgs e) { notifyRow("delete-row", e); }
        private void handleRowMouseHover(object sender, SelListEventArgs e) { notifyRow("hover", e); }

        /// <summary>The pointer still moves over the list, so it has not left.</summary>
        private void handleHoverIndexChanged(object sender, SelListEventArgs e) { mouseLeaveTimer.Stop(); }

        /// <summary>The pointer stayed off the list: the application hears the hover end as row -1.</summary>
        private void handleMouseLeaveTimerTick(object sender, EventArgs e)
        {
                mouseLeaveTimer.Stop();
                SelListEventArgs left = new SelListEventArgs();
                left.RowIndex = -1;
                left.UserReference = -1;
                notifyRow("hover", left);
        }
}

internal partial class NWFGuidebookItem
{
        /// <summary>The topics given by setGuideHelpTabContent: names at +0, content at +24.</summary>
        unsafe std.tab_info_vector* helpTopics;

        /// <summary>
        /// One flat tab whose page lists the help topics as links; an open topic shows its content in
        /// the Paige control just below its link.
        /// </summary>
        public unsafe NWFGuidebookItem(NWFView* view, ScreenTemplateItem* sti)
                : base(view, sti)
        {
                activeHelpTopic = "";
                openTopicSignifier = "- ";
                closeTopicSignifier = "+ ";
                curHelpTopics = new ArrayList();
                helpPaigeControl = new PaigeControl(view, 0);
                helpPaigeControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                helpLayoutPanel = new TableLayoutPanel();
                helpLayoutPanel.ColumnCount = 1;
                helpLayoutPanel.Dock = DockStyle.Fill;
                helpLayoutPanel.AutoScroll = true;
                legalHelpTabPage = new TabPage("Help");
                legalHelpTabPage.Controls.Add(helpLayoutPanel);
                tabControl = new FlatTabControl();
                tabControl.TabPages.Add(legalHelpTabPage);
                control = tabControl;
        }

        /// <summary>Lists the topics as links; a single topic is open from the start.</summary>
        public override unsafe void setGuideHelpTabContent(std.tab_info_vector* newContent)
        {
                activeHelpTopic = "";
                helpLayoutPanel.Controls.Clear();
                curHelpTopics.Clear();
                helpTopics = newContent;
                for (int i = 0; i < (newContent->last - newContent->first) / sizeof(GuidebookTabControlCreationInfo); i++)
                {
                        string name = StringConverter.convert(&Module1.TabInfoAt(newContent, (uint)i)->name);
                        LinkLabel link = new LinkLabel();
                        link.Name = name;
                        link.Text = closeTopicSignifier + name;
                        link.AutoSize = true;
                        link.Links[0].LinkData = name;
                        link.LinkClicked += new LinkLabelLinkClickedEventHandler(handleLinkClick);
                        helpLayoutPanel.Controls.Add(link);
                        curHelpTopics.Add(name);
                }
                if (curHelpTopics.Count == 1)
                {
                        openHelpTopic((String)curHelpTopics[0]);
                }
        }

        private unsafe void openHelpTopic(String topic)
        {
                Control link = helpLayoutPanel.Controls[topic];
                link.Text = openTopicSignifier + topic;
                helpPaigeControlIndex = helpLayoutPanel.Controls.GetChildIndex(link) + 1;
                helpLayoutPanel.Controls.Add(helpPaigeControl);
                helpLayoutPanel.Controls.SetChildIndex(helpPaigeControl, helpPaigeControlIndex);
                setPaigeContent(&Module1.TabInfoAt(helpTopics, (uint)curHelpTopics.IndexOf(topic))->content);
                helpPaigeControl.Height = helpPaigeControl.getTextHeight();
        }

        /// <summary>Closing no topic ("") does nothing.</summary>
        private void closeHelpTopic(String topic)
        {
                if (topic != "")
                {
                        helpLayoutPanel.Controls[topic].Text = closeTopicSignifier + topic;
                        helpLayoutPanel.Controls.Remove(helpPaigeControl);
                }
        }

        private void releaseGuidebook()
        {
                helpPaigeControl.shutdownNativeControl();
                helpPaigeControl.Dispose();
        }
}
