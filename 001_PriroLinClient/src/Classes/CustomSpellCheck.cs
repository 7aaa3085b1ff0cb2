/*
 * Adds spell checking to a TextBox when the user preference is on. The user's comma-separated
 * custom words are loaded into the box's spell checker. The box's context menu gets spelling
 * suggestions and an Ignore entry, rebuilt each time the menu opens. Every entry added this way
 * carries a CustomSpellCheckTag, so the next opening can find and remove it. Choosing Ignore
 * appends the word to the stored list and saves the settings before telling the box to ignore it,
 * so the word is loaded again the next time a box is set up.
 */
using PriroLin.Common;
using PriroLin.Common.Client.WPFClient;
using PriroLin.Common.Resources.Text;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Linq;

namespace PriroLin.Client.Classes;

internal static class CustomSpellCheck
{
    /// <summary>
    /// The preference is read on each call; when it is off, spell checking is switched off and no
    /// menu handler is attached. The work is synchronous and an already completed task is returned.
    /// </summary>
    internal static Task AddCustomDictionaryWords(TextBox textBox)
    {
        textBox.SpellCheck.IsEnabled = Settings.Preferences.UseSpellCheck;

        if (textBox.SpellCheck.IsEnabled)
        {
            // try to load the custom dictionary words into the SpellCheck object
            try
            {
                // Words go one per line into a temporary file, which is deleted right after being
                // added; empty entries are dropped, so "a,,b" yields "a" and "b".
                var path = Path.GetTempFileName();
                File.WriteAllLines(path, Settings.UserDictionary.CustomDictionaryWords.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                _ = textBox.SpellCheck.CustomDictionaries.Add(new Uri(path));
                File.Delete(path);
            }
            catch // if that didn't work, try the old-fashioned method
            {
                // Each word is put into the box on its own, the error search makes the checker
                // examine it, and IgnoreSpellingError marks it ignored; the user's text is
                // restored afterwards.
                var oldText = textBox.Text;
                foreach (var word in Settings.UserDictionary.CustomDictionaryWords.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    textBox.Text = word;
                    _ = textBox.GetNextSpellingErrorCharacterIndex(0, LogicalDirection.Forward);
                    EditingCommands.IgnoreSpellingError.Execute(null, textBox);
                }
                textBox.Text = oldText;
            }

            // A box without a menu of its own gets the standard editing one, so the spelling
            // entries have a menu to go into.
            textBox.ContextMenu ??= new ContextMenu { Items = { new MenuItem { Command = ApplicationCommands.Cut }, new MenuItem { Command = ApplicationCommands.Copy }, new MenuItem { Command = ApplicationCommands.Paste } } };

            textBox.ContextMenuOpening += InputWithSpellCheck_ContextMenuOpening;
        }

        return Task.CompletedTask;
    }

    private static void InputWithSpellCheck_ContextMenuOpening(object sender, ContextMenuEventArgs e)
    {
        if (sender is TextBox textBox)
        {
            // remove the previously added ContextMenu controls
            foreach (var control in textBox.ContextMenu.Items.Cast<Control>().Where(i => i.Tag is CustomSpellCheckTag).ToList())
            {
                textBox.ContextMenu.Items.Remove(control);
            }

            // Insertion starts at index 0 and counts up, so the spelling entries appear in order
            // at the top, above the menu's own items.
            var insertAt = 0;

            // GetSpellingError gives null when the caret is not on a misspelled word; then nothing
            // is added and only the menu's own items show.
            if (textBox.GetSpellingError(textBox.CaretIndex) is { } errors)
            {
                if (errors.Suggestions.Any())
                {
                    foreach (string suggestion in errors.Suggestions)
                    {
                        // Each suggestion replaces the misspelled word through the
                        // CorrectSpellingError command aimed at this box.
                        textBox.ContextMenu.Items.Insert(insertAt++, new MenuItem { Header = suggestion, FontWeight = FontWeights.Bold, Command = EditingCommands.CorrectSpellingError, CommandParameter = suggestion, CommandTarget = textBox, Tag = new CustomSpellCheckTag() });
                    }
                }
                else
                {
                    textBox.ContextMenu.Items.Insert(insertAt++, new MenuItem { Header = "(" + Strings.NoSpellingSuggestions + ")", IsEnabled = false, Tag = new CustomSpellCheckTag() });
                }

                textBox.ContextMenu.Items.Insert(insertAt++, new Separator { Opacity = 0.25, Tag = new CustomSpellCheckTag() });

                // Only this entry's tag carries the TextBox, because its click handler needs to
                // know which box to act on; the other tags only mark entries for removal.
                MenuItem menuItem = new()
                {
                    Header = Strings.Ignore + " " + textBox.Text.Substring(textBox.GetSpellingErrorStart(textBox.CaretIndex), textBox.GetSpellingErrorLength(textBox.CaretIndex)) ?? string.Empty,
                    Tag = new CustomSpellCheckTag(textBox)
                };
                menuItem.Click += IgnoreSpellingErrorMenuItemClick;
                textBox.ContextMenu.Items.Insert(insertAt++, menuItem);

                textBox.ContextMenu.Items.Insert(insertAt++, new Separator { Opacity = 0.25, Tag = new CustomSpellCheckTag() });
            }
        }
    }

    /// <summary>
    /// Adds the custom dictionary word to the CustomDictionaryWords property, saves the settings, and sends the IgnoreSpellingError command to the 
    /// TextBox object that caused the context menu to open.
    /// </summary>
    private static async void IgnoreSpellingErrorMenuItemClick(object sender, RoutedEventArgs e)
    {
        if (sender is Control control && control.Tag is CustomSpellCheckTag { Parent: { } input })
        {
            var addIgnore = EditingCommands.IgnoreSpellingError;
            // The word under the caret is read again at click time and appended after a comma, so
            // "foo" becomes "foo,bar"; an empty list becomes ",bar", whose empty entry the split
            // drops later.
            Settings.UserDictionary.CustomDictionaryWords += "," + input.Text.Substring(input.GetSpellingErrorStart(input.CaretIndex), input.GetSpellingErrorLength(input.CaretIndex));
            // Saving is awaited first, so the ignore command runs only after the settings have
            // been written.
            await Settings.Save();
            addIgnore.Execute(null, input);
        }
    }

    /// <summary>
    /// Marker placed in the Tag of added menu entries; removal tests only its type, and Parent is
    /// set only on the Ignore entry.
    /// </summary>
    private record CustomSpellCheckTag
    {
        public CustomSpellCheckTag()
        {
        }

        public CustomSpellCheckTag(TextBox? parent)
        {
            Parent = parent;
        }

        public TextBox? Parent { get; init; }
    }
}
