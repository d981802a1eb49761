/*
 * Base control for the preview tab views. It owns an optional presenter and re-raises the
 * presenter's requests through its own public events, which the hosting code subscribes to. A load
 * starts in LoadView, which shows the processing indicator and asks the presenter for the view's
 * details. When the presenter raises OnLoadViewDetails, possibly from a worker thread, the handler
 * moves to the UI thread, calls the virtual LoadViewDetails that subclasses override, and always
 * hides the indicator. SetNoPreviewImage sets a start image or a no-preview background and caches
 * the loaded images on MessageClass for reuse.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

using GalneVan.Tools.SysMVPCommon;
using GalneVan.Widgets.SysMessagingPreviewList.TabPages.Presenter;
using log4net;
using SelriVel.UI.MailPreview;

namespace GalneVan.Widgets.SysMessagingPreviewList.TabPages.View
{
    public partial class ViewUserControl : MVPUserControlView
    {
        #region Member Variables

        /// <summary>
        /// Replaced in the constructor with the runtime type name, so log entries name the concrete
        /// view.
        /// </summary>
        string                  CLASS_NAME      = "ViewUserControl";
        /// <summary>
        /// Set only through ObjViewPresenter, which keeps event subscriptions in step with the
        /// current presenter.
        /// </summary>
        private ViewPresenter   m_objViewPresenter;
        /// <summary>
        /// Tracks the processing indicator; it only changes when someone listens to
        /// OnShowProcessing or OnHideProcessing.
        /// </summary>
        private bool            isBusy = false;
        /// <summary>
        /// Only cleared here, in ResetControl; it is set through the public IsViewAlreadyLoaded
        /// property.
        /// </summary>
        private bool isViewAlreadyLoaded = false;

        #endregion

        #region Properties

        internal ViewPresenter ObjViewPresenter
        {
            get { return m_objViewPresenter; }
            set
            {
                string l_methodName = MethodBase.GetCurrentMethod().Name;
                try
                {
                    // Unsubscribes before replacing the field, because RegisterEvents_Presenter
                    // reads ObjViewPresenter and must still see the old presenter; skipping this
                    // would leave the old presenter calling back into this control.
                    if (m_objViewPresenter != null)
                    {
                        RegisterEvents_Presenter(false);
                        m_objViewPresenter = null;
                    }
                    // A null value leaves the control with no presenter, so LoadView then does
                    // nothing.
                    m_objViewPresenter = value;
                    if (m_objViewPresenter != null)
                    {
                        RegisterEvents_Presenter(true);
                    }
                }
                catch (Exception ex)
                {
                    MainUserControl.LogError(CLASS_NAME, l_methodName, ex);
                }
            }
        }

        internal bool IsBusy
        {
            get { return isBusy; }
            set { isBusy = value; }
        }

        public bool IsViewAlreadyLoaded
        {
            get { return isViewAlreadyLoaded; }
            set { isViewAlreadyLoaded = value; }
        }

        #endregion

        #region Events & Delegates

        /// <summary>
        /// Raised around a load so the host can show and hide a busy indicator; see
        /// m_ShowProcessing and m_HideProcessing.
        /// </summary>
        public event ShowProcessing                 OnShowProcessing;
        public event HideProcessing                 OnHideProcessing;

        /// <summary>
        /// These events are the outward side of the presenter relay: each handler below forwards a
        /// presenter request to one of them and returns null or does nothing when no one has
        /// subscribed.
        /// </summary>
        public event delegate_OnGetHighlightTokens  OnGetHighlightTokens;
        public event GetMailImportanceDTDelegate    OnGetMailImportanceDT;
        public event GetHighlightedHtmlBody         OnGetHighlightedHtmlBody;
        public event FileCreated                    OnFileCreated;
        public event RequestItem                    OnRequestItem;
        public event RequestTagDescription          OnRequestTagDescription;
        public event NonHtmlBodyFound               onNonHtmlBodyFound;
        public event GetHighlightingTokesForField   onGetHighlightingTokesForField;

        /// <summary>
        /// Signature used to marshal ObjViewPresenter_OnLoadViewDetails onto the UI thread through
        /// Invoke.
        /// </summary>
        internal delegate bool delegate_LoadView(object p_viewDetails);
        public delegate void ShowProcessing();
        public delegate void HideProcessing();

        public delegate Dictionary<String, SelriVel.UI.MailPreview.HighlightTokens[]> delegate_OnGetHighlightTokens();
        public delegate DataTable  GetMailImportanceDTDelegate();
        public delegate String     GetHighlightedHtmlBody(String p_HtmlBody);
        public delegate void       FileCreated(String p_filePath);
        public delegate object     RequestItem(object p_itemID);
        public delegate System.Collections.Generic.Dictionary<string, string> RequestTagDescription(string TagName, object p_itemID);
        public delegate void NonHtmlBodyFound(string p_body);
        public delegate SelriVel.UI.MailPreview.HighlightTokens[] GetHighlightingTokesForField(string FieldName, string FieldValue);
        #endregion

        #region Constructor

        public ViewUserControl()
        {
            try
            {
                // Runs before InitializeComponent so that a failure during setup is logged under
                // the subclass's name.
                CLASS_NAME = this.GetType().Name;
                InitializeComponent();
                this.Dock = DockStyle.Fill;
                // Virtual call made from the base constructor, so a subclass override runs before
                // that subclass's own constructor body and cannot rely on controls it creates
                // there.
                createPresenter();
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "Constructor", ex);
            }
        }

        #endregion

        #region Virtual Functions

        /// <summary>
        /// fucntion to be overide for further actions
        /// </summary>
        protected virtual void createPresenter()
        {
            //do nothing, for the base implementation
        }

        /// <summary>
        /// Subclasses put the real loading here; it always runs on the UI thread when reached
        /// through the presenter event.
        /// </summary>
        internal virtual bool LoadViewDetails(object p_viewDetails)
        {
            //do nothing, for the base implementation
            return false;
        }
        #endregion

        #region Public Functions

        #region SetNoPreviewImage

        /// <summary>
        /// Sets the control's background, which shows whenever a subclass hides its content
        /// control. In start-image mode the image comes from the in-memory bitmap if there is one,
        /// otherwise from the file path. In no-preview mode it comes from the no-preview file path.
        /// Each image is created once, cached on MessageClass, and reused by later calls.
        /// </summary>
        public void SetNoPreviewImage()
        {
            try
            {
                if (MessageClass.IsStartImage)
                {
                    // An in-memory home page bitmap takes priority over the file path.
                    if (MessageClass.bit_Image_HomePage != null)
                    {
                        // The first caller stores the bitmap as the shared start image and always
                        // applies it.
                        if (MessageClass.StartImage == null)
                        {
                            MessageClass.StartImage = MessageClass.bit_Image_HomePage;
                            this.BackgroundImageLayout = ImageLayout.Stretch;
                            this.BackgroundImage = MessageClass.bit_Image_HomePage;
                        }
                        else
                        {
                            // Later callers leave an existing background alone and only fill an
                            // empty one.
                            if (this.BackgroundImage == null)
                            {
                                this.BackgroundImage = MessageClass.StartImage;
                                this.BackgroundImageLayout = ImageLayout.Stretch;
                            }
                        }
                    }
                    else if (!string.IsNullOrEmpty(MessageClass.str_Image_HomePageFilePath))
                    {
                        if (MessageClass.StartImage == null)
                        {
                            // Image.FromFile throws if the file is missing or unreadable; the
                            // exception is logged and the background is left as it was.
                            MessageClass.StartImage = Image.FromFile(MessageClass.str_Image_HomePageFilePath);
                            this.BackgroundImageLayout = ImageLayout.Stretch;
                            this.BackgroundImage = MessageClass.StartImage;
                        }
                        else
                        {
                            if (this.BackgroundImage == null)
                            {
                                this.BackgroundImage = MessageClass.StartImage;
                                this.BackgroundImageLayout = ImageLayout.Stretch;
                            }

                        }
                    }
                }
                else
                {
                    // With no no-preview path configured, the background is left unchanged.
                    if (!string.IsNullOrEmpty(MessageClass.str_Image_NoPreviewAvailableFilePath))
                    {
                        if (MessageClass.PreviewImage == null)
                        {
                            MessageClass.PreviewImage = Image.FromFile(MessageClass.str_Image_NoPreviewAvailableFilePath);
                            this.BackgroundImageLayout = ImageLayout.Stretch;
                            this.BackgroundImage = MessageClass.PreviewImage;
                        }
                        else
                        {
                            // Replaces the start image as well as an empty background, so a
                            // control that showed the start screen switches to the no-preview
                            // image.
                            if ((this.BackgroundImage == null) || (this.BackgroundImage.Equals(MessageClass.StartImage)))
                            {
                                this.BackgroundImage = MessageClass.PreviewImage;
                                this.BackgroundImageLayout = ImageLayout.Stretch;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "SetNoPreviewImage", ex);
            }
        }

        #endregion

        #region LoadView
        ///<summary>
        /// Initiates the call to ObjViewPresenter for further processing
        /// </summary>
        /// <param name="p_objectToView">row / object json</param>
        internal void LoadView(Object p_objectToView)
        {
            try
            {
                // Without a presenter nothing happens, and the processing indicator is not shown.
                if (this.ObjViewPresenter != null)
                {
                    // Shown before the request so it is up while the presenter works; it is hidden
                    // in ObjViewPresenter_OnLoadViewDetails after LoadViewDetails returns.
                    m_ShowProcessing();
                    this.ObjViewPresenter.GetViewDetails(p_objectToView);
                }
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "LoadView", ex);
                
            }
        }
        #endregion

        /// <summary>
        /// Empty hook for subclasses to refresh text when the language changes.
        /// </summary>
        internal virtual void OnLanguageChanged()
        {
            try
            {
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "OnLanguageChanged", ex);
            }
        }

        /// <summary>
        /// Subclasses clear their own content and then call this to mark the view as not loaded.
        /// </summary>
        internal virtual void ResetControl()
        {
            try
            {
                isViewAlreadyLoaded = false;
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "ResetControl", ex);
            }
        }

        /// <summary>
        /// Returns null when no one subscribes to OnGetHighlightTokens.
        /// </summary>
        public Dictionary<String, SelriVel.UI.MailPreview.HighlightTokens[]> GetHighlightToken()
        {
            Dictionary<String, SelriVel.UI.MailPreview.HighlightTokens[]> high = null;
            if (this.OnGetHighlightTokens != null)
            {
                high = this.OnGetHighlightTokens();
            }
            return high;
        }

        #endregion

        #region Protected Functions

        #region RegisterEventHandlersForPresenter
        /// <summary>
        /// Register Event Handlers for Presenter
        /// </summary>
        /// <param name="p_register">Register if True, UnRegister otherwise</param>
        protected virtual void RegisterEvents_Presenter(bool p_register)
        {
            // Callers must make sure ObjViewPresenter is not null, because both branches use it.
            if (p_register)
            {
                ObjViewPresenter.OnLoadViewDetails              += new ViewPresenter.LoadViewDetails(ObjViewPresenter_OnLoadViewDetails);
                ObjViewPresenter.OnGetHighlightedHtmlBody       += new ViewPresenter.GetHighlightedHtmlBody(ObjViewPresenter_OnGetHighlightedHtmlBody);
                ObjViewPresenter.OnGetHighlightTokens           += new ViewPresenter.delegate_OnGetHighlightTokens(ObjViewPresenter_OnGetHighlightTokens);
                ObjViewPresenter.OnFileCreated                  += new ViewPresenter.FileCreated(ObjViewPresenter_OnFileCreated);
                ObjViewPresenter.OnRequestItem                  += new ViewPresenter.RequestItem(ObjViewPresenter_OnRequestItem);
                ObjViewPresenter.OnNonHtmlBodyFound             += new ViewPresenter.NonHtmlBodyFound(ObjViewPresenter_OnRTFBodyFound);
                ObjViewPresenter.onGetHighlightingTokesForField += new ViewPresenter.GetHighlightingTokesForField(ObjViewPresenter_onGetHighlightingTokesForField);
                ObjViewPresenter.OnRequestGetTagDescription     += new ViewPresenter.RequestGetTagDescription(ObjViewPresenter_OnRequestTagDescription);
            }
            else
            {
                // Removing works with new delegate instances because delegates with the same
                // target and method compare equal.
                ObjViewPresenter.OnLoadViewDetails              -= new ViewPresenter.LoadViewDetails(ObjViewPresenter_OnLoadViewDetails);
                ObjViewPresenter.OnGetHighlightedHtmlBody       -= new ViewPresenter.GetHighlightedHtmlBody(ObjViewPresenter_OnGetHighlightedHtmlBody);
                ObjViewPresenter.OnGetHighlightTokens           -= new ViewPresenter.delegate_OnGetHighlightTokens(ObjViewPresenter_OnGetHighlightTokens);
                ObjViewPresenter.OnFileCreated                  -= new ViewPresenter.FileCreated(ObjViewPresenter_OnFileCreated);
                ObjViewPresenter.OnRequestItem                  -= new ViewPresenter.RequestItem(ObjViewPresenter_OnRequestItem);
                ObjViewPresenter.OnNonHtmlBodyFound             -= new ViewPresenter.NonHtmlBodyFound(ObjViewPresenter_OnRTFBodyFound);
                ObjViewPresenter.onGetHighlightingTokesForField -= new ViewPresenter.GetHighlightingTokesForField(ObjViewPresenter_onGetHighlightingTokesForField);
                ObjViewPresenter.OnRequestGetTagDescription     -= new ViewPresenter.RequestGetTagDescription(ObjViewPresenter_OnRequestTagDescription);
            }
        }

        /// <summary>
        /// Returns null when no host handler is attached.
        /// </summary>
        private HighlightTokens[] ObjViewPresenter_onGetHighlightingTokesForField(String FieldName, String FieldValue)
        {
            if (this.onGetHighlightingTokesForField != null)
            {
                return this.onGetHighlightingTokesForField(FieldName, FieldValue);
            }
            return null;
        }

        /// <summary>
        /// Relays the presenter's OnNonHtmlBodyFound event to onNonHtmlBodyFound; nothing happens
        /// when no host handler is attached.
        /// </summary>
        void ObjViewPresenter_OnRTFBodyFound(string p_body)
        {
            if (this.onNonHtmlBodyFound != null)
            {
                this.onNonHtmlBodyFound(p_body);
            }
        }
        #endregion

        #region ViewPresenter Event Handlers
        /// <summary>
        /// Overriden function, to Load the Content, on UI Thread
        /// </summary>
        /// <param name="p_viewDetails">Data to load on view</param>
        /// <returns>True if content Loaded</returns>
        /// <remarks>Derived classes should override, LoadViewDetails</remarks>
        protected bool ObjViewPresenter_OnLoadViewDetails(Object p_viewDetails)
        {
            try
            {
                // Calls from other threads are sent to the UI thread with a synchronous Invoke
                // that calls this same method, and the boxed bool result is unwrapped.
                if (this.InvokeRequired)
                {
                    return (bool)this.Invoke(new delegate_LoadView(ObjViewPresenter_OnLoadViewDetails), new object[] { p_viewDetails });
                }
                else
                {
                    try
                    {
                        // Calls the subclass's LoadViewDetails, which runs on the UI thread from
                        // here.
                        return LoadViewDetails(p_viewDetails);
                    }
                    finally
                    {
                        // The finally block hides the indicator even when LoadViewDetails throws;
                        // the exception is then logged by the outer catch and the method returns
                        // false.
                        m_HideProcessing();
                    }
                }
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "ObjViewPresenter_OnLoadViewDetails", ex);
            }
            finally
            {
            }
            return false;
        }

        /// <summary>
        /// Detaches this control from the presenter's events so the presenter no longer refers back
        /// to it; removing a handler that is not attached has no effect, so the setter's second
        /// detach is harmless.
        /// </summary>
        protected void DisposeMembers()
        {
            try
            {
                if (this.ObjViewPresenter != null) RegisterEvents_Presenter(false);
                this.ObjViewPresenter = null;
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "  DisposeMembers", ex);
            }
        }

        /// <summary>
        /// Goes through the virtual m_OnRequestItem so a subclass can change how items are
        /// supplied; returns null on failure.
        /// </summary>
        private object ObjViewPresenter_OnRequestItem(object p_itemID)
        {
            try
            {
                return m_OnRequestItem(p_itemID);
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "ObjViewPresenter_OnRequestItem", ex);
            }
            finally
            {
                p_itemID = null;
            }
            return null;
        }

        /// <summary>
        /// Goes through the virtual m_OnRequestTagDescription; returns null on failure.
        /// </summary>
        private Dictionary<string, string> ObjViewPresenter_OnRequestTagDescription(string TagName, object p_itemID) 
        {
            try
            {
                return m_OnRequestTagDescription(TagName, p_itemID);
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "ObjViewPresenter_OnRequestTagDescription", ex);
            }
            finally
            {
                p_itemID = null;
            }
            return null;
        }

        /// <summary>
        /// Same lookup as GetHighlightToken, but exceptions from the host handler are logged and
        /// null is returned.
        /// </summary>
        protected  Dictionary<string, HighlightTokens[]> ObjViewPresenter_OnGetHighlightTokens()
        {
            try
            {
                if (this.OnGetHighlightTokens != null)
                {
                    return this.OnGetHighlightTokens();
                }
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "ObjViewPresenter_OnGetHighlightTokens", ex);

            }
            return null;
        }

        /// <summary>
        /// Returns null when no host handler is attached or the handler throws.
        /// </summary>
        protected String ObjViewPresenter_OnGetHighlightedHtmlBody(string p_HtmlBody)
        {
            try
            {
                if (this.OnGetHighlightedHtmlBody != null)
                {
                    return OnGetHighlightedHtmlBody(p_HtmlBody);
                }
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "ObjViewPresenter_OnGetHighlightedHtmlBody", ex);

            }
            finally
            {
                p_HtmlBody = null;
            }
            return null;
        }
        /// <summary>
        /// Passes the new file path to the host; nothing happens when no host handler is attached.
        /// </summary>
        protected void ObjViewPresenter_OnFileCreated(string p_filePath)
        {
            try
            {
                if (this.OnFileCreated != null)
                {
                    OnFileCreated(p_filePath);
                }
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "ObjViewPresenter_OnFileCreated", ex);
            }
            finally
            {
                p_filePath = null;
            }
        }
        #endregion

        #region Mothod calling event Methods
        /// <summary>
        /// Default returns the host's result, or null when no host handler is attached.
        /// </summary>
        protected virtual object m_OnRequestItem(object p_itemID)
        {
            try
            {
                if (this.OnRequestItem != null)
                {
                    return this.OnRequestItem(p_itemID);
                }
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "m_OnRequestItem", ex);
            }
            finally
            {
                p_itemID = null;
            }
            return null;
        }

        /// <summary>
        /// Default returns the host's dictionary, or null when no host handler is attached or it
        /// throws.
        /// </summary>
        protected virtual Dictionary<string, string> m_OnRequestTagDescription(string TagName, object p_itemID)
        {
            try
            {
                if (this.OnRequestTagDescription != null)
                {
                    return this.OnRequestTagDescription(TagName, p_itemID);
                }
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "m_OnRequestTagDescription", ex);
            }
            finally
            {
                p_itemID = null;
            }
            return null;
        }



        protected virtual void m_ShowProcessing()
        {
            try
            {
                if (this.OnShowProcessing != null)
                {
                    // IsBusy is set only when a listener exists, so with no listener it stays
                    // false during a load.
                    this.IsBusy = true;
                    this.OnShowProcessing();
                }
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "m_ShowProcessing", ex);
            }
        }

        protected virtual void m_HideProcessing()
        {
            try
            {
                if (this.OnHideProcessing != null)
                {
                    // Cleared only when a listener exists, matching how m_ShowProcessing sets it.
                    this.IsBusy = false;
                    this.OnHideProcessing();
                }
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "m_HideProcessing", ex);
            }
        }

        /// <summary>
        /// Releases designer components, detaches the presenter events, then lets the base control
        /// finish disposing.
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
                MainUserControl.LogError(CLASS_NAME, " Dispose", ex);
            }
            base.Dispose(disposing);
        }
        #endregion

        #endregion
    }
}
