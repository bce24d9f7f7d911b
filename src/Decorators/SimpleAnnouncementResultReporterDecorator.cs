using System.Collections.Generic;
using Ace.Announcements.Decorators;
using Ace.Announcements.Modals.Values;
using Ace.Announcements.Modals.Widget;
using Ace.Core.Notifications;
using Ace.Foundations.Decorations;
using Ace.Library.Build.CompilerServices.Attributes;
using Ace.Linq;

namespace Ace.Announcements.Modals.Decorators
{
	/// <summary>
	/// With the SimpleAnnouncement we need to differentiate between button events coming from the Modal and the Alert
	/// because these two visual elements have to use the same interface
	///
	/// To distinguish between them the notification carries the type, with the button index in its body
	///
	/// This decorator runs the appropriate button callback and resolve the promise of the announacement
	/// </summary>
	[RegisterType("30GCOW")]
	public class SimpleAnnouncementResultReporterDecorator : AbstractAnnouncementDecorator
	{
		/// <summary>
		/// Used to report the tapped button index before the announcement is resolved.
		/// </summary>
		private readonly INotifier notifier;

		private string AnnouncementType
		{
			get { return (string)Model.Properties[ModalPromptAnnouncementValueObject.ALERT_TYPE]; }
		}

		private string AnnouncementId
		{
			get { return Model.Id.ToString(); }
		}

		private IEnumerable<MessagePromptButton> Buttons
		{
			get { return (IEnumerable<MessagePromptButton>)Model.Properties[ModalPromptAnnouncementValueObject.ALERT_BUTTONS]; }
		}

		public SimpleAnnouncementResultReporterDecorator(INotificationObserverRegistry notificationObserverRegistry,
														 INotifier notifier)
			:base(notificationObserverRegistry)
		{
			this.notifier = notifier;
		}

		public override void Initialise()
		{
			AddNotification(ModalPromptAnnouncementValueObject.MODAL_PROMPT_NOTIFICATION, OnPromptNotification);
		}

		private void OnPromptNotification(INotification notification)
		{
			// Prompt notifications for every announcement reach each decorator, so only those
			// whose type matches this announcement's alert type are handled.
			if (AnnouncementType != notification.Type) { return; }

			int buttonIndex = (int)notification.Body;

			// The tap is reported before the button lookup, so an out-of-range index still sends
			// this notification before the lookup throws.
			notifier.SendNotification(ModalPromptAnnouncementValueObject.BUTTON_TAPPED_NOTIFICATION, buttonIndex, AnnouncementId);

			MessagePromptButton modalPromptButton = GetButtonInformation(buttonIndex);

			// The announcement succeeds before the button's callback runs, so the callback sees a
			// completed announcement.
			ReportSuccess(null);

			var action = modalPromptButton.ButtonTappedCallback;

			if (action != null)
			{
				action.Invoke();
			}
		}

		private MessagePromptButton GetButtonInformation(int buttonIndex)
		{
			// The index is positional in the configured button order; for example, index 1 selects
			// the second button, and an index outside the list throws.
			object[] buttonObjects = EnumerableUtils.ToArray(Buttons);

			return (MessagePromptButton)buttonObjects[buttonIndex];
		}
	}
}
