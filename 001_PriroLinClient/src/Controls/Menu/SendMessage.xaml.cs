/*
 * A compose form for one message to one recipient, filled from a SendMessageBase. The recipient's
 * number and handle replace "[Recipient]" in the To text. "[Method]" becomes the Team or Personal
 * label, and the subject is prefilled. Send passes the number, type, subject and body to the
 * flight service. On success it returns to the message center and then shows a confirmation; on
 * failure it shows an error and keeps the typed text. Cancel returns to the message center without
 * sending.
 */
using PriroLin.Client.Classes;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.FlightService;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.MessageData;
using PriroLin.Common.Resources.Text;
using System.Windows;

namespace PriroLin.Client.Controls.Menu
{
    /// <summary>
    /// Interaction logic for SendMessage.xaml
    /// </summary>
    internal partial class SendMessage
    {
        /// <summary>
        /// Kept from the constructor because Send needs the recipient number after the To text has
        /// been rewritten.
        /// </summary>
        private readonly ThreePartId _threePartId;
        private readonly MessageType _messageType;

        public SendMessage(SendMessageBase messageBase)
        {
            this.InitializeComponent();
            this._threePartId = messageBase.ThreePartId;
            this._messageType = messageBase.MessageType;
            // The placeholders come from the To text defined in markup and are replaced only once,
            // here; for example number 42 with handle "Ace" gives "42 - Ace".
            this.To.Text = this.To.Text.Replace("[Recipient]", $"{this._threePartId.Number} - {this._threePartId.Handle}");
            this.Subject.Text = messageBase.Subject;
            // Any type other than Team is labelled Personal.
            this.To.Text = this._messageType == MessageType.Team
                ? this.To.Text.Replace("[Method]", Strings.Team)
                : this.To.Text.Replace("[Method]", Strings.Personal);
        }

        private IPriroLinClient Client => this.GetParentClient();

        private async void CancelClick(object? sender, RoutedEventArgs e)
        {
            await this.Client.ChangeState(this, ClientState.MenuGalaxyMessageCenter);
        }

        private async void SendClick(object? sender, RoutedEventArgs e)
        {
            // Only the recipient number is sent; the handle is used only for the To label.
            bool success = await this.Client.ClientData.FlightServiceClient.SendMessage(this._threePartId.Number, this._messageType, this.Subject.Text, this.Message.Text);
            if (success)
            {
                await this.Client.ChangeState(this, ClientState.MenuGalaxyMessageCenter);
                _ = SEMessageBox.Show(Strings.YourMessageHasBeenSent);
            }
            else
            {
                _ = SEMessageBox.Show(Strings.SendingMessageFailed);
            }
        }

        private async void SendMessageLoaded(object sender, RoutedEventArgs e)
        {
            // Custom words are added to both spell-checked boxes before either one takes focus.
            await CustomSpellCheck.AddCustomDictionaryWords(this.Message);
            await CustomSpellCheck.AddCustomDictionaryWords(this.Subject);

            // Focus starts on the subject, but when the subject arrives prefilled it moves on to
            // the body.
            this.Subject.Focus();
            if (!string.IsNullOrWhiteSpace(this.Subject.Text))
            {
                this.Message.Focus();
            }
        }
    }
}
