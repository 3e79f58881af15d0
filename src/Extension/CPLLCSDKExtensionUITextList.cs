/*
 * A titled list of text lines, published as one property with a line each, and the markup that
 * shows it.
 */
using System.Collections.Generic;
using System.Linq;
using SOLNOTEC.BaseClass;

namespace SOLNOTEC.SDK.Extension
{
    public class CPLLCSDKExtensionUITextList : CPLLCSDKExtensionUI
    {
        public const string PROP_LINES = "TextListLines";

        readonly string title;
        readonly int rows;
        List<string> lines = new List<string>();

        public CPLLCSDKExtensionUITextList(CPLLCSDKExtension owner, string title, int order, int rows, bool numbered, bool selectable) : base(owner)
        {
            this.title = title;
            this.rows = rows;
        }

        /// <summary>
        /// Keeps the console output only while testing.
        /// </summary>
        public void Link(bool testing)
        {
            if (!testing)
                onConsole = null;
        }

        public void establishProperties()
        {
            owner.establishProperty(PROP_LINES, title, string.Empty);
        }

        /// <summary>
        /// Keeps at most the list's rows and publishes them.
        /// </summary>
        public void setLines(List<string> lines)
        {
            this.lines = lines.Take(rows).ToList();
            initializeUI();
        }

        public void initializeUI()
        {
            onConsole?.Invoke($"{title}: {lines.Count} lines");
            ((SOLNOTECProperty<string>)owner.Properties[PROP_LINES]).Value = string.Join("\n", lines);
        }

        public string createUI(int visibleRows)
        {
            return $"<list title=\"{title}\" rows=\"{visibleRows}\" property=\"{PROP_LINES}\"/>";
        }
    }
}
