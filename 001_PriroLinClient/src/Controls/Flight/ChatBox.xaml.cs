/*
 * A WPF chat pane that turns each incoming message into a paragraph of plain runs and clickable
 * links and appends it to the ChatText flow document. It can also append the message to an
 * auto-log file. AddChatText relies on shared scroll state: _isScrollBarAtBottom is updated by
 * ChatTextScrollChanged and read on each append, so the view follows new text only while the user
 * hasn't scrolled up. Link clicks ask for confirmation before launching. The menu handlers save
 * the chat as text or HTML, clear it, toggle the chat view or jump to the end.
 */
using PriroLin.Client.Classes;
using PriroLin.Client.Classes.Converters;
using static PriroLin.Client.Classes.Resources;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.Resources.Text;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using MediaColor = System.Windows.Media.Color;
using WPFClient = PriroLin.Common.Client.WPFClient;

namespace PriroLin.Client.Controls.Flight
{
    internal sealed partial class ChatBox : IChatBox
    {
        /// <summary>
        /// Starts true so the first messages scroll into view. After that only
        /// ChatTextScrollChanged changes it.
        /// </summary>
        private bool _isScrollBarAtBottom = true;

        /// <summary>
        /// Static, so every ChatBox shares one lock. This makes concurrent AutoLogChat calls append
        /// to the log files one at a time instead of opening the same file at once.
        /// </summary>
        private static readonly SemaphoreSlim _autoLogLock = new(1, 1);

        public ChatBox()
        {
            InitializeComponent();

            // Flush out default content
            ChatText.Document.Blocks.Clear();
            ChatText.ScrollToEnd();
        }

        public bool IsChatFocused => ChatText.IsFocused;

        private IPriroLinClient Client => this.GetParentClient();

        public Task AddChatText(string text, SEColor? color = null)
        {
            // Text starting with the bracketed private-message label flashes the window and plays
            // a sound before the text is formatted.
            if (text.StartsWith($"[{Strings.PrivateMessageFrom}]"))
            {
                WindowManager.FlashWindow(Client);
                Sounds.PrivateMessage.Play();
            }

            // The timestamp is added before parsing and logging, so both the displayed text and
            // the auto-log line carry it. "T" is the current culture's long time pattern.
            if (WPFClient.Settings.Preferences.UseTimestamps)
                text = $"[{DateTimeOffset.Now:T}] {text}";

            var paragraph = new Paragraph { Margin = new Thickness(0) };

            // A null color falls back to the UI info color. The same value is passed to ParseText
            // so links match the paragraph's color.
            color ??= UI.TextInfoColor.ToSEColor();

            paragraph.Foreground = color.ToBrushColor();
            
            foreach (var inline in ParseText(text, color))
            {
                paragraph.Inlines.Add(inline);
            }

            ChatText.Document.Blocks.Add(paragraph);

            //Automatic chat logging across all galaxies if enabled in settings.
            if (WPFClient.Settings.Preferences.AutoLogChat) AutoLogChat(text);

            // If the user has scrolled up to read, new text is added without moving the view.
            if (_isScrollBarAtBottom)
            {
                ChatText.ScrollToEnd();
            }

            return Task.CompletedTask;
        }

        public Task ClearChatText()
        {
            ChatText.Document.Blocks.Clear();

            return Task.CompletedTask;
        }

        public Task ScrollToEnd()
        {
            ChatText.ScrollToEnd();

            return Task.CompletedTask;
        }

        #region Event Handlers

        private static IEnumerable<Inline> ParseText(string text, SEColor color)
        {
            var parsedText = new List<Inline>();

            var linkWords = new List<string> { "http://", "https://", "www." };

            if (!linkWords.Any(s => text.IndexOf(s) > -1))
            {
                parsedText.Add(new Run(text));
                return parsedText;
            }

            List<string> chunks = text.Split(' ').ToList();
            var run = new Run();

            foreach (var word in chunks)
            {
                if (linkWords.Any(k => word.StartsWith(k) && word != k))
                {
                    if (!string.IsNullOrWhiteSpace(run.Text))
                    {
                        parsedText.Add(run);
                    }

                    parsedText.Add(LinkText(word, color));
                    run = new Run(" ");
                }
                else
                {
                    run.Text = run.Text + word + " ";
                }
            }

            run.Text = run.Text.TrimEnd(' ');

            if (!string.IsNullOrWhiteSpace(run.Text))
            {
                parsedText.Add(run);
            }

            return parsedText;
        }

        /// <summary>
        /// async void, so AddChatText returns without waiting for the file write. A
        /// SelectedGalaxyId of 0 picks the global log file.
        /// </summary>
        private async void AutoLogChat(string text)
        {
            // Text arriving while no galaxy is loaded (global radio room and global menus) goes to
            // the global log; otherwise to the selected galaxy's log.
            var log = Client.ClientData.SelectedGalaxyId == 0 ?
                $"{this.GetParentClient().BaseDataPath}\\ChatLog_GlobalChat_AutoLog.txt" :
                $"{this.GetParentClient().BaseDataPath}\\ChatLog_{Client.ClientData.GalaxyData.SelectedGalaxy!.FullWarFileName}_AutoLog.txt";

            await _autoLogLock.WaitAsync();
            try
            {
                // File.AppendText also creates a missing file; this line only makes the creation
                // explicit beforehand.
                if (!File.Exists(log)) File.Create(log).Close();

                // The writer is disposed at the end of the try block, before the lock is released,
                // so the file is closed before the next waiting writer opens it.
                await using var writer = File.AppendText(log);
                await writer.WriteLineAsync(text);
            }
            finally
            {
                _autoLogLock.Release();
            }
        }

