using System;
using Ace.Tasking.Cancellation;

namespace Ace.Announcements.Modals.ModalPrompt
{
	/// <summary>
	///  Partial interface definition for the ModalPromptManager Service
	/// </summary>
	public interface IModalPrompt
	{
		event Action<string> OnShow;
		event Action<string> OnHide;

		/// <summary>
		/// Shows the modal with no cancellation token, so its promise is never resolved by
		/// cancellation.
		/// </summary>
		void ShowModal(Modal modal);
		/// <summary>
		/// When the token is cancelled, the dialog's promise is resolved.
		/// </summary>
		void ShowModalWithCancellation(Modal modal, CancellationToken cancellationToken);
		IModalBuilder GetModalBuilder();
	}
}
