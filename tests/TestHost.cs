/*
 * Joins a shared notification bus, intent bridge, factory, scheduler registry and priority
 * configuration so tests can build and drive modal announcements. The constructor registers the
 * simple announcement decorator and a "Modals" pipeline whose three priority names rank 0, 1 and
 * 2. CreatePromptManager and ActivateLayers build components over those same shared objects.
 * Announcement makes models whose handlers log into Events, and Tap sends the prompt notification.
 */
using System.Collections.Generic;
using Ace.ActionsIntents.Actions;
using Ace.Announcements.Configuration;
using Ace.Announcements.Model;
using Ace.Announcements.Modals.Decorators;
using Ace.Announcements.Modals.ModalPrompt;
using Ace.Announcements.Modals.Results;
using Ace.Announcements.Modals.Values;
using Ace.Announcements.Modals.Widget;
using Ace.Announcements.Scheduling;
using Ace.Core.Notifications;
using Ace.Resources;
using Ace.Widgets.Respin;

namespace Ace.Announcements.Modals.Tests
{
    /// <summary>The host's part, as example/ does it: the stand-in host and the module's classes joined.</summary>
    internal class TestHost
    {
        public const string ALERT = "Alert";

        public readonly NotificationBus Bus = new NotificationBus();
        public readonly RespinIntentBridge Bridge = new RespinIntentBridge(ModalPromptManagerValueObject.INTENT_MODAL_PROMPTPROMISE);
        public readonly AnnouncementFactory Factory = new AnnouncementFactory();
        public readonly AnnouncementScheduler Scheduler = new AnnouncementScheduler();
        public readonly AnnouncementSchedulerRegistry Schedulers = new AnnouncementSchedulerRegistry();
        public readonly AnnouncementConfigurationProxy Configuration = new AnnouncementConfigurationProxy();
        public readonly ModalAnnouncementsWidgetPresenter LayersPresenter = new ModalAnnouncementsWidgetPresenter();
        /// <summary>What the announcements reported, in order.</summary>
        public readonly List<object> Events = new List<object>();

        public TestHost()
        {
            // Both constructor arguments are the same bus, the one whose Sent list the tests read.
            Factory.RegisterDecorator(ModalAnnouncementsValueObject.SIMPLE_ANNOUNCEMENT, () => new SimpleAnnouncementResultReporterDecorator(Bus, Bus));
            Schedulers.Schedulers["Modals"] = Scheduler;
            // The pipeline names its priority type by key, and the same key registers the ranks
            // below.
            Configuration.Pipelines["Modals"] = new AnnouncementPipelineConfiguration { PriorityType = "ModalPriorities" };
            var priorities = new AnnouncementPriorityConfiguration();
            priorities.Priorities[StringTable.GetString25()] = 0;
            priorities.Priorities[StringTable.GetString26()] = 1;
            priorities.Priorities[StringTable.GetString27()] = 2;
            Configuration.PriorityTypes["ModalPriorities"] = priorities;
        }

        public ModalPromptManager CreatePromptManager()
        {
            // Each call gets its own ActionPerformer but shares the factory, bus and bridge with
            // every other component built here.
            return new ModalPromptManager(new ActionPerformer(), Factory, Bus, Bridge);
        }

        public ModalAnnouncementsWidgetMediator ActivateLayers(string pipelineType = "Modals")
        {
            var configuration = new ModalAnnouncementsWidgetConfiguration("Root");
            configuration.Initialise(new ModalAnnouncementsWidgetCustomisationModel { PipelineType = pipelineType }, null);
            // The mediator resolves pipelineType against the shared Configuration and Schedulers,
            // where the constructor registered "Modals".
            var mediator = new ModalAnnouncementsWidgetMediator(Configuration, Schedulers, Factory, new ActionPerformer(), Bridge);
            mediator.Initialise("Layers", configuration, LayersPresenter, Bus);
            mediator.Activate();
            return mediator;
        }

        /// <summary>A simple announcement with two buttons; the second one's callback is recorded.</summary>
        public SimpleAnnouncement Announcement(string layer, bool backgroundTap = false)
        {
            var model = new AnnouncementModel { Name = ModalAnnouncementsValueObject.SIMPLE_ANNOUNCEMENT, Priority = layer };
            model.Properties[ModalPromptAnnouncementValueObject.ALERT_TYPE] = ALERT;
            // Button order fixes the tap indexes: 0 is "No" with no callback, 1 is "Yes" whose
            // callback logs, and 2 is out of range.
            model.Properties[ModalPromptAnnouncementValueObject.ALERT_BUTTONS] = new List<MessagePromptButton>
            {
                new MessagePromptButton { Text = "No" },
                new MessagePromptButton { Text = "Yes", ButtonTappedCallback = () => Events.Add("callback " + layer) },
            };
            model.AnnouncementContext.SuccessHandler = result => Events.Add("success " + layer);
            // The error is cast to ModalAnnouncementError, so any other error type makes this
            // handler throw InvalidCastException instead of logging.
            model.AnnouncementContext.ErrorHandler = error => Events.Add(((ModalAnnouncementError)error).Reason + " " + layer);
            model.OnAnnouncementShown = () => Events.Add("shown " + layer);
            return new SimpleAnnouncement { Model = model, Layer = layer, WidgetVariantName = "Prompt", WidgetVariantType = "Widget", BackgroundTapEnabled = backgroundTap };
        }

        public void Tap(int index)
        {
            // The body is the button index and the type is ALERT, matching the alert type every
            // model from Announcement carries.
            Bus.SendNotification(ModalPromptAnnouncementValueObject.MODAL_PROMPT_NOTIFICATION, index, ALERT);
        }
    }
}
