using System.Web;
using System.Web.UI.WebControls;

namespace CeaseFireLibrary
{
    /// <summary>
    /// The message line of each page; Site.master styles it by its type.
    /// </summary>
    public class Message : Label
    {
        public enum MessageType
        {
            Success,
            Information,
            Error
        }

        public void Show(MessageType type, string text)
        {
            this.Text = HttpUtility.HtmlEncode(text);
            this.CssClass = "message-" + type.ToString().ToLower();
            this.Visible = true;
        }
    }
}
