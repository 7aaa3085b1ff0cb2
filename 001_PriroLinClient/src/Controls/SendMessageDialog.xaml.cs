/*
 * Collects a recipient and a message and sends them to the server as one SEN command through the
 * parent client, closing once the send completes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PriroLin.Client.Classes;

namespace PriroLin.Client.Controls;

/// <summary>
///     Interaction logic for SendMessageDialog.xaml
/// </summary>
internal sealed partial class SendMessageDialog
{
    internal SendMessageDialog()
    {
        InitializeComponent();
    }

    private async Task Apply()
    {
        // If either field is empty, nothing is sent and the dialog stays open.
        if (Recipient.Text.Length == 0 || Message.Text.Length == 0) return;
        // Both parts are trimmed and joined by a comma, e.g. recipient " x " and message "hi" give
        // "SEN x,hi".
        await this.GetParentClient().SendCommandToServer($"SEN {Recipient.Text.Trim()},{Message.Text.Trim()}", this);
        Close();
    }

    private async void SendClick(object sender, RoutedEventArgs e) { await Apply(); }

    private void CancelClick(object sender, RoutedEventArgs e) { Close(); }

    private async void CheckForEnter(object sender, KeyEventArgs e)
    {
        // Enter in the recipient box moves focus to the message box, and Enter in any other text
        // box sends.
        if (e.Key != Key.Enter || sender is not TextBox textBox) return;
        if (Equals(textBox, Recipient))
            Message.Focus();
        else
            await Apply();
    }

    private void TextBoxGotFocus(object sender, RoutedEventArgs e)
    {
        if (sender is TextBox tb) tb.SelectAll();
    }

    private void WindowLoaded(object sender, RoutedEventArgs e) { Recipient.Focus(); }
}
