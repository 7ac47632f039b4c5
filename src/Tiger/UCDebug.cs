using System;
using System.Windows.Forms;

namespace Tiger
{
    /// <summary>
    /// Lists the program's internal messages (Global._TEvent) with the time each arrived.
    /// </summary>
    public class UCDebug : UserControl
    {
        private ListBox listBoxMessages;

        public UCDebug()
        {
            InitializeComponent();
            Global._TEvent.Notify += new TEventHandler(_TEvent_Notify);
        }

        /// <summary>
        /// Messages raised on another thread are posted to the UI thread. Before the handle exists
        /// InvokeRequired is false and the message is added at once.
        /// </summary>
        void _TEvent_Notify(TEventArgs args)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new TEventHandler(_TEvent_Notify), new object[] { args });
                return;
            }
            listBoxMessages.Items.Add(DateTime.Now.ToLongTimeString() + " " + args.Message);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Global._TEvent.Notify -= new TEventHandler(_TEvent_Notify);
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.listBoxMessages = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // listBoxMessages
            // 
            this.listBoxMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxMessages.HorizontalScrollbar = true;
            this.listBoxMessages.IntegralHeight = false;
            this.listBoxMessages.Name = "listBoxMessages";
            this.listBoxMessages.TabIndex = 0;
            // 
            // UCDebug
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.listBoxMessages);
            this.Name = "UCDebug";
            this.Size = new System.Drawing.Size(475, 300);
            this.ResumeLayout(false);
        }
    }
}
