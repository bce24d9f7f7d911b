// The start: does the part of the client program that loads the module. It sets up the stand-in host
// from stubs/, creates the module's classes as the host does, sets them going and prints what came back.
using System;
using System.Collections.Generic;
using System.Linq;
using Ace.ActionsIntents.Actions;
using Ace.Announcements.Configuration;
using Ace.Announcements.Model;
using Ace.Announcements.Modals;
using Ace.Announcements.Modals.Decorators;
using Ace.Announcements.Modals.ModalPrompt;
using Ace.Announcements.Modals.Results;
using Ace.Announcements.Modals.Values;
using Ace.Announcements.Modals.Widget;
using Ace.Announcements.Scheduling;
using Ace.Announcements.Visibility;
using Ace.Core.Notifications;
using Ace.Resources;
using Ace.Tasking.Cancellation;
using Ace.Variants.Builders;
using Ace.Widgets.Respin;
using RespinBridge;

// The host: bus, modal host bridge, decorators, one pipeline whose priorities name the modal layers.
var bus = new NotificationBus();
// The bridge is given the promise key. The run later uses the same key to read the promise back
// out of a dispatched intent, and it reads every intent it inspects from bridge.Dispatched.
var bridge = new RespinIntentBridge(ModalPromptManagerValueObject.INTENT_MODAL_PROMPTPROMISE);
var factory = new AnnouncementFactory();
// CreateDecorator looks this entry up by the model's Name. A model named SIMPLE_ANNOUNCEMENT, like
// the one built below, gets a new reporter decorator on each call, while any other name gets null.
factory.RegisterDecorator(ModalAnnouncementsValueObject.SIMPLE_ANNOUNCEMENT, () => new SimpleAnnouncementResultReporterDecorator(bus, bus));
var scheduler = new AnnouncementScheduler();
var schedulers = new AnnouncementSchedulerRegistry();
// The name "Modals" is spelled the same here, as the pipeline key next, and as the PipelineType
// given to the layers configuration.
schedulers.Schedulers["Modals"] = scheduler;
var configuration = new AnnouncementConfigurationProxy();
configuration.Pipelines["Modals"] = new AnnouncementPipelineConfiguration { PriorityType = "ModalPriorities" };
var priorities = new AnnouncementPriorityConfiguration();
// StringTable gives three distinct keys, "StringTable#25", "#26" and "#27", ranked 0, 1 and 2. The
// announcement below uses the middle one, rank 1, as both its priority and its layer.
priorities.Priorities[StringTable.GetString25()] = 0;
priorities.Priorities[StringTable.GetString26()] = 1;
priorities.Priorities[StringTable.GetString27()] = 2;
configuration.PriorityTypes["ModalPriorities"] = priorities;
var actionPerformer = new ActionPerformer();

Console.WriteLine("== Modal prompt");
var prompts = new ModalPromptManager(actionPerformer, factory, bus, bridge);
prompts.OnShow += id => Console.WriteLine($"OnShow raised with {id}");
prompts.OnHide += id => Console.WriteLine($"OnHide raised with {id}");
// The built Modal has a new Guid ModalId, ShowClose true and two buttons in order: Later with a
// null callback, then Install with the callback.
Modal modal = prompts.GetModalBuilder()
    .WithTitle("Update ready").WithMessage("Install it now?").WithTheme("dark").ShowClose()
    .WithButton("Later", "secondary")
    .WithCallbackButton("Install", "primary", () => Console.WriteLine("Install callback ran"))
    .Build();
