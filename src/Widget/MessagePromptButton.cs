using System;

namespace Ace.Announcements.Modals.Widget
{
	/// <summary>
	/// One button of a message prompt
	/// </summary>
	public class MessagePromptButton
	{
		public string Text { get; set; }
		public string ButtonClass { get; set; }
		/// <summary>
		/// Null for a button with no callback.
		/// </summary>
		public Action ButtonTappedCallback { get; set; }
	}
}
