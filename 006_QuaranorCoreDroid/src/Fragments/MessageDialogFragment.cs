using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using TinyMessenger;
using Quaranor.Core.CoreExtensions;

namespace Quaranor.Core.Droid.Fragments
{
    /// <summary>
    /// Alert dialog that reports button clicks and cancellation as hub messages instead of
    /// callbacks. Each message carries this fragment as sender, so subscribers can tell instances
    /// apart.
    /// </summary>
    public class MessageDialogFragment : BaseSupportDialogFragment
    {
        public class PositiveClickedMessage : TinyMessageBase
        {
            public PositiveClickedMessage(object sender) : base(sender)
            {
            }
        }

        public class NegativeClickedMessage : TinyMessageBase
        {
            public NegativeClickedMessage(object sender) : base(sender)
            {
            }
        }

        public class NeutralClickedMessage : TinyMessageBase
        {
            public NeutralClickedMessage(object sender) : base(sender)
            {
            }
        }

        public class CancelledMessage : TinyMessageBase
        {
            public CancelledMessage(object sender) : base(sender)
            {
            }
        }

        /// <summary>
        ///     Creates a new instance of a <see cref="MessageDialogFragment" />
        ///     An alert with a positive button and the given message.
        /// </summary>
        /// <param name="messageText">The message for the alert.</param>
        /// <param name="positiveText">The positive button text for a alert.</param>
        /// <param name="cancelable">True if alert is cancelable, false otherwise.</param>
        /// <returns>An alert with the given messages and buttons.</returns>
        public static MessageDialogFragment NewInstancePositive(string messageText, string positiveText, bool cancelable) => NewInstancePositiveNegativeNeutral(null, messageText, positiveText, null, null, cancelable);

        /// <summary>
        ///     Creates a new instance of a <see cref="MessageDialogFragment" />
        ///     An alert with a positive button and a title with the given message.
        /// </summary>
        /// <param name="titleText">The title for the alert.</param>
        /// <param name="messageText">The message for the alert.</param>
        /// <param name="positiveText">The positive button text for a alert.</param>
        /// <param name="cancelable">True if alert is cancelable, false otherwise.</param>
        /// <returns>An alert with the given messages and buttons.</returns>
        public static MessageDialogFragment NewInstancePositive(string titleText, string messageText, string positiveText, bool cancelable) => NewInstancePositiveNegativeNeutral(titleText, messageText, positiveText, null, null, cancelable);

        /// <summary>
        ///     Creates a new instance of a <see cref="MessageDialogFragment" />
        ///     An alert with a positive button and negative button and the given message.
        /// </summary>
        /// <param name="messageText">The message for the alert.</param>
        /// <param name="positiveText">The positive button text for a alert.</param>
        /// <param name="negativeText">The negative button text for a alert.</param>
        /// <param name="cancelable">True if alert is cancelable, false otherwise.</param>
        /// <returns>An alert with the given messages and buttons.</returns>
        public static MessageDialogFragment NewInstancePositiveNegative(string messageText, string positiveText, string negativeText, bool cancelable) => NewInstancePositiveNegativeNeutral(null, messageText, positiveText, negativeText, null, cancelable);

        /// <summary>
        ///     Creates a new instance of a <see cref="MessageDialogFragment" />
        ///     An alert with a positive and negative button and a title and the given message.
        /// </summary>
        /// <param name="titleText">The title for the alert.</param>
        /// <param name="messageText">The message for the alert.</param>
        /// <param name="positiveText">The positive button text for a alert.</param>
        /// <param name="negativeText">The negative button text for a alert.</param>
        /// <param name="cancelable">True if alert is cancelable, false otherwise.</param>
        /// <returns>An alert with the given messages and buttons.</returns>
        public static MessageDialogFragment NewInstancePositiveNegative(string titleText, string messageText, string positiveText, string negativeText, bool cancelable) => NewInstancePositiveNegativeNeutral(titleText, messageText, positiveText, negativeText, null, cancelable);

