/*
 * Shows modal announcements from one scheduler pipeline, one layer slot per priority key of that
 * pipeline. On activation it reads the priority keys from configuration, asks the presenter to
 * create a layer for each key and registers itself as the scheduler's handler; deactivation
 * removes the handler and disposes each slot's content. A ready announcement is validated and
 * stored as pending for its layer. The layer's previous content is then disposed, and a modal
 * request is dispatched as an intent through the respin bridge. When that modal activates, the
 * slot receives the announcement and its decorator and the layer is shown. Removal, dismissal and
 * focus events find the same slot by layer name.
 */
using Ace.ActionsIntents.Actions;
using Ace.ActionsIntents.Intents;
using Ace.Announcements.Completion;
using Ace.Announcements.Configuration;
using Ace.Announcements.Decorators;
using Ace.Announcements.Model;
using Ace.Announcements.Modals.Results;
using Ace.Announcements.Modals.Scheduling;
using Ace.Announcements.Scheduling;
using Ace.Announcements.Visibility;
using Ace.Announcements.Widget;
using Ace.Core.Lifetime;
using Ace.Core.Notifications;
using Ace.Library.Build.CompilerServices.Attributes;
using Ace.Markers;
using Ace.Resources;
using Ace.Variants;
using Ace.Variants.Builders;
using Ace.Variants.Lifetime;
using Ace.Widgets.Mediators;
using Ace.Widgets.Respin;
using Ace.Widgets.Variants;
using System;
using System.Collections.Generic;

namespace Ace.Announcements.Modals.Widget
{
    [RegisterType("15nFAg")]
    public class ModalAnnouncementsWidgetMediator : WidgetMediator, IAnnouncementSchedulerHandler
    {
        /// <summary>
        /// Collaborators passed to the constructor; the scheduler registry is read once in
        /// OnInitialise and the configuration proxy on every CreateLayers and DeleteLayers call.
        /// </summary>
        private readonly IAnnouncementConfigurationProxy announcementConfigurationProxy;
        private readonly IAnnouncementSchedulerRegistry announcementSchedulerRegistry;
        private readonly IAnnouncementFactory announcementFactory;
        private readonly IActionPerformer actionPerformer;
        private readonly IRespinIntentBridgeFacade respinIntentBridge;

        /// <summary>
        /// Keyed by the announcement model id as a string; DestroyLayer drops the entry for the
        /// announcement whose layer content it disposes.
        /// </summary>
        private readonly Dictionary<string, string> pendingModals;
        /// <summary>
        /// Keyed by the bare priority key, not the prefixed presenter layer name, and filled by
        /// CreateLayer; GetWidgetInfo returns null for any name without an entry, so callers check
        /// for null.
        /// </summary>
        private readonly Dictionary<string, AnnouncementLayerSlot> widgetInfoMapping;
        /// <summary>
        /// Holds at most one announcement per layer, the latest one dispatched to it and not yet
        /// shown. A newer dispatch to the same layer overwrites the older one.
        /// </summary>
        private readonly Dictionary<string, ModalAnnouncement> pendingAnnouncements;

        private WidgetVariantLifetimeManagerBuilder builder;
        /// <summary>
        /// Null when the registry returns no scheduler for the configured pipeline; activation then
        /// skips handler registration, and deactivation skips both handler removal and
        /// DeleteLayers.
        /// </summary>
        private IAnnouncementScheduler announcementScheduler;

        private const string _announcementLayerNameFormat = "{0}[{1}]";

        /// <summary>
        /// Direct cast, so configuration data of any other type throws InvalidCastException on
        /// first use.
        /// </summary>
        private ModalAnnouncementsWidgetConfiguration Config => (ModalAnnouncementsWidgetConfiguration)ConfigurationData;


        private IModalAnnouncementsWidgetPresenter Presenter => (IModalAnnouncementsWidgetPresenter)viewComponent;


        public ModalAnnouncementsWidgetMediator
        (
            IAnnouncementConfigurationProxy announcementConfigurationProxy,
            IAnnouncementSchedulerRegistry announcementSchedulerRegistry,
            IAnnouncementFactory announcementFactory,
            IActionPerformer actionPerformer,
            IRespinIntentBridgeFacade respinIntentBridge
        )
        {
            this.announcementConfigurationProxy = announcementConfigurationProxy;
            this.announcementSchedulerRegistry = announcementSchedulerRegistry;
            this.announcementFactory = announcementFactory;
            this.actionPerformer = actionPerformer;
            this.respinIntentBridge = respinIntentBridge;

            this.pendingAnnouncements = new Dictionary<string, ModalAnnouncement>();
            this.widgetInfoMapping = new Dictionary<string, AnnouncementLayerSlot>();
            this.pendingModals = new Dictionary<string, string>();
        }

