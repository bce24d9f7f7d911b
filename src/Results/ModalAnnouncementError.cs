namespace Ace.Announcements.Modals.Results
{
	/// <summary>
	/// Reported to a modal announcement's context when it fails; the reason is one of ModalErrorEnum.
	/// </summary>
	public class ModalAnnouncementError
	{
		public ModalAnnouncementError(ModalErrorEnum reason)
		{
			Reason = reason;
		}

		public ModalErrorEnum Reason { get; }
	}
}
