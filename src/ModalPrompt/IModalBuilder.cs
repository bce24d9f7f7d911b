/*
 * Declares a fluent builder for a Modal. Every configuration method returns the builder, so calls
 * can be chained, and Build produces the resulting Modal. Inner and footer widgets each take a
 * configuration with a style class, and their properties are supplied through separate calls.
 */
using System;
using System.Collections.Generic;
using Ace.Announcements.Completion;
using Ace.Announcements.Visibility;
using Ace.Variants.Lifetime;

namespace Ace.Announcements.Modals.ModalPrompt
{
	/// <summary>
	/// Public interface definition for the ModalBuilder Service
	/// </summary>
	public interface IModalBuilder
	{
		Modal Build();
		IModalBuilder WithTitle(string title);
		IModalBuilder WithMessage(string message);
		IModalBuilder WithName(string name);
		IModalBuilder WithInnerWidget(VariantLifetimeManagerConfiguration widgetConfig, string styleClass);
		IModalBuilder WithInnerWidgetProperties(Dictionary<string,object> widgetProperties);
		IModalBuilder WithFooterWidget(VariantLifetimeManagerConfiguration widgetConfig, string styleClass);
		IModalBuilder WithFooterWidgetProperties(Dictionary<string,object> widgetProperties);
		IModalBuilder ShowClose();
		IModalBuilder EnableBackgroundTap();
		IModalBuilder OverridePriority(string priority);
		IModalBuilder WithSuccessHandler(AnnouncementCompletionDelegate successHandler);
		IModalBuilder WithErrorHandler(AnnouncementCompletionDelegate errorHandler);
		IModalBuilder WithVisibilityManager(IVisibilityInformationProvider visibilityInformationProvider);
		IModalBuilder WithButton(string text, string styleClass);
		/// <summary>
		/// Unlike WithButton, this variant also takes an Action to attach to the button.
		/// </summary>
		IModalBuilder WithCallbackButton(string text, string styleClass, Action callback);
		IModalBuilder WithTheme(string theme);
	}
}
