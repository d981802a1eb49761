using System;
using System.Collections.Generic;
using SelriVel.UI.MailPreview;

namespace GalneVan.Widgets.SysMessagingPreviewList.TabPages.Presenter
{
    /// <summary>
    /// Presenter of a preview tab: gets what its view shows and hands it on through OnLoadViewDetails
    /// </summary>
    internal class ViewPresenter
    {
        private const string CLASS_NAME = "ViewPresenter";

        /// <summary>
        /// The return value is never read by GetViewDetails, so a handler cannot report failure
        /// through it.
        /// </summary>
        internal delegate bool LoadViewDetails(object p_viewDetails);
        internal delegate string GetHighlightedHtmlBody(string p_HtmlBody);
        internal delegate Dictionary<string, HighlightTokens[]> delegate_OnGetHighlightTokens();
        internal delegate void FileCreated(string p_filePath);
        internal delegate object RequestItem(object p_itemID);
        internal delegate void NonHtmlBodyFound(string p_body);
        internal delegate HighlightTokens[] GetHighlightingTokesForField(string FieldName, string FieldValue);
        internal delegate Dictionary<string, string> RequestGetTagDescription(string TagName, object p_itemID);

        internal event LoadViewDetails OnLoadViewDetails;
        internal event GetHighlightedHtmlBody OnGetHighlightedHtmlBody;
        internal event delegate_OnGetHighlightTokens OnGetHighlightTokens;
        internal event FileCreated OnFileCreated;
        internal event RequestItem OnRequestItem;
        internal event NonHtmlBodyFound OnNonHtmlBodyFound;
        internal event GetHighlightingTokesForField onGetHighlightingTokesForField;
        internal event RequestGetTagDescription OnRequestGetTagDescription;

        /// <summary>
        /// Hands the details of the object to view to the view
        /// </summary>
        /// <param name="p_objectToView">the item to preview</param>
        internal virtual void GetViewDetails(object p_objectToView)
        {
            try
            {
                // With no subscriber nothing happens; with several, each runs in turn.
                if (OnLoadViewDetails != null)
                    OnLoadViewDetails(p_objectToView);
            }
            catch (Exception ex)
            {
                // A throwing handler stops the handlers after it, and the exception does not reach
                // the caller.
                MainUserControl.LogError(CLASS_NAME, "GetViewDetails", ex);
            }
        }
    }

    /// <summary>
    /// Presenter of the text preview tab
    /// </summary>
    internal class RTFViewPresenter : ViewPresenter
    {
    }
}