        /// <summary>
        /// The scheduler must be resolved here because OnActivate and OnDeactivate both read it.
        /// </summary>
        protected override void OnInitialise()
        {
            this.announcementScheduler = this.announcementSchedulerRegistry.GetPipelineScheduler(this.Config.PipelineType);

            this.builder = new WidgetVariantLifetimeManagerBuilder(base.DisposableContainer);
        }

        protected override void OnActivate()
        {
            // Slots are created before the handler is registered, so any announcement delivered
            // after registration already finds its layer slot.
            this.CreateLayers();

            if (this.announcementScheduler != null)
            {
                this.announcementScheduler.SetHandler(this);
            }
        }

        protected override void OnDeactivate()
        {
            // The handler is removed before slots are disposed, so no new announcement is
            // dispatched into a layer that is being torn down.
            if (this.announcementScheduler != null)
            {
                this.announcementScheduler.RemoveHandler(this);
                this.DeleteLayers();
            }
        }

        protected override void SetNotificationMap()
        {
            base.SetNotificationMap();

            // Both the notification name and the intent names used in OnModalDismissed come from
            // StringTable and are matched exactly.
            base.AddNotification(StringTable.GetString23(), this.OnModalDismissed);
        }

        /// <summary>
        /// After dispatching the intent, three layers are tried in a fixed order, and the search
        /// stops at the first whose slot holds an announcement. Only that announcement gets a
        /// DismissedModal error, so with two occupied layers the later one is left untouched.
        /// </summary>
        private void OnModalDismissed(INotification notification)
        {
            IntentModel intentModel = new IntentModel(StringTable.GetString24());

            this.respinIntentBridge.DispatchIntent(intentModel);

            if (this.DestroyModal(StringTable.GetString25()))
            {
                return;
            }

            if (this.DestroyModal(StringTable.GetString26()))
            {
                return;
            }

            this.DestroyModal(StringTable.GetString27());
        }

        /// <summary>
        /// Returns true only when the layer has a slot holding an announcement, after reporting
        /// DismissedModal for it; an empty or unknown layer returns false with no side effect.
        /// </summary>
        private bool DestroyModal(string layerName)
        {
            var widgetInfo = this.GetWidgetInfo(layerName);

            if (widgetInfo != null && widgetInfo.GetAnnouncement() != null)
            {
                this.OnModalDestroyed(widgetInfo.GetAnnouncement());
                return true;
            }

            return false;
        }

        void IAnnouncementSchedulerHandler.OnAnnouncementReady(IAnnouncement announcement)
        {
            // The cast gives null for announcements of other types; ValidAnnouncement rejects null
            // and HandleWidgetVariantError ignores it, so such announcements are dropped silently.
            this.HandleAnnouncementDispatch(announcement as ModalAnnouncement);
        }

        /// <summary>
        /// An invalid announcement gets a WidgetError. A repeat of the one already pending on its
        /// layer also errors and is not rebuilt. Otherwise it becomes the layer's pending entry and
        /// its modal is requested.
        /// </summary>
        private void HandleAnnouncementDispatch(ModalAnnouncement announcement)
        {
            if (this.ValidAnnouncement(announcement) == false)
            {
                this.HandleWidgetVariantError(announcement);
                return;
            }

            string layerName = announcement.Layer;

            var pendingAnnouncement = this.GetPendingAnnouncementForLayer(layerName);

            // Equality is decided by the announcement type's Equals; a different announcement for
            // the same layer passes and replaces the pending one below.
            if (this.IsAnnouncementMatchingWidgetVariant(announcement, pendingAnnouncement))
            {
                this.HandleWidgetVariantError(pendingAnnouncement);
                return;
            }

            this.pendingAnnouncements[layerName] = announcement;

            // The slot's shown announcement is disposed before the new modal is requested, so a
            // layer holds at most one built widget at a time.
            this.DestroyLayer(layerName);

            this.BuildWidgetToAnnouncement(announcement, this.HandleVariantCreated);
        }

        private bool ValidAnnouncement(ModalAnnouncement announcement)
        {
            // Valid means non-null with a non-empty layer, variant name and variant type; any
            // empty one of these fails it.
            return announcement != null
                && !string.IsNullOrEmpty(announcement.Layer)
                && this.ValidateWidgetVariant(announcement);
        }

