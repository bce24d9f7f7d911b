using System.Collections.Generic;

namespace Ace.Announcements.Modals.Widget
{
	/// <summary>
	/// Partial interface definition for the MessagePromptWidget's presenter/view
	/// </summary>
	public interface IMessagePromptWidgetPresenter
	{
		void SetMessage(string message);
		void ConfigureInnerWidget(string containerKey, string containerClass);
		void ConfigureFooterWidget(string containerKey, string containerClass);
		/// <summary>
		/// The order of the buttons given here matches the button indices reported on a tap.
		/// </summary>
		void SetButtons(IEnumerable<MessagePromptButton> buttons);
	}
}
