using System;
using System.Collections;
using System.Windows.Forms;
using CoreCsharpControls;

internal partial class NWFDateWidgetItem
{
        private void setCurrentDateSelection(MonthCalendar calendar)
        {
                throw new NotImplementedException();
        }

        private void handleDateSelection(object sender, DateRangeEventArgs e)
        {
                throw new NotImplementedException();
        }
}

internal partial class NWFFractionListItem
{
        private void textChanged(object sender, DataGridViewCellEventArgs e)
        {
                throw new NotImplementedException();
        }
}

internal partial class NWFAddListItem
{
        public unsafe NWFAddListItem(NWFView* view, ScreenTemplateItem* sti)
                : base(view, sti)
        {
                throw new NotImplementedException();
        }

        private void handleRowClicked(object sender, SelListEventArgs e) { throw new NotImplementedException(); }
        private void handleRowRightClicked(object sender, SelListEventArgs e) { throw new NotImplementedException(); }
        private void handleDeleteItemRequest(object sender, SelListEventArgs e) { throw new NotImplementedException(); }
        private void handleRowMouseHover(object sender, SelListEventArgs e) { throw new NotImplementedException(); }
        private void handleHoverIndexChanged(object sender, SelListEventArgs e) { throw new NotImplementedException(); }
}

internal partial class NWFGuidebookItem
{
        public unsafe NWFGuidebookItem(NWFView* view, ScreenTemplateItem* sti)
                : base(view, sti)
        {
                throw new NotImplementedException();
        }

        private void openHelpTopic(String topic) { throw new NotImplementedException(); }
        private void closeHelpTopic(String topic) { throw new NotImplementedException(); }
        private void releaseGuidebook() { throw new NotImplementedException(); }
}
