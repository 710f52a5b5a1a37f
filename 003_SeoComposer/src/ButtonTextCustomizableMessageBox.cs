/*
 * Builds a WinForms dialog at call time that behaves like MessageBox.Show but lets the Yes and No
 * captions be replaced. Show maps the requested button set to a list of DialogResult values and
 * the icon kind to a system icon. It then lays out a row with the optional icon and the message
 * label, above a row of buttons. Each button carries its DialogResult, so a click closes the modal
 * form and ShowDialog returns that value. ButtonText is read on every Show call, so changes made
 * before a call apply to it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SeoComposer
{
    /// <summary>
    /// ボタンの文言を変えられるメッセージボックス
    /// </summary>
    public class ButtonTextCustomizableMessageBox
    {
        /// <summary>
        /// Only the Yes and No results take their caption from here; every other button shows its
        /// enum name, such as "Cancel" or "Retry".
        /// </summary>
        public class ButtonTexts
        {
            public string Yes = "Yes";
            public string No = "No";
        }

        public ButtonTexts ButtonText = new ButtonTexts();

        /// <summary>
        /// モーダルで表示し、押されたボタンの結果を返す
        /// </summary>
        public DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            DialogResult[] results;
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: results = new[] { DialogResult.OK, DialogResult.Cancel }; break;
                case MessageBoxButtons.AbortRetryIgnore: results = new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore }; break;
                case MessageBoxButtons.YesNoCancel: results = new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel }; break;
                case MessageBoxButtons.YesNo: results = new[] { DialogResult.Yes, DialogResult.No }; break;
                case MessageBoxButtons.RetryCancel: results = new[] { DialogResult.Retry, DialogResult.Cancel }; break;
                // MessageBoxButtons.OK and any value not listed above give a single OK button.
                default: results = new[] { DialogResult.OK }; break;
            }

            // MessageBoxIcon.None leaves image null, so no PictureBox is added; Asterisk, Hand,
            // Stop and Exclamation share values with the listed cases and match them.
            Icon image = null;
            switch (icon)
            {
                case MessageBoxIcon.Question: image = SystemIcons.Question; break;
                case MessageBoxIcon.Error: image = SystemIcons.Error; break;
                case MessageBoxIcon.Warning: image = SystemIcons.Warning; break;
                case MessageBoxIcon.Information: image = SystemIcons.Information; break;
            }

            using (Form form = new Form())
            {
                form.Text = caption;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.AutoSize = true;
                // AutoSize with GrowAndShrink sizes the fixed dialog to its content, so no
                // explicit size is set.
                form.AutoSizeMode = AutoSizeMode.GrowAndShrink;

                FlowLayoutPanel message = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
                if (image != null)
                {
                    message.Controls.Add(new PictureBox { Image = image.ToBitmap(), SizeMode = PictureBoxSizeMode.AutoSize });
                }
                message.Controls.Add(new Label { Text = text, AutoSize = true, Margin = new Padding(10) });

                FlowLayoutPanel buttonPanel = new FlowLayoutPanel { AutoSize = true, Anchor = AnchorStyles.Right };
                foreach (DialogResult result in results)
                {
                    // Example: with YesNoCancel and ButtonText.No set to "いいえ", the buttons read
                    // Yes, いいえ, Cancel.
                    string buttonText = result == DialogResult.Yes ? ButtonText.Yes : result == DialogResult.No ? ButtonText.No : result.ToString();
                    buttonPanel.Controls.Add(new Button { Text = buttonText, DialogResult = result });
                }

                FlowLayoutPanel layout = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(10) };
                layout.Controls.Add(message);
                layout.Controls.Add(buttonPanel);
                form.Controls.Add(layout);
                // ShowDialog blocks until the dialog closes; closing it from the title bar returns
                // Cancel. The using block disposes the form afterwards.
                return form.ShowDialog();
            }
        }
    }
}