var cancellation = new CancellationTokenSource();
prompts.ShowModalWithCancellation(modal, cancellation.Token);
bridge.ShowDispatched();
// Last throws InvalidOperationException if nothing was dispatched. The casts below throw
// InvalidCastException if a property holds another type, and a missing key throws
// KeyNotFoundException.
var intent = bridge.Dispatched.Last();
var dialog = (RespinDialog)intent.Properties[ModalPromptManagerValueObject.INTENT_MODALPROMPT_PROPERTIES];
Console.WriteLine($"intent {intent.Name}: dialog {dialog.Id} title '{dialog.Title}', message '{dialog.Message}', theme {dialog.Theme}, close {dialog.ShowClose}");
Console.WriteLine("buttons: " + string.Join(", ", dialog.Buttons.Select(b => $"{b.Text} ({b.Type}, callback {b.ButtonTappedCallback != null})")));
var promise = (RespinPromiseAction<RespinDialogResult>)intent.Properties[ModalPromptManagerValueObject.INTENT_MODAL_PROMPTPROMISE];
Console.WriteLine($"promise resolved before cancelling: {promise.IsResolved}");
// The promise state is printed once before the token fires and once after, so the two lines show
// what cancelling changed.
cancellation.Cancel();
Console.WriteLine($"promise resolved after cancelling: {promise.IsResolved}");
// These are sent straight on the bus with the widget id as body and a null type. The bus records
// each one in Sent and passes it to the observers registered under that name.
bus.SendNotification(ModalPromptManagerValueObject.ON_SHOW_NOTIFICATION, "MessagePromptWidget", null);
bus.SendNotification(ModalPromptManagerValueObject.ON_HIDE_NOTIFICATION, "MessagePromptWidget", null);

Console.WriteLine("== Modal announcements in layers");
var layersConfiguration = new ModalAnnouncementsWidgetConfiguration("Root");
// OnInitialise copies "Modals" into PipelineType; a null customisation model would leave
// PipelineType null.
layersConfiguration.Initialise(new ModalAnnouncementsWidgetCustomisationModel { PipelineType = "Modals" }, null);
var layersPresenter = new ModalAnnouncementsWidgetPresenter();
var layers = new ModalAnnouncementsWidgetMediator(configuration, schedulers, factory, actionPerformer, bridge);
layers.Initialise("ModalLayers", layersConfiguration, layersPresenter, bus);
layers.Activate();
Console.WriteLine("layers created: " + string.Join(", ", layersPresenter.Layers.Select(l => l.Name)));

var model = new AnnouncementModel { Name = ModalAnnouncementsValueObject.SIMPLE_ANNOUNCEMENT, Priority = StringTable.GetString26() };
model.Properties[ModalPromptAnnouncementValueObject.ALERT_TYPE] = "Alert";
// The list order fixes the button indexes that notifications carry: No is index 0 and Yes is index
// 1.
model.Properties[ModalPromptAnnouncementValueObject.ALERT_BUTTONS] = new List<MessagePromptButton>
{
    new MessagePromptButton { Text = "No", ButtonClass = "secondary" },
    new MessagePromptButton { Text = "Yes", ButtonClass = "primary", ButtonTappedCallback = () => Console.WriteLine("Yes callback ran") },
};
model.AnnouncementContext.SuccessHandler = result => Console.WriteLine("announcement reported success");
// AnnouncementContext.ReportError passes the error object on unchanged. This handler expects a
// ModalAnnouncementError and throws InvalidCastException for any other type.
model.AnnouncementContext.ErrorHandler = error => Console.WriteLine($"announcement reported {((ModalAnnouncementError)error).Reason}");
model.OnAnnouncementShown = () => Console.WriteLine("OnAnnouncementShown ran");
// Layer repeats the model's Priority key, "StringTable#26". BackgroundTapEnabled is what the
// printout after Focus reads back.
var announcement = new SimpleAnnouncement { Model = model, Layer = StringTable.GetString26(), WidgetVariantName = "MessagePrompt", WidgetVariantType = "Widget", BackgroundTapEnabled = true };

