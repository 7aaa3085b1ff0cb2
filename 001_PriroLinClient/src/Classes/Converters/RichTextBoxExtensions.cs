using System.Windows.Controls;

namespace PriroLin.Client.Classes.Converters;

internal static class RichTextBoxExtensions
{
    /// <summary>
    /// The box's text as an HTML page with the given title, as RichTextBoxExporter writes it.
    /// </summary>
    public static string Export(this RichTextBox richTextBox, string title)
    {
        return RichTextBoxExporter.Export(richTextBox, title);
    }
}
