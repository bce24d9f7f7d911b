/*
 * Turns a Modal into a RespinDialog configuration and dispatches it as an intent through the
 * Respin bridge. It also relays show and hide notifications to subscribers of OnShow and OnHide.
 * The constructor registers the instance for both notifications, so it observes as soon as it is
 * built. Showing with a cancellation token ties that token to the dialog's promise once the intent
 * completes, while plain ShowModal passes CancellationToken.None. GetModalBuilder hands out a new
 * builder on each call.
 */
using System;
using Ace.ActionsIntents.Actions;
using Ace.ActionsIntents.Intents;
using Ace.Announcements.Modals.Widget;
using Ace.Announcements.Model;
using Ace.Core.Notifications;
using Ace.Foundations.Decorations;
using Ace.Linq;
using Ace.Tasking.Cancellation;
using Ace.Widgets.Respin;
using RespinBridge;

namespace Ace.Announcements.Modals.ModalPrompt
{
	/// <summary>
	/// Main service for governing the creation & management of Modals
	/// </summary>
	public class ModalPromptManager : IModalPrompt, INotificationObserver
	{
		#region BRIDGE SERVICES

		private readonly IActionPerformer actionPerformer;
		private readonly IAnnouncementFactory announcementFactory;
		private readonly INotificationObserverRegistry notificationObserverRegistry;
		private readonly IRespinIntentBridgeFacade respinIntentBridge;

		#endregion

		#region ON SHOW/HIDE EVENTS

		private Action<string> onShow;
		private Action<string> onHide;

		/// <summary>
		/// The explicit accessors route subscriptions into the private delegate fields, which
		/// ObserveNotification reads when a notification arrives.
		/// </summary>
		public event Action<string> OnShow
		{
			add => this.onShow += value;
			remove => this.onShow -= value;
		}

		public event Action<string> OnHide
		{
			add => this.onHide += value;
			remove => this.onHide -= value;
		}

		#endregion

		#region CONSTRUCTION & INITIALISE

		public ModalPromptManager(IActionPerformer actionPerformer,
								  IAnnouncementFactory announcementFactory,
								  INotificationObserverRegistry notificationObserverRegistry,
								  IRespinIntentBridgeFacade respinIntentBridge)
		{
			this.actionPerformer = actionPerformer;
			this.announcementFactory = announcementFactory;
			this.notificationObserverRegistry = notificationObserverRegistry;
			this.respinIntentBridge = respinIntentBridge;

			// Registration happens inside the constructor, so a notification can arrive before any
			// handler is subscribed; in that case InvokeHandler just returns.
			Initialise();
		}

		private void Initialise()
		{
			notificationObserverRegistry.Register(Values.ModalPromptManagerValueObject.ON_SHOW_NOTIFICATION, this);
			notificationObserverRegistry.Register(Values.ModalPromptManagerValueObject.ON_HIDE_NOTIFICATION, this);
		}

		#endregion

		#region OBSERVER HANDLER

		/// <summary>
		/// Dispatches by notification name and casts the body to string, using it as the widget id.
		/// Notifications with any other name are ignored.
		/// </summary>
		public void ObserveNotification(INotification notification)
		{
			if (notification.Name == Values.ModalPromptManagerValueObject.ON_SHOW_NOTIFICATION)
			{
				InvokeHandler(onShow, (string)notification.Body);
			}
			else if (notification.Name == Values.ModalPromptManagerValueObject.ON_HIDE_NOTIFICATION)
			{
				InvokeHandler(onHide, (string)notification.Body);
			}
		}

		/// <summary>
		/// Skips the call when nobody has subscribed or when the widget id is null or empty. For
		/// example, a show notification with an empty body raises nothing.
		/// </summary>
		public static void InvokeHandler(Action<string> handler, string widgetId)
		{
			if (handler == null || String.IsNullOrEmpty(widgetId))
			{
				return;
			}

			handler(widgetId);
		}

		#endregion

		#region IModalPrompt IMPLEMENTATION

		public void ShowModal(Modal modal)
		{
			ShowModalInternal(modal, CancellationToken.None);
		}

		public void ShowModalWithCancellation(Modal modal, CancellationToken cancellationToken)
		{
			ShowModalInternal(modal, cancellationToken);
		}

		private void ShowModalInternal(Modal modal, CancellationToken cancellationToken)
		{
			// A null modal is ignored and nothing is dispatched.
			if (modal == null)
			{
				return;
			}

			// Copies the modal field by field into the bridge's dialog model. A null button list
			// stays null, and a missing inner or footer widget model leaves both its configuration
			// and its class null.
			RespinDialog widgetConfig = new RespinDialog
			{
				Id = modal.ModalId,
				Theme = modal.Theme,
				Name = modal.Name,
				Message = modal.Message,
				Buttons = modal.Buttons?.Select(button => new RespinDialogButton
				{
					Text = button.Text,
					ButtonTappedCallback = button.ButtonTappedCallback,
					Type = button.ButtonClass
				}).ToArray(),
				Title = modal.Title,
				DisableTracking = modal.DisableTracking,
				SuccessHandler = modal.SuccessHandler,
				ErrorHandler = modal.ErrorHandler,
				OverridePriority = modal.OverridePriority,
				ShowClose = modal.ShowClose,
				BackgroundTapEnabled = modal.BackgroundTapEnabled,
				InnerWidgetModel = modal.InnerWidgetModel != null ? modal.InnerWidgetModel.WidgetConfiguration : null,
				InnerWidgetProperties = modal.InnerWidgetProperties,
				InnerWidgetClass = modal.InnerWidgetModel != null ? modal.InnerWidgetModel.WidgetContainerClass : null,
				FooterWidgetModel = modal.FooterWidgetModel != null ? modal.FooterWidgetModel.WidgetConfiguration : null,
				FooterWidgetProperties = modal.FooterWidgetProperties,
				FooterWidgetClass = modal.FooterWidgetModel != null ? modal.FooterWidgetModel.WidgetContainerClass : null,
			};

			var intentModel = new IntentModel(Values.ModalPromptManagerValueObject.MODAL_INTENT);
			intentModel.Properties[Values.ModalPromptManagerValueObject.INTENT_MODALPROMPT_PROPERTIES] = widgetConfig;

			// resolve the modal's promise once the cancellation token fires
			intentModel.CompletionAction = (shownIntent) =>
			{
				// The promise is read from the shown intent's properties under the prompt-promise
				// key and cast to a promise of RespinDialogResult.
				var modalPromise = (IRespinPromiseAction<RespinDialogResult>)shownIntent.Properties[Values.ModalPromptManagerValueObject.INTENT_MODAL_PROMPTPROMISE];

				if (modalPromise != null)
				{
					cancellationToken.Register(() => modalPromise.Resolve());
				}
			};

			respinIntentBridge.DispatchIntent(intentModel);
		}

		public IModalBuilder GetModalBuilder()
		{
			return new ModalBuilder();
		}

		#endregion
	}
}