        private bool ValidateWidgetVariant(ModalAnnouncement announcement)
        {
            return !string.IsNullOrEmpty(announcement.WidgetVariantName) &&
                   !string.IsNullOrEmpty(announcement.WidgetVariantType);
        }

        private void BuildWidgetToAnnouncement(ModalAnnouncement announcement, VariantBuildCompleteDelegate onComplete)
        {
            // Success and error handlers both report DismissedModal for this announcement.
            // OnActivated calls onComplete with a null lifetime manager, so the slot's
            // WidgetLifetimeManager ends up null. The properties cast is direct and throws
            // InvalidCastException unless ToDictionary returns a Dictionary<string, object>.
            var modalModel = new RespinModal
            {
                Id = announcement.Model.Id.ToString(),
                OverridePriority = announcement.Model.Priority,
                WidgetModel = new VariantLifetimeManagerConfiguration()
                {
                    Name = announcement.WidgetVariantName,
                    Type = announcement.WidgetVariantType
                },
                WidgetProperties = (Dictionary<string, object>) announcement.Model.Properties.ToDictionary(),
                BackgroundTapEnabled = announcement.BackgroundTapEnabled,
                SuccessHandler = (a) => this.OnModalDestroyed(announcement),
                ErrorHandler = (a) => this.OnModalDestroyed(announcement),
                OnActivated = () => onComplete(announcement, null)
            };

            var intentModel = new IntentModel(StringTable.GetString28());

            // The modal model travels inside the intent's properties under a StringTable key; the
            // bridge, not this class, builds and shows it.
            intentModel.Properties[StringTable.GetString29()] = modalModel;

            this.respinIntentBridge.DispatchIntent(intentModel);
        }

        private void HandleVariantCreated(object content, ILifetimeManager variantLifetimeManager)
        {
            // Content is the announcement captured by OnActivated in BuildWidgetToAnnouncement;
            // the cast throws for anything else.
            ModalAnnouncement announcement = (ModalAnnouncement) content;

            // Once its variant is created the announcement is shown, no longer pending.
            this.RemoveAnnouncement(announcement);

            // Requires a slot for the announcement's layer, since GetWidgetInfo returns null for
            // unknown names and UpdateWidgetInformation assigns through the result.
            this.UpdateWidgetInformation(variantLifetimeManager, announcement);

            // With a visibility provider the layer shows with its content hidden, and the content
            // then follows the provider.
            IVisibilityInformationProvider modalProvider = announcement.Model.VisibilityInformationProvider;
            if (modalProvider == null)
            {
                this.Presenter.ShowLayer(announcement.Layer);
            }
            else
            {
                this.Presenter.ShowLayerWithHiddenContent(announcement.Layer);
                // DestroyLayer unsubscribes this same method group, which compares equal because
                // target and method match.
                modalProvider.SubscribeToVisibilityChanges(this.CanShowModalContent);
            }

            this.HandleAnnouncementShown(announcement.Model);
        }

        private AnnouncementLayerSlot UpdateWidgetInformation(ILifetimeManager variantLifetimeManager,
            ModalAnnouncement announcement)
        {
            var widgetInfo = this.GetWidgetInfo(announcement.Layer);
            widgetInfo.WidgetLifetimeManager = variantLifetimeManager;
            // The lifetime manager argument is not used by CreateDecorator; a null decorator from
            // the factory is stored as is and not initialised.
            widgetInfo.Decorator = this.CreateDecorator(variantLifetimeManager, announcement.Model);
            widgetInfo.SetAnnouncement(announcement);

            return widgetInfo;
        }

        private void SetAnnouncementBackgroundTap(AnnouncementLayerSlot modalInformation)
        {
            // Slots are compared by reference, so the background tap flag only changes when this
            // slot is the presenter's currently masked layer.
            if (this.GetWidgetInfo(this.Presenter.CurrentlyMaskedLayer) != modalInformation)
            {
                return;
            }

            this.Presenter.SetBackgroundTap(modalInformation.GetAnnouncement().BackgroundTapEnabled);
        }

        private void HandleAnnouncementShown(AnnouncementModel model)
        {
            if (model.OnAnnouncementShown == null)
            {
                return;
            }

            model.OnAnnouncementShown();
        }

        private void ForgetWidgetPendingModalId(Guid guid)
        {
            var modalId = guid.ToString();
            if (!this.pendingModals.ContainsKey(modalId))
            {
                return;
            }

            this.pendingModals.Remove(modalId);
        }

