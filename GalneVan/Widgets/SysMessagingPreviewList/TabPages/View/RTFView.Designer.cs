using GalneVan.Widgets.SysMessagingPreviewList;
namespace GalneVan.Widgets.SysMessagingPreviewList.TabPages.View
{
    partial class RTFView : ViewUserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RichTextBox richTextBox_RTFView;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.richTextBox_RTFView = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // richTextBox_RTFView
            // 
            this.richTextBox_RTFView.BackColor = System.Drawing.Color.White;
            this.richTextBox_RTFView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBox_RTFView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBox_RTFView.Location = new System.Drawing.Point(0, 0);
            this.richTextBox_RTFView.Margin = new System.Windows.Forms.Padding(0);
            this.richTextBox_RTFView.Name = "richTextBox_RTFView";
            this.richTextBox_RTFView.ReadOnly = true;
            this.richTextBox_RTFView.Size = new System.Drawing.Size(150, 150);
            this.richTextBox_RTFView.TabIndex = 1;
            this.richTextBox_RTFView.Text = "";
            // 
            // RTFView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(218)))), ((int)(((byte)(255)))));
            this.Controls.Add(this.richTextBox_RTFView);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "RTFView";
            this.ResumeLayout(false);

        }

        #endregion


    }
}
