using Ace.Announcements.Scheduling;

namespace Ace.Announcements.Modals.Scheduling
{
	/// <summary>
	/// Interface definition for the ModalAnnoucement scheduler service
	/// </summary>
	public interface IModalAnnoucementScheduler : IAnnouncementScheduler
	{
		/// <summary>
		/// Returns the active announcement with the given guid.
		/// </summary>
		SimpleAnnouncement GetActiveAnnouncement(string guid);
	}
}