        private AbstractAnnouncementDecorator CreateDecorator(ILifetimeManager lifetimeManager, AnnouncementModel model)
        {
            AbstractAnnouncementDecorator decorator = this.announcementFactory.CreateDecorator(model);
            decorator?.Initialise();
            return decorator;
        }

        void IAnnouncementSchedulerHandler.OnAnnouncementRemoved(IAnnouncement announcement)
        {
            // Announcements that are not WidgetVariantAnnouncement cast to null and are ignored.
            this.CloseAnnouncement(announcement as WidgetVariantAnnouncement);
        }

        /// <summary>
        /// A pending match only drops the pending entry and leaves the layer as shown. Only when
        /// the announcement is the one shown in its layer is the layer hidden and its slot
        /// disposed. In any other case nothing happens.
        /// </summary>
        private void CloseAnnouncement(WidgetVariantAnnouncement announcement)
        {
            if (announcement == null)
            {
                return;
            }

            if (this.DoesPendingAnnouncementMatch(announcement))
            {
                this.RemoveAnnouncement(announcement);
                return;
            }

            // Needs a slot for the layer, because IsAnnouncementInItsLayer reads the slot's
            // announcement without a null check.
            if (this.IsAnnouncementInItsLayer(announcement))
            {
                this.ClearAnnouncementAndLayer(announcement.Layer);
            }
        }

        private void ClearAnnouncementAndLayer(string layerName)
        {
            // The presenter hides the layer first, then DestroyLayer disposes the slot content and
            // clears its subscriptions.
            this.ClearAnnouncementContent(layerName);

            this.DestroyLayer(layerName);
        }

        /// <summary>
        /// Callback for visibility providers; the modal string is passed to the presenter
        /// unchanged.
        /// </summary>
        private void CanShowModalContent(string modal, bool canShow)
        {
            if (canShow)
            {
                this.Presenter.ShowContent(modal);
            }
            else
            {
                this.Presenter.HideContent(modal);
            }
        }

        private void ClearAnnouncementContent(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return;
            }
            this.Presenter.HideLayer(layerName);
        }

        private bool IsAnnouncementInItsLayer(WidgetVariantAnnouncement announcement)
        {
            AnnouncementLayerSlot modalInformation = this.GetWidgetInfo(announcement.Layer);
            return this.IsAnnouncementMatchingWidgetVariant(announcement, modalInformation.GetAnnouncement());
        }

        private WidgetVariantAnnouncement GetPendingAnnouncementForLayer(string layerName)
        {
            if (!this.pendingAnnouncements.ContainsKey(layerName))
            {
                return null;
            }

            return this.pendingAnnouncements[layerName];
        }

        /// <summary>
        /// Example: A is pending on layer top, then B is dispatched to top and overwrites it; when
        /// A's modal activates, this finds B, which is not equal to A, and keeps B pending.
        /// </summary>
        private void RemoveAnnouncement(WidgetVariantAnnouncement announcement)
        {
            string layerName = announcement.Layer;

            WidgetVariantAnnouncement pendingAnnouncement = this.GetPendingAnnouncementForLayer(layerName);

            if (pendingAnnouncement == null || this.IsAnnouncementMatchingWidgetVariant(announcement, pendingAnnouncement) == false)
            {
                return;
            }

            this.pendingAnnouncements.Remove(layerName);
        }

        private bool DoesPendingAnnouncementMatch(WidgetVariantAnnouncement announcement)
        {
            WidgetVariantAnnouncement pendingAnnouncement = this.GetPendingAnnouncementForLayer(announcement.Layer);
            return pendingAnnouncement != null && this.IsAnnouncementMatchingWidgetVariant(pendingAnnouncement, announcement);
        }

        private void CreateLayers()
        {
            // Empty priority keys are skipped because CreateLayer returns null for them, so the
            // presenter receives only named layers.
            string[] layerPriorities = this.GetLayers();

            List<AnnouncementLayer> announcementLayers = new List<AnnouncementLayer>();
            for (int i = 0, len = ArrayUtils.GetLength(layerPriorities); i < len; i++)
            {
                string layerPriority = layerPriorities[i];
                var layer = this.CreateLayer(layerPriority);
                if (layer != null)
                {
                    announcementLayers.Add(layer);
                }
            }

            this.Presenter.CreateLayers(announcementLayers.ToArray());
        }

