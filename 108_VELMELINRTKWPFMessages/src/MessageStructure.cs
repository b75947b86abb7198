/*
 * Describes one message-box message read from JSON: its text, an optional header, captions for
 * each button and an icon. The JSON constructor checks which captions may appear together. Buttons
 * works out the WinForms button set from the captions that are non-empty.
 */
using Newtonsoft.Json;
using System;
using System.Windows.Forms;
using Newtonsoft.Json.Converters;
using Forms = System.Windows.Forms;

namespace VELMELIN.RTK.WPF.Messages
{
    public class MessageStructure
    {
        [JsonRequired]
        public string Message { get; }

        public string Header { get; }

        public string YesButton { get; }
        public string NoButton { get; }
        public string OkButton { get; }
        public string CancelButton { get; }

        [JsonIgnore]
        public MessageBoxButtons Buttons => GetButtons();

        [JsonConverter(typeof(StringEnumConverter))]
        public MessageBoxIcon Icon { get; }

        /// <summary>
        /// Json.NET builds each entry through this constructor, so an invalid entry throws while
        /// the messages file is being deserialized.
        /// </summary>
        [JsonConstructor]
        internal MessageStructure(string message, string header, string yesButton, string noButton, string okButton, string cancelButton, MessageBoxIcon icon) {
            Message = message;
            Header = header;
            YesButton = yesButton;
            NoButton = noButton;
            OkButton = okButton;
            CancelButton = cancelButton;
            Icon = icon;
            
            if (string.IsNullOrEmpty(Message))
            {
                throw new ArgumentException("Message cannot be empty.");
            }

            // Ok cannot be combined with Yes or No: an Ok caption together with either of them is
            // rejected.
            if (!string.IsNullOrEmpty(YesButton) || !string.IsNullOrEmpty(NoButton))
            {
                if (!string.IsNullOrEmpty(OkButton))
                {
                    throw new ArgumentException("Yes/No buttons cannot be defined together with Ok button.");
                }
            }

            // Setting only one of Yes and No is rejected, for example Yes without No.
            if (string.IsNullOrEmpty(YesButton) && !string.IsNullOrEmpty(NoButton) || !string.IsNullOrEmpty(YesButton) && string.IsNullOrEmpty(NoButton))
            {
                throw new ArgumentException("Yes and No buttons must be defined together.");
            }

            // The button set is computed here, but the result is discarded, and Buttons computes
            // it again on every read.
            if (!string.IsNullOrEmpty(OkButton) || !string.IsNullOrEmpty(YesButton) || !string.IsNullOrEmpty(NoButton))
            {
                GetButtons();
            }
        }

        private MessageBoxButtons GetButtons()
        {
            // Cancel only extends a base set that has already been chosen, so Ok plus Cancel gives
            // OKCancel.
            if (!string.IsNullOrEmpty(YesButton) && !string.IsNullOrEmpty(NoButton))
            {
                if (string.IsNullOrEmpty(CancelButton))
                {
                    return Forms.MessageBoxButtons.YesNo;
                }
                return Forms.MessageBoxButtons.YesNoCancel;
            }
            if (!string.IsNullOrEmpty(OkButton))
            {
                if (string.IsNullOrEmpty(CancelButton))
                {
                    return Forms.MessageBoxButtons.OK;
                }

                return Forms.MessageBoxButtons.OKCancel;
            }

            // This is reached when neither Yes/No nor Ok has a caption, for example only Message
            // and Cancel. The constructor skips this case, so reading Buttons throws.
            throw new NotImplementedException("Unable to definde buttons based on button's texts.");
        }

    }
}
