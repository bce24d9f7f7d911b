/*
 * Holds one modal's settings as plain properties with no logic. ModalBuilder fills a private
 * instance of it through its chained calls, and Build copies most of those values into a new Modal
 * that callers receive.
 */
using System.Collections.Generic;
using Ace.Announcements.Completion;
using Ace.Announcements.Modals.Widget;
using Ace.Announcements.Visibility;

namespace Ace.Announcements.Modals.ModalPrompt
{
	/// <summary>
	/// The values of one modal, as the ModalBuilder collected them
	/// </summary>
	public class Modal
	{
		/// <summary>
		/// Left null on the builder's working copy. Build sets it from Guid.NewGuid().ToString(), a
		/// 36-character string of hex digits in 8-4-4-4-12 hyphenated groups.
		/// </summary>
		public string ModalId { get; set; }
		public string Theme { get; set; }
		public string Name { get; set; }
		public string Title { get; set; }
		public string Message { get; set; }
		/// <summary>
		/// Null until a button is added.
		/// </summary>
		public List<MessagePromptButton> Buttons { get; set; }
		public bool DisableTracking { get; set; }
		public AnnouncementCompletionDelegate SuccessHandler { get; set; }
		public AnnouncementCompletionDelegate ErrorHandler { get; set; }
		public string OverridePriority { get; set; }
		public bool ShowClose { get; set; }
		public bool BackgroundTapEnabled { get; set; }
		public MessagePromptInnerWidgetModel InnerWidgetModel { get; set; }
		public Dictionary<string,object> InnerWidgetProperties { get; set; }
		public MessagePromptInnerWidgetModel FooterWidgetModel { get; set; }
		public Dictionary<string,object> FooterWidgetProperties { get; set; }
		public IVisibilityInformationProvider VisibilityInformationProvider { get; set; }
	}
}
