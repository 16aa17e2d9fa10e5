/*
 * Every public method passes its pair of controls to MoveFocus or ClickButton. These build one
 * client statement that finds the target by its ClientID, and SetEnterKey wraps that statement in
 * an onkeydown handler. The handler acts only on key code 13 and then returns false, which cancels
 * the browser's default Enter action of submitting the form. Each call replaces any earlier
 * onkeydown value on the source control.
 */
using System.Web.UI.WebControls;

namespace CeaseFireLibrary
{
    /// <summary>
    /// Makes Enter in the first control move the focus to the second, or click it where it is a
    /// button, instead of submitting the form.
    /// </summary>
    public static class EnterKeyHelper
    {
        public static void AddAttributesTxtBoxToTxtBox(TextBox source, TextBox target)
        {
            MoveFocus(source, target);
        }

        public static void AddAttributesTxtBoxToButton(TextBox source, Button target)
        {
            ClickButton(source, target);
        }

        public static void AddAttributesTxtBoxToddlist(TextBox source, DropDownList target)
        {
            MoveFocus(source, target);
        }

        public static void AddAttributesddlistToTxtBox(DropDownList source, TextBox target)
        {
            MoveFocus(source, target);
        }

        public static void AddAttributesddlToddl(DropDownList source, DropDownList target)
        {
            MoveFocus(source, target);
        }

        public static void AddAttributesddlToButton(DropDownList source, Button target)
        {
            ClickButton(source, target);
        }

        public static void AddAttributesTxtBoxToChkBox(TextBox source, CheckBox target)
        {
            MoveFocus(source, target);
        }

        public static void AddAttributesChkBoxToButton(CheckBox source, Button target)
        {
            ClickButton(source, target);
        }

        private static void MoveFocus(WebControl source, WebControl target)
        {
            // ClientID is the id as rendered, with its naming-container prefix, so the script
            // finds the element the browser actually has.
            SetEnterKey(source, "document.getElementById('" + target.ClientID + "').focus();");
        }

        private static void ClickButton(WebControl source, Button target)
        {
            SetEnterKey(source, "document.getElementById('" + target.ClientID + "').click();");
        }

        private static void SetEnterKey(WebControl source, string script)
        {
            // For a target with ClientID "x" this gives: if (event.keyCode == 13) {
            // document.getElementById('x').focus(); return false; }. Other keys fall through
            // untouched.
            string handler = "if (event.keyCode == 13) { " + script + " return false; }";
            // A CheckBox renders a span around its input, and Attributes land on that span.
            // InputAttributes puts the handler on the input itself, which is the element that
            // receives the key press.
            CheckBox checkBox = source as CheckBox;
            if (checkBox != null)
            {
                checkBox.InputAttributes["onkeydown"] = handler;
            }
            else
            {
                source.Attributes["onkeydown"] = handler;
            }
        }
    }
}
