/*
 * Hosts one widget variant inside a titled modal frame, and uses notifications carrying its widget
 * id and modal key to ask for the modal to be shown or dismissed. Initialisation configures the
 * presenter's container, view name, title bar and dismiss button. It then builds two async variant
 * lifetime managers from the same build model, each created as soon as it becomes available.
 * Activation activates both and requests the modal unless a visibility provider reports it hidden,
 * then follows that provider's changes. Deactivation stops following, dismisses, and deactivates
 * both.
 */
using Ace.Announcements.Visibility;
using Ace.Core.Lifetime;
using Ace.Core.Notifications;
using Ace.Library.Build.CompilerServices.Attributes;
using Ace.Resources;
using Ace.Variants;
using Ace.Variants.Builders;
using Ace.Variants.Lifetime;
using Ace.Widgets.Mediators;
using Ace.Widgets.Variants;

namespace Ace.Announcements.Modals.Widget
{
    [RegisterType("2qTJF1")]
    public class ModalSurroundWidgetMediator : WidgetMediator
    {
        private const string CONTENT_KEY = "CONTENT";

        private IAsyncVariantLifetimeManager variant;

        private IAsyncVariantLifetimeManager title;

        private IModalSurroundWidgetPresenter Presenter => (IModalSurroundWidgetPresenter) viewComponent;

        private ModalSurroundWidgetConfiguration Config => (ModalSurroundWidgetConfiguration) ConfigurationData;

        private IVisibilityInformationProvider AnnouncementVisibilityProvider => Config.AnnouncementVisibilityProvider;

        private bool HasVisibilityProvider => AnnouncementVisibilityProvider != null;

        /// <summary>
        /// WidgetId plus a StringTable suffix; the same key names the presenter container and goes
        /// into the build model, so the variant lands in that container.
        /// </summary>
        private string ContainerKey => WidgetId + StringTable.GetString37();

        protected override void SetNotificationMap()
        {
            base.SetNotificationMap();
            this.AddNotification(StringTable.GetString38(), this.OnModalDismissRequest);
        }

        protected override void OnInitialise()
        {
            this.InitialiseDismissButton();

            this.Presenter.CreateContainer(this.ContainerKey);
            this.Presenter.SetViewName(this.Config.ViewName);

            // HideTitleBar wins over HideTitle, and the title text is set only when both flags are
            // false.
            if (this.Config.HideTitleBar)
            {
                this.Presenter.HideTitleBar();
            }
            else if (this.Config.HideTitle)
            {
                this.Presenter.HideTitle();
            }
            else
            {
                this.Presenter.SetTitle(this.Config.Title);
            }

            this.CreateWidgetInformation();

            this.CreateTitleInformation();
        }

        private void InitialiseDismissButton()
        {
            if (!this.Config.ShowDismissButton)
            {
                return;
            }

            this.Presenter.EnableDismissButton();
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            this.variant.Activate();

            this.title.Activate();

            // Without a provider the modal is requested at once; with one, only when the provider
            // currently reports visible.
            if (!this.HasVisibilityProvider || this.AnnouncementVisibilityProvider.IsVisible)
            {
                this.RequestWidget();
            }

            // The subscription is made after the initial request, so a change raised during the
            // request is not seen. Deactivation and Dispose remove the subscription again.
            if (this.HasVisibilityProvider)
            {
                this.AnnouncementVisibilityProvider.SubscribeToVisibilityChanges(this.OnAnnouncementVisibilityChanged);
            }
        }

        protected override void OnDeactivate()
        {
            // Unsubscribing comes first so a visibility change during teardown cannot request the
            // modal again after it is dismissed.
            this.StopFollowingVisibility();

            this.DismissWidget();

            base.OnDeactivate();

            this.variant.Deactivate();

            this.title.Deactivate();
        }

        private void OnAnnouncementVisibilityChanged(string id, bool isVisible)
        {
            // The id argument is ignored; every change from the provider maps straight to a
            // request or a dismissal.
            if (isVisible)
            {
                this.RequestWidget();
            }
            else
            {
                this.DismissWidget();
            }
        }

        private void RequestWidget()
        {
            // Both notifications carry the widget id and the modal key, which may be null when the
            // action properties lack it.
            base.SendNotification(StringTable.GetString39(), this.WidgetId, this.Config.ModalKey);
        }

        private void DismissWidget()
        {
            base.SendNotification(StringTable.GetString40(), this.WidgetId, this.Config.ModalKey);
        }

        /// <summary>
        /// Uses WidgetId as operation id and parent name and the action properties as widget
        /// properties; variant and title both build from this same model.
        /// </summary>
        private WidgetVariantBuildModel CreateWidgetVariantBuildModel()
        {
            WidgetVariantBuildModel widgetVariantBuildModel = new WidgetVariantBuildModel();
            widgetVariantBuildModel.OperationId = this.WidgetId;
            widgetVariantBuildModel.VariantType = this.Config.WidgetVariantType;
            widgetVariantBuildModel.VariantName = this.Config.WidgetVariantName;
            widgetVariantBuildModel.WidgetProperties = this.Config.ActionProperties;
            widgetVariantBuildModel.WidgetContainerKey = this.ContainerKey;
            widgetVariantBuildModel.ParentName = this.WidgetId;
            return widgetVariantBuildModel;
        }

        private void CreateWidgetInformation()
        {
            WidgetVariantLifetimeManagerBuilder widgetLifetimeManagerBuilder = new WidgetVariantLifetimeManagerBuilder(base.DisposableContainer);
            WidgetVariantBuildModel widgetVariantBuildModel = this.CreateWidgetVariantBuildModel();
            this.variant = widgetLifetimeManagerBuilder.BuildAsync(widgetVariantBuildModel);
            this.variant.OnManagerAvailable = this.HandleWidgetAvailable;
        }

        private void HandleWidgetAvailable(object model, ILifetimeManager lifetime)
        {
            // Creation runs as soon as a manager becomes available, whether or not the mediator
            // has been activated yet.
            lifetime.Create();
        }

        private void OnModalDismissRequest(INotification notification)
        {
            // Only dismisses when the notification body equals this widget's modal key; the cast
            // throws for a non-string body, and a null body matches a null key.
            if ((string)notification.Body != this.Config.ModalKey)
            {
                return;
            }

            this.DismissWidget();
        }

        public override void Dispose()
        {
            // Also unsubscribes here, so a mediator disposed without deactivation leaves no
            // callback on the provider.
            this.StopFollowingVisibility();

            base.Dispose();
        }

        private void StopFollowingVisibility()
        {
            if (this.HasVisibilityProvider)
            {
                this.AnnouncementVisibilityProvider.UnsubscribeFromVisibilityChanges(this.OnAnnouncementVisibilityChanged);
            }
        }

        private void CreateTitleInformation()
        {
            WidgetVariantLifetimeManagerBuilder widgetLifetimeManagerBuilder = new WidgetVariantLifetimeManagerBuilder(base.DisposableContainer);
            WidgetVariantBuildModel widgetVariantBuildModel = this.CreateWidgetVariantBuildModel();
            this.title = widgetLifetimeManagerBuilder.BuildAsync(widgetVariantBuildModel);
            this.title.OnManagerAvailable = this.HandleWidgetAvailable;
        }
    }
}
