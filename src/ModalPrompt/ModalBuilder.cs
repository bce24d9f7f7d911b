/*
 * Gathers settings into one private Modal and copies them out on Build. Each setter call
 * overwrites a single property, so calling the same one twice keeps only the second value. The
 * button calls instead append to a list that keeps their order. Build may run many times. Each
 * result gets its own copy of the button list. Handlers, widget models, property dictionaries, the
 * visibility provider and the button objects themselves are shared by reference between results
 * and with the builder.
 */
using System;
using System.Collections.Generic;
using Ace.Announcements.Completion;
using Ace.Announcements.Modals.Widget;
using Ace.Announcements.Visibility;
using Ace.Variants.Lifetime;

namespace Ace.Announcements.Modals.ModalPrompt
{
	/// <summary>
	/// Collects a modal's values; each call keeps its value and returns the builder
	/// </summary>
	public class ModalBuilder : IModalBuilder
	{
		/// <summary>
		/// The builder's working copy is never handed out. Build's copies are the only Modal
		/// objects callers see.
		/// </summary>
		private readonly Modal modal = new Modal();

		/// <summary>
		/// Each build gives a new Modal, with a new unique ModalId.
		/// </summary>
		public Modal Build()
		{
			// Buttons gets a new list so that later button calls on this builder leave an already
			// built Modal unchanged. A null list stays null rather than becoming empty.
			return new Modal
			{
				ModalId = Guid.NewGuid().ToString(),
				Theme = modal.Theme,
				Name = modal.Name,
				Title = modal.Title,
				Message = modal.Message,
				Buttons = modal.Buttons != null ? new List<MessagePromptButton>(modal.Buttons) : null,
				SuccessHandler = modal.SuccessHandler,
				ErrorHandler = modal.ErrorHandler,
				OverridePriority = modal.OverridePriority,
				ShowClose = modal.ShowClose,
				BackgroundTapEnabled = modal.BackgroundTapEnabled,
				InnerWidgetModel = modal.InnerWidgetModel,
				InnerWidgetProperties = modal.InnerWidgetProperties,
				FooterWidgetModel = modal.FooterWidgetModel,
				FooterWidgetProperties = modal.FooterWidgetProperties,
				VisibilityInformationProvider = modal.VisibilityInformationProvider
			};
		}

		public IModalBuilder WithTitle(string title)
		{
			modal.Title = title;
			return this;
		}

		public IModalBuilder WithMessage(string message)
		{
			modal.Message = message;
			return this;
		}

		public IModalBuilder WithName(string name)
		{
			modal.Name = name;
			return this;
		}

		public IModalBuilder WithInnerWidget(VariantLifetimeManagerConfiguration widgetConfig, string styleClass)
		{
			// Both values go into one new model, so a second call drops the earlier widget
			// configuration and style class together.
			modal.InnerWidgetModel = new MessagePromptInnerWidgetModel { WidgetConfiguration = widgetConfig, WidgetContainerClass = styleClass };
			return this;
		}

		public IModalBuilder WithInnerWidgetProperties(Dictionary<string,object> widgetProperties)
		{
			modal.InnerWidgetProperties = widgetProperties;
			return this;
		}

		public IModalBuilder WithFooterWidget(VariantLifetimeManagerConfiguration widgetConfig, string styleClass)
		{
			modal.FooterWidgetModel = new MessagePromptInnerWidgetModel { WidgetConfiguration = widgetConfig, WidgetContainerClass = styleClass };
			return this;
		}

		public IModalBuilder WithFooterWidgetProperties(Dictionary<string,object> widgetProperties)
		{
			modal.FooterWidgetProperties = widgetProperties;
			return this;
		}

		public IModalBuilder ShowClose()
		{
			// No call sets this back to false. Once set, every later Build copies true, and
			// EnableBackgroundTap works the same way.
			modal.ShowClose = true;
			return this;
		}

		public IModalBuilder EnableBackgroundTap()
		{
			modal.BackgroundTapEnabled = true;
			return this;
		}

		public IModalBuilder OverridePriority(string priority)
		{
			modal.OverridePriority = priority;
			return this;
		}

		public IModalBuilder WithSuccessHandler(AnnouncementCompletionDelegate successHandler)
		{
			modal.SuccessHandler = successHandler;
			return this;
		}

		public IModalBuilder WithErrorHandler(AnnouncementCompletionDelegate errorHandler)
		{
			modal.ErrorHandler = errorHandler;
			return this;
		}

		public IModalBuilder WithVisibilityManager(IVisibilityInformationProvider visibilityInformationProvider)
		{
			modal.VisibilityInformationProvider = visibilityInformationProvider;
			return this;
		}

		public IModalBuilder WithButton(string text, string styleClass)
		{
			// Delegates with a null callback, so plain and callback buttons share one list and
			// keep the order they were added in.
			return WithCallbackButton(text, styleClass, null);
		}

		public IModalBuilder WithCallbackButton(string text, string styleClass, Action callback)
		{
			// The list is created on the first button only. For example, WithButton("Later", ...)
			// followed by WithCallbackButton("Install", ...) gives Later at index 0 with a null
			// callback and Install at index 1.
			modal.Buttons = modal.Buttons ?? new List<MessagePromptButton>();
			modal.Buttons.Add(new MessagePromptButton { Text = text, ButtonClass = styleClass, ButtonTappedCallback = callback });
			return this;
		}

		public IModalBuilder WithTheme(string theme)
		{
			modal.Theme = theme;
			return this;
		}
	}
}
