namespace Ace.Announcements.Modals.Values
{
	public static class ModalPromptAnnouncementValueObject
	{
		/// <summary>
		/// Announcement property keys: the alert type, and the buttons in order.
		/// </summary>
		public const string ALERT_TYPE = "ALERT_TYPE";
		public const string ALERT_BUTTONS = "ALERT_BUTTONS";
		/// <summary>
		/// Sent with the alert type as type and the tapped button index as body.
		/// </summary>
		public const string MODAL_PROMPT_NOTIFICATION = "MODAL_PROMPT_NOTIFICATION";
		/// <summary>
		/// Sent with the tapped button index as body and the announcement id as type.
		/// </summary>
		public const string BUTTON_TAPPED_NOTIFICATION = "BUTTON_TAPPED_NOTIFICATION";
	}
}
