using Ace.Announcements.Widget;

namespace Ace.Announcements.Modals
{
	/// <summary>
	/// An announcement shown by the modal host on one of the modal layers
	/// </summary>
	public class ModalAnnouncement : WidgetVariantAnnouncement
	{
		public bool BackgroundTapEnabled { get; set; }
	}
}