scheduler.MakeReady(announcement);
var modalIntent = bridge.Dispatched.Last();
// Single throws InvalidOperationException unless exactly one property value of the last intent is
// a RespinModal. The shown-layer count printed here comes before ShowDispatched, and the list
// printed after it comes after that call.
var respinModal = modalIntent.Properties.Values.OfType<RespinModal>().Single();
Console.WriteLine($"sent to the modal host: {modalIntent.Name} with modal {respinModal.Id}, variant {respinModal.WidgetModel.Name}/{respinModal.WidgetModel.Type}; layers shown so far: {layersPresenter.ShownLayers.Count}");
bridge.ShowDispatched();
Console.WriteLine("layers shown: " + string.Join(", ", layersPresenter.ShownLayers));
scheduler.Focus(announcement);
Console.WriteLine($"background tap after focus: {layersPresenter.BackgroundTapEnabled}");
// The body is the button index and the type is the alert type. Here 1 with "Alert" matches the
// model's ALERT_TYPE and points at Yes, index 1 in ALERT_BUTTONS.
bus.SendNotification(ModalPromptAnnouncementValueObject.MODAL_PROMPT_NOTIFICATION, 1, "Alert");
// Last with a predicate throws InvalidOperationException if no BUTTON_TAPPED_NOTIFICATION was
// sent. Its body is the button index and its type is the announcement id.
var tapped = bus.Sent.Last(n => n.Name == ModalPromptAnnouncementValueObject.BUTTON_TAPPED_NOTIFICATION);
Console.WriteLine($"{tapped.Name}: button {tapped.Body} of announcement {tapped.Type}");

Console.WriteLine("== Modal surround");
// The parent name is the one the layers mediator was initialised with.
var surroundConfiguration = new ModalSurroundWidgetConfiguration("ModalLayers");
surroundConfiguration.Initialise(
    new ModalSurroundWidgetCustomisationModel { Title = "News", ViewName = "NewsView", WidgetVariantName = "NewsContent", WidgetVariantType = "Widget", ShowDismissButton = true },
    new Dictionary<string, object> { [StringTable.GetString33()] = "news", [StringTable.GetString36()] = "Today's news" });
// The provider starts hidden. Its "news" matches the value placed in the properties dictionary
// just above.
var visibility = new VisibilityInformationProvider("news", false);
surroundConfiguration.AnnouncementVisibilityProvider = visibility;
Console.WriteLine($"configuration: title '{surroundConfiguration.Title}', view {surroundConfiguration.ViewName}, modal key {surroundConfiguration.ModalKey}, dismiss button {surroundConfiguration.ShowDismissButton}");
var surroundPresenter = new ModalSurroundWidgetPresenter();
var surround = new ModalSurroundWidgetMediator();
surround.Initialise("Surround", surroundConfiguration, surroundPresenter, bus);
Console.WriteLine($"presenter: container {surroundPresenter.Container}, view {surroundPresenter.ViewName}, title '{surroundPresenter.Title}', dismiss button {surroundPresenter.DismissButtonEnabled}");
// Counting before Activate means the later difference gives the number of notifications sent while
// the provider was still hidden.
int sent = bus.Sent.Count;
surround.Activate();
// ToList copies the managers now, so the count after Dispose still sees them even if the container
// is disposed, which clears Items.
var variants = surround.DisposableContainer.Items.OfType<AsyncVariantLifetimeManager>().ToList();
Console.WriteLine($"variants: {variants.Count(v => v.IsActive)} active, {variants.Count(v => v.Lifetime.IsCreated)} created; notifications while hidden: {bus.Sent.Count - sent}");
visibility.SetVisible(true);
// This reads only the most recent notification on the bus, so earlier notifications sent in the
// same step are not shown.
Console.WriteLine($"visible: sent {bus.Sent.Last().Name} for {bus.Sent.Last().Body} with key {bus.Sent.Last().Type}");
visibility.SetVisible(false);
Console.WriteLine($"hidden: sent {bus.Sent.Last().Name} for {bus.Sent.Last().Body} with key {bus.Sent.Last().Type}");
surround.Deactivate();
surround.Dispose();
Console.WriteLine($"deactivated: sent {bus.Sent.Last().Name}; variants active: {variants.Count(v => v.IsActive)}");

Console.WriteLine("== Removal and deactivation");
scheduler.Remove(announcement);
Console.WriteLine("layers hidden: " + string.Join(", ", layersPresenter.HiddenLayers));
layers.Deactivate();
Console.WriteLine($"scheduler handler after deactivation: {(scheduler.Handler == null ? "none" : "set")}");
