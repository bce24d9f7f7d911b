using Ace.Variants.Lifetime;

namespace Ace.Announcements.Modals.Widget
{
	/// <summary>
	/// A widget hosted inside a message prompt, with the class of its container
	/// </summary>
	public class MessagePromptInnerWidgetModel
	{
		public VariantLifetimeManagerConfiguration WidgetConfiguration { get; set; }
		public string WidgetContainerClass { get; set; }
	}
}
