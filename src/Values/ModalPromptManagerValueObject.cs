namespace Ace.Announcements.Modals.Values
{
	public static class ModalPromptManagerValueObject
	{
		/// <summary>
		/// Sent with the widget id as body when a modal widget shows or hides.
		/// </summary>
		public const string ON_SHOW_NOTIFICATION = "ON_SHOW_NOTIFICATION";
		public const string ON_HIDE_NOTIFICATION = "ON_HIDE_NOTIFICATION";
		/// <summary>
		/// The intent that hands a dialog to the modal host, and its property keys.
		/// </summary>
		public const string MODAL_INTENT = "MODAL_INTENT";
		public const string INTENT_MODALPROMPT_PROPERTIES = "INTENT_MODALPROMPT_PROPERTIES";
		public const string INTENT_MODAL_PROMPTPROMISE = "INTENT_MODAL_PROMPTPROMISE";
	}
}
