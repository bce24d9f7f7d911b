namespace Ace.Announcements.Modals.Widget
{
	/// <summary>
	/// Partial interface definition for the ModalSurroundWidget's presenter/view
	/// </summary>
	public interface IModalSurroundWidgetPresenter
	{
		void HideTitleBar();
		void SetTitle(string title);
		/// <summary>
		/// Creates a container under the given key.
		/// </summary>
		void CreateContainer(string containerKey);
		/// <summary>
		/// Shows the button that lets the user dismiss the modal.
		/// </summary>
		void EnableDismissButton();
		void SetViewName(string viewName);
		void HideTitle();
	}
}
