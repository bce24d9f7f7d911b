/*
 * Lists the kinds of error a modal can report, including dismissal.
 */
namespace Ace.Announcements.Modals.Results
{
	public enum ModalErrorEnum
	{
		InvalidAnnouncement,
		DuplicateRequest,
		WidgetError,
		DismissedModal
	}
}
