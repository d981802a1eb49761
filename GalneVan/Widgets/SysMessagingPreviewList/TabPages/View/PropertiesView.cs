/*
 * Shows any object in a property grid inside the shared tab view control. It has no presenter,
 * because createPresenter assigns null, so the base LoadView does nothing for this view and the
 * grid is filled only by a direct LoadViewDetails call. LoadViewDetails first puts the no-preview
 * background in place and hides the grid, then shows the grid bound to the object only when one is
 * given. ResetControl hides and unbinds the grid, and the base then clears its already-loaded
 * flag.
 */
using System;
using System.Windows.Forms;

using SelriVel.UI.MailPreview;
using GalneVan.Widgets.SysMessagingPreviewList.TabPages.Presenter;
using DevComponents.DotNetBar.SuperGrid.Style;

namespace GalneVan.Widgets.SysMessagingPreviewList.TabPages.View
{
    internal partial class PropertiesView : ViewUserControl
    {
        /// <summary>
        /// Tag passed to the error log so entries can be traced to this view.
        /// </summary>
        string                  CLASS_NAME = "PropertiesView";

        public PropertiesView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs from the base constructor; assigning null through the ObjViewPresenter setter
        /// leaves no presenter events subscribed.
        /// </summary>
        protected override void createPresenter()
        {
            ObjViewPresenter = null;
        }

        internal override bool LoadViewDetails(object p_viewDetails)
        {
            // True only when a non-null object was bound without an exception; a null object
            // leaves the grid hidden so the background image shows instead.
            bool l_result = false;
            try
            {
                // Runs before the null check so the background is ready whenever the grid stays
                // hidden.
                SetNoPreviewImage();

                m_propertyGrid.Visible = false;
                if (p_viewDetails != null)
                {
                    m_propertyGrid.Visible = true;
                    m_propertyGrid.SelectedObject = p_viewDetails;
                    m_propertyGrid.CommandsVisibleIfAvailable = true;
                    m_propertyGrid.Refresh();
                    l_result = true;
                }
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "LoadViewDetails", ex);
            }
            finally
            {
                p_viewDetails = null;
            }

            return l_result;
        }

        internal override void ResetControl()
        {
            try
            {
                m_propertyGrid.Visible = false;
                // Unbinding drops the grid's reference to the last shown object.
                m_propertyGrid.SelectedObject = null;
                base.ResetControl();
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "ResetControl", ex); 
            }
        }

        protected void DisposeMembers()
        {
            try
            {
                if (this.m_propertyGrid != null) this.m_propertyGrid.Dispose();
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "  DisposeMembers", ex);
            }
        }

        /// <summary>
        /// Disposes the grid here; base.Dispose then runs the base class's own cleanup, which
        /// detaches presenter events.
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
