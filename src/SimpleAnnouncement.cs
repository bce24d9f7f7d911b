namespace Ace.Announcements.Modals
{
	/// <summary>
	/// A modal announcement whose buttons are reported by SimpleAnnouncementResultReporterDecorator
	/// </summary>
	public class SimpleAnnouncement : ModalAnnouncement
	{
	}
}
