/*
 * Shows a message body in a read-only, borderless rich text box, as formatted RTF or as plain
 * text. The base constructor calls createPresenter here, which creates an RTFViewPresenter, and
 * the base class subscribes to its events. When that presenter raises its load-details event, the
 * base class switches to the UI thread and calls LoadViewDetails. LoadViewDetails chooses RTF or
 * plain text from the string's opening characters. ResetControl empties and hides the box.
 */
using System;
using System.Windows.Forms;
using GalneVan.Widgets.SysMessagingPreviewList.TabPages.Presenter;
using SysPreviewControls;
using SelriVel.UI.MailPreview;

namespace GalneVan.Widgets.SysMessagingPreviewList.TabPages.View
{
    internal partial class RTFView : ViewUserControl
    {
        /// <summary>
        /// This initial value is what createPresenter logs with, since the base constructor calls
        /// it before the constructor body below replaces it with the runtime type name.
        /// </summary>
        string                  CLASS_NAME  = "RTFView";

        public RTFView()
        {
            try
            {
                // GetType returns the runtime type, so a subclass would log under its own name.
                CLASS_NAME = this.GetType().Name;
                InitializeComponent();
                this.Dock = DockStyle.Fill;
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "Constructor", ex);
            }
        }

        /// <summary>
        /// Called from the base constructor before this constructor's body runs, so the rich text
        /// box does not exist yet; assigning through ObjViewPresenter makes the base class
        /// subscribe to the new presenter's events.
        /// </summary>
        protected override void createPresenter()
        {
            try
            {
                this.ObjViewPresenter = new RTFViewPresenter();
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "createPresenter", ex);
            }
        }

        internal override bool LoadViewDetails(object p_viewDetails)
        {
            bool    l_result       = false;
            string  lstr_ViewDetails= string.Empty;

            try
            {
                SetNoPreviewImage();
                richTextBox_RTFView.Visible = false;

                // Null returns false, while an empty string keeps the box hidden yet still returns
                // true.
                if (p_viewDetails == null) return l_result;

                // Convert.ToString lets non-string details, such as a number, be shown as their
                // text.
                lstr_ViewDetails = Convert.ToString(p_viewDetails);

                if (!string.IsNullOrEmpty(lstr_ViewDetails))
                {
                    this.richTextBox_RTFView.Visible = true;
                    // A string starting with the RTF header, such as {\rtf1 Hello}, is parsed as
                    // rich text, while plain Hello is shown as typed; malformed RTF makes the Rtf
                    // setter throw, which is logged and yields false.
                    if (lstr_ViewDetails.StartsWith(@"{\rtf"))
                        this.richTextBox_RTFView.Rtf = lstr_ViewDetails;
                    else
                        this.richTextBox_RTFView.Text = lstr_ViewDetails;
                }

                l_result = true;
            }
            catch (Exception ex)
            { MainUserControl.LogError(CLASS_NAME, "LoadViewDetails", ex); }
            finally
            {
                p_viewDetails       = null;
                lstr_ViewDetails    = null;
            }

            return l_result;
        }

        internal override void ResetControl()
        {
            try
            {
                // Clearing the text drops the previous body before the box is hidden.
                this.richTextBox_RTFView.Text = string.Empty;
                this.richTextBox_RTFView.Visible = false;
                base.ResetControl();
            }
            catch (Exception ex)
            { MainUserControl.LogError(CLASS_NAME, "ResetControl", ex); }
        }

        protected void DisposeMembers()
        {
            try
            {
                if (this.richTextBox_RTFView != null) this.richTextBox_RTFView.Dispose();
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "  DisposeMembers", ex);
            }
        }

        /// <summary>
        /// Disposes the rich text box, then base.Dispose detaches presenter events and releases the
        /// base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            try
            {
                DisposeMembers();
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "  Dispose", ex);
            }
            base.Dispose(disposing);
        }
    }
}
