namespace SelriVel.UI.MailPreview
{
    /// <summary>
    /// The tokens that a preview highlights in an item's text
    /// </summary>
    public class HighlightTokens
    {
    }
}