        /// <summary>
        ///     Creates a new instance of a <see cref="MessageDialogFragment" />
        ///     An alert with a positive, negative and neutral button and the given message.
        /// </summary>
        /// <param name="messageText">The message for the alert.</param>
        /// <param name="positiveText">The positive button text for a alert.</param>
        /// <param name="negativeText">The negative button text for a alert.</param>
        /// <param name="neutralText">The neutral button text for a alert.</param>
        /// <param name="cancelable">True if alert is cancelable, false otherwise.</param>
        /// <returns>An alert with the given messages and buttons.</returns>
        public static MessageDialogFragment NewInstancePositiveNegativeNeutral(string messageText, string positiveText, string negativeText, string neutralText, bool cancelable) => NewInstancePositiveNegativeNeutral(null, messageText, positiveText, negativeText, neutralText, cancelable);

        /// <summary>
        ///     Creates a new instance of a <see cref="MessageDialogFragment" />
        ///     An alert with a positive, negative and neutral button and a title and the given message.
        /// </summary>
        /// <param name="titleText">The title for the alert.</param>
        /// <param name="messageText">The message for the alert.</param>
        /// <param name="positiveText">The positive button text for a alert.</param>
        /// <param name="negativeText">The negative button text for a alert.</param>
        /// <param name="neutralText">The neutral button text for a alert.</param>
        /// <param name="cancelable">True if alert is cancelable, false otherwise.</param>
        /// <returns>An alert with the given messages and buttons.</returns>
        public static MessageDialogFragment NewInstancePositiveNegativeNeutral(string titleText, string messageText, string positiveText, string negativeText, string neutralText, bool cancelable)
        {
            // Settings go into Arguments so the platform restores them when it recreates the
            // fragment. A custom constructor would be lost on recreation.
            var bundle = new Bundle(6);
            // Keys come from the parameter names, and OnCreate reads them back as literal strings.
            // Renaming a parameter breaks that lookup.
            bundle.PutString(nameof(titleText), titleText);
            bundle.PutString(nameof(messageText), messageText);
            bundle.PutString(nameof(positiveText), positiveText);
            bundle.PutString(nameof(negativeText), negativeText);
            bundle.PutString(nameof(neutralText), neutralText);
            bundle.PutBoolean(nameof(cancelable), cancelable);
            return new MessageDialogFragment {Arguments = bundle};
        }

        private ITinyMessengerHub _messenger;

        private string _titleText;
        private string _messageText;
        private string _positiveText;
        private string _negativeText;
        private string _neutralText;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Button lambdas use this hub, so it must be set before OnCreateDialog runs, which the
            // fragment lifecycle guarantees.
            _messenger = InjectorHelper.Get<ITinyMessengerHub>();

            _titleText = Arguments.GetString("titleText");
            _messageText = Arguments.GetString("messageText");
            _positiveText = Arguments.GetString("positiveText");
            _negativeText = Arguments.GetString("negativeText");
            _neutralText = Arguments.GetString("neutralText");

            // Cancelable on the fragment controls back-press and outside-touch dismissal. Setting
            // it on the builder would be ignored once the dialog is hosted by the fragment.
            Cancelable = Arguments.GetBoolean("cancelable");
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // The positive button is always added. Title, negative and neutral are added only when
            // their text is non-empty.
            var builder = new AlertDialog.Builder(Activity)
                          .SetMessage(_messageText)
                          .SetPositiveButton(_positiveText, (sender, args) => _messenger.Publish(new PositiveClickedMessage(this)));

            // Add optional title
            if (!string.IsNullOrEmpty(_titleText)) builder.SetTitle(_titleText);

            // Add optional negative button
            if (!string.IsNullOrEmpty(_negativeText))
                builder.SetNegativeButton(_negativeText, (sender, args) => _messenger.Publish(new NegativeClickedMessage(this)));

            // Add optional neutral button
            if (!string.IsNullOrEmpty(_neutralText))
                builder.SetNeutralButton(_neutralText, (sender, args) => _messenger.Publish(new NeutralClickedMessage(this)));

            return builder.Create();
        }

        public override void OnCancel(IDialogInterface dialog)
        {
            // Cancelling publishes only CancelledMessage. Plain dismissal without cancelling
            // publishes nothing.
            _messenger.Publish(new CancelledMessage(this));

            base.OnCancel(dialog);
        }
    }
}