        private AnnouncementLayer CreateLayer(string layerPriority)
        {
            // For key top the presenter layer name is WidgetId, then a StringTable separator, then
            // top; the slot below is keyed by top alone.
            string layerName = this.CreateLayerName(layerPriority);

            if (string.IsNullOrEmpty(layerName))
            {
                return null;
            }

            var announcementLayer = new AnnouncementLayer(layerPriority, layerName);

            // Overwrites any slot left from an earlier activation for the same key.
            this.widgetInfoMapping[layerPriority] = new AnnouncementLayerSlot(announcementLayer);

            return announcementLayer;
        }

        /// <summary>
        /// Disposes each slot's content but leaves the slots in widgetInfoMapping, where the next
        /// CreateLayers replaces them.
        /// </summary>
        private void DeleteLayers()
        {
            string[] layerPriorities = this.GetLayers();
            for (int i = 0, len = ArrayUtils.GetLength(layerPriorities); i < len; i++)
            {
                string layerPriority = layerPriorities[i];
                this.DestroyLayer(layerPriority);
            }
        }

        /// <summary>
        /// A missing or empty slot is a no-op. Otherwise the pending modal id is forgotten, the
        /// visibility subscription removed and the slot disposed.
        /// </summary>
        private void DestroyLayer(string layerName)
        {
            AnnouncementLayerSlot modalInformation = this.GetWidgetInfo(layerName);

            if (modalInformation == null || modalInformation.GetAnnouncement() == null)
            {
                return;
            }

            this.ForgetWidgetPendingModalId(modalInformation.GetAnnouncement().Model.Id);

            IVisibilityInformationProvider modalProvider = modalInformation.GetAnnouncement().Model.VisibilityInformationProvider;

            if (modalProvider != null)
            {
                modalProvider.UnsubscribeFromVisibilityChanges(this.CanShowModalContent);
            }

            modalInformation.Dispose();
        }

        private string[] GetLayers()
        {
            // Returns null when either the pipeline or its priority configuration is missing;
            // otherwise the layer keys follow the priority dictionary's key order.
            var pipeline = this.announcementConfigurationProxy.GetPipeline(this.Config.PipelineType);

            if (pipeline == null)
            {
                return null;
            }

            var priority = this.announcementConfigurationProxy.GetPriority(pipeline.PriorityType);

            if (priority == null)
            {
                return null;
            }

            return ArrayUtils.ToArray(priority.Priorities.Keys);
        }

        private string CreateLayerName(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return string.Empty;
            }

            return this.WidgetId + StringTable.GetString30() + layerName;
        }

        private AnnouncementLayerSlot GetWidgetInfo(string layerName)
        {
            if (!this.DoesLayerHaveWidgetInfo(layerName))
            {
                return null;
            }

            return this.widgetInfoMapping[layerName];
        }

        private bool DoesLayerHaveWidgetInfo(string layerName)
        {
            return this.widgetInfoMapping.ContainsKey(layerName);
        }

        /// <summary>
        /// Both error paths report through the announcement's own context, with WidgetError here
        /// and DismissedModal in OnModalDestroyed.
        /// </summary>
        private void HandleWidgetVariantError(WidgetVariantAnnouncement announcement)
        {
            if (announcement == null)
            {
                return;
            }

            announcement.Model.AnnouncementContext.ReportError(new ModalAnnouncementError(ModalErrorEnum.WidgetError));
        }

        private void OnModalDestroyed(WidgetVariantAnnouncement announcement)
        {
            if (announcement == null)
            {
                return;
            }

            announcement.Model.AnnouncementContext.ReportError(new ModalAnnouncementError(ModalErrorEnum.DismissedModal));
        }

        private bool IsAnnouncementMatchingWidgetVariant(WidgetVariantAnnouncement announcement1, WidgetVariantAnnouncement announcement2)
        {
            // False when the first announcement is null; otherwise the announcement type's Equals
            // decides, including for a null second argument.
            return announcement1 != null && announcement1.Equals(announcement2);
        }

        public void OnAnnouncementFocused(IAnnouncement announcement)
        {
            if (announcement == null)
            {
                return;
            }
            // Direct cast, so a focused announcement that is not a WidgetVariantAnnouncement
            // throws InvalidCastException.
            AnnouncementLayerSlot widgetInfo = this.GetWidgetInfo(((WidgetVariantAnnouncement) announcement).Layer);
            if (widgetInfo == null)
            {
                return;
            }
            this.SetAnnouncementBackgroundTap(widgetInfo);
        }
    }
}
