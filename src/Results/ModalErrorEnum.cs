namespace Ace.Announcements.Modals.Results
{
	public enum ModalErrorEnum
	{
		/// <summary>
		/// Failure reasons a modal announcement can report.
		/// </summary>
		InvalidAnnouncement,
		DuplicateRequest,
		WidgetError,
		DismissedModal
	}
}
