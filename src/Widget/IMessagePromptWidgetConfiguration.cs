/*
 * Exposes read-only configuration for a message prompt widget: its message, modal id, buttons, and
 * optional inner and footer widget models, each paired with a dictionary of properties.
 */
using System.Collections.Generic;

namespace Ace.Announcements.Modals.Widget
{
	/// <summary>
	/// Partial interface definition for the MessagePromptWidget's configuration
	/// </summary>
	public interface IMessagePromptWidgetConfiguration
	{
		IEnumerable<MessagePromptButton> Buttons { get; }
		MessagePromptInnerWidgetModel InnerWidgetModel { get; }
		Dictionary<string,object> InnerWidgetModelProperties { get; }
		MessagePromptInnerWidgetModel FooterWidgetModel { get; }
		Dictionary<string,object> FooterWidgetModelProperties { get; }
		string Message { get; }
		string ModalId { get; }
	}
}
