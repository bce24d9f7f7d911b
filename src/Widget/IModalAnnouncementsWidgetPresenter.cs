/*
 * Presenter contract that creates announcement layers and shows or hides them by name, with
 * content toggled separately from the layer itself. It also reports the currently masked layer and
 * sets background tap.
 */
using Ace.Announcements.Widget;

namespace Ace.Announcements.Modals.Widget
{
	/// <summary>
	/// Partial interface definition for the ModalAnnouncementWidget's presenter/view
	/// </summary>
	public interface IModalAnnouncementsWidgetPresenter
	{
		string CurrentlyMaskedLayer { get; }
		void CreateLayers(AnnouncementLayer[] layers);
		void ShowLayer(string layerName);
		void ShowLayerWithHiddenContent(string layerName);
		void HideLayer(string layerName);
		void SetBackgroundTap(bool backgroundTapEnabled);
		void ShowContent(string layerName);
		void HideContent(string layerName);
	}
}