        #endregion

        #region Menu/Border

        private static Hyperlink LinkText(string url, SEColor color)
        {
            var link = new Hyperlink(new Run(url));

            link.MouseDown += LinkClick;

            if (!url.StartsWith("http"))
            {
                url = "http://" + url;
            }

            if (Uri.TryCreate(url, UriKind.Absolute, out var uri)) link.NavigateUri = uri;
            link.Cursor = Cursors.Hand;
            link.ForceCursor = true;

            link.Foreground = color.ToBrushColor();

            return link;
        }

        private static void LinkClick(object sender, MouseButtonEventArgs e)
        {
            // Right clicks are left unhandled so they pass on to other handlers.
            if (e.RightButton == MouseButtonState.Pressed)
            {
                e.Handled = false;
                return;
            }

            if (sender is not Hyperlink link || link.NavigateUri == null) return;

            // Modal yes/no dialog. Validated is true only when the user confirms opening the link.
            var inputBox = new InputDialog(InputDialog.InputType.YesNo, Strings.OpenWebLinkTitle, Strings.OpenWebLinkMessage);

            inputBox.ShowDialog();

            if (!inputBox.Validated) return;

            // The launch is posted to the UI synchronization context, so it runs after this
            // handler returns rather than inside it.
            UIThread.UISyncContext.Post(
                _ =>
                {
                    UrlHelper.LaunchUrl(link.NavigateUri.ToString(), true);
                }, null);
        }

        private async void SaveLogClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // The default file name depends on the client state: GlobalRadioRoom uses the global
            // name, any other state uses the selected galaxy's name.
            var saveFileDialog = new SaveFileDialog
            {
                InitialDirectory = this.GetParentClient().BaseDataPath,
                RestoreDirectory = true,
                DefaultExt = ".txt",
                Filter = @"Text documents (.txt)|*.txt|HTML Documents (.html)|*.html",
                FileName = Client.ClientData.State == ClientState.GlobalRadioRoom ?
                    $"ChatLog_GlobalChat_{Dates.FileTimestamp}" :
                    $"ChatLog_{Client.ClientData.GalaxyData.SelectedGalaxy!.FullWarFileName}_{Dates.FileTimestamp}"
            };

            if (saveFileDialog.ShowDialog() != true) return;

            await using var file = new StreamWriter(saveFileDialog.FileName);
            // FilterIndex is 1-based, so 2 is the HTML filter. That branch writes ChatText.Export
            // output; otherwise the document's plain text is written.
            if (saveFileDialog.FilterIndex == 2)
            {
                await file.WriteAsync(ChatText.Export(saveFileDialog.SafeFileName));
                return;
            }

            await file.WriteAsync(new TextRange(ChatText.Document.ContentStart, ChatText.Document.ContentEnd).Text);
        }

        private void ToggleChatViewClick(object sender, System.Windows.RoutedEventArgs e)
        {
            Client.UI.FlightCollection!.ToggleChat();
        }

        private void ClearChatClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Clearing is routed through the input box with the "CLS CHAT" string instead of
            // calling ClearChatText here.
            Client.UI.InputBox!.Clear("CLS CHAT");
        }

        private void ScrollToEndClick(object sender, System.Windows.RoutedEventArgs e)
        {
            ChatText.ScrollToEnd();
        }

        #endregion

        #region ScrollHandling

        private void ChatTextKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                // Key.Next and Key.Prior are Page Down and Page Up. Marking these keys handled
                // stops the control's own handling.
                case Key.Next:
                    ChatText.PageDown();
                    e.Handled = true;
                    break;
                case Key.Prior:
                    ChatText.PageUp();
                    e.Handled = true;
                    break;
                case Key.Home:
                    ChatText.ScrollToHome();
                    e.Handled = true;
                    break;
                case Key.End:
                    ChatText.ScrollToEnd();
                    e.Handled = true;
                    break;
                default:
                    // An unmodified key that isn't a navigation key calls UpdateFocus(true) on the
                    // flight collection. Keys pressed with modifiers, such as Ctrl+C, stay with
                    // the chat.
                    if (e.KeyboardDevice.Modifiers != ModifierKeys.None) break;
                    Client.UI.FlightCollection!.UpdateFocus(true);
                    break;
            }
        }

        private void ChatTextScrollChanged(object sender, System.Windows.Controls.ScrollChangedEventArgs e)
        {
            // The view counts as at the bottom when its lower edge is within 8 units of the
            // content end, after rounding away fractional offsets. With extent 500, viewport 200
            // and offset 293, 493 >= 492 is true.
            _isScrollBarAtBottom = Math.Round(e.ViewportHeight + e.VerticalOffset) >= Math.Round(e.ExtentHeight - 8);
        }

        private void ChatTextSizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            // Any resize snaps to the end, whatever _isScrollBarAtBottom holds.
            ChatText.ScrollToEnd();
        }
        #endregion
    }
}
