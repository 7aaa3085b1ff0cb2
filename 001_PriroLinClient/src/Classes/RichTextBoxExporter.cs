using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace PriroLin.Client.Classes
{
    internal static class RichTextBoxExporter
    {
        /// <summary>
        /// Builds a dark-background HTML page with one div per Run. Only Runs directly inside
        /// top-level Paragraphs are exported; lists, tables and nested spans are skipped.
        /// </summary>
        internal static string Export(RichTextBox richTextBox, string title)
        {
            var sb = new StringBuilder();

            // Start the html header
            sb.AppendLine("<html>");
            sb.AppendLine("<head>");
            // The title is inserted as given, with no HTML escaping.
            sb.Append("<title>").Append(title).AppendLine("</title>");
            sb.AppendLine("</head>");
            sb.AppendLine("<body style=\"background-color: rgb(0,0,48);\">");

            //Export each Run's foreground color and text
            foreach (var p in richTextBox.Document.Blocks.OfType<Paragraph>())
            {
                foreach (var r in p.Inlines.OfType<Run>())
                {
                    // The cast throws if a Run's foreground is not a SolidColorBrush, such as a
                    // gradient brush. Alpha is dropped.
                    var c = ((SolidColorBrush)r.Foreground).Color;
                    // Each Run becomes its own block-level div, so consecutive Runs from one
                    // paragraph appear on separate lines. Run text is HTML-escaped.
                    sb.Append("<div style=\"color: rgb(").Append(c.R).Append(',').Append(c.G).Append(',').Append(c.B).Append(");\">").Append(WebUtility.HtmlEncode(r.Text)).AppendLine("</div>");
                }
            }
                
            // Finish the html body and document
            sb.AppendLine("</body>");
            sb.AppendLine("</html>");
            return sb.ToString();
        }
    }
}
