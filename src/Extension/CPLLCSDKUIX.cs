/*
 * Markup pieces of a driver's page: header, page frame and footer.
 */
namespace SOLNOTEC.SDK.Extension
{
    public static class CPLLCSDKUIX
    {
        /// <summary>
        /// Opens a ui element that only uiFooter closes, so a page's markup goes between this call
        /// and uiFooter, with each page framed by uiPageBegin and uiPageEnd.
        /// </summary>
        public static string uiHeader(bool home, bool room, bool click = false, bool tileOnly = false, bool feedback = false)
        {
            return $"<ui home=\"{flag(home)}\" room=\"{flag(room)}\" click=\"{flag(click)}\" tile=\"{flag(tileOnly)}\" feedback=\"{flag(feedback)}\">";
        }

        public static string uiPageBegin(string title, bool scroll)
        {
            return $"<page title=\"{title}\" scroll=\"{flag(scroll)}\">";
        }

        public static string uiPageEnd()
        {
            return "</page>";
        }

        public static string uiFooter(string text)
        {
            return $"<footer>{text}</footer></ui>";
        }

        static string flag(bool value)
        {
            // Writes lowercase true or false, where bool.ToString would give True or False.
            return value ? "true" : "false";
        }
    }
}
