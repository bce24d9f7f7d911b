/*
 * Runs the modal announcements mediator against a TestHost. The host's scheduler makes
 * announcements ready, removes them or focuses them, and its intent bridge records each dispatched
 * intent. When ShowDispatched is called, the bridge answers every pending intent, which is what
 * makes a modal count as shown. The layers presenter records each layer and each piece of content
 * shown or hidden, and host.Events lists what the announcements reported, as "kind key" strings in
 * order.
 */
using System.Linq;
using Ace.Announcements.Modals.Values;
using Ace.Announcements.Visibility;
using Ace.Resources;
using Ace.Widgets.Respin;
using Xunit;

namespace Ace.Announcements.Modals.Tests
{
    public class ModalAnnouncementsWidgetMediatorTests
    {
        /// <summary>
        /// The three layer keys, in layer order, as the first test confirms. Each announcement is
        /// created with one of them, and the dispatched modal carries that key back as its
        /// OverridePriority.
        /// </summary>
        private static readonly string L25 = StringTable.GetString25(), L26 = StringTable.GetString26(), L27 = StringTable.GetString27();
        private readonly TestHost host = new TestHost();

        /// <summary>
        /// Every announcement is made ready before any intent is answered, so all of them are
        /// dispatched first and then shown in dispatch order. A test that must inspect an intent
        /// before it is answered calls MakeReady itself instead.
        /// </summary>
        private void Show(params SimpleAnnouncement[] announcements)
        {
            foreach (var announcement in announcements)
            {
                host.Scheduler.MakeReady(announcement);
            }
            host.Bridge.ShowDispatched();
        }

        [Fact]
        public void AReadyAnnouncementGoesToTheHostShowsInItsLayerAndIsRemoved()
        {
            host.ActivateLayers();
            var separator = StringTable.GetString30();
            // Each layer name is "Layers", the separator and one key, so the presenter gets
            // exactly three layers in key order.
            Assert.Equal(new[] { L25, L26, L27 }.Select(key => "Layers" + separator + key), host.LayersPresenter.Layers.Select(layer => layer.Name));
            var announcement = host.Announcement(L26, backgroundTap: true);

            // Making the announcement ready only dispatches an intent; no layer is shown until the
            // bridge answers it.
            host.Scheduler.MakeReady(announcement);

            var intent = Assert.Single(host.Bridge.Dispatched);
            Assert.Equal(StringTable.GetString28(), intent.Name);
            // The modal rides in the intent's properties. Its Id is the announcement model's id as
            // text, its priority is the layer key, and its widget model comes from the
            // announcement's variant name and type.
            var modal = (RespinModal)intent.Properties[StringTable.GetString29()];
            Assert.Equal((announcement.Model.Id.ToString(), L26, "Prompt", "Widget", true), (modal.Id, modal.OverridePriority, modal.WidgetModel.Name, modal.WidgetModel.Type, modal.BackgroundTapEnabled));
            Assert.Equal(TestHost.ALERT, modal.WidgetProperties[ModalPromptAnnouncementValueObject.ALERT_TYPE]);
            Assert.Empty(host.LayersPresenter.ShownLayers);

            // Answering the intent runs the modal's OnActivated, and only then is layer L26 shown
            // and "shown" recorded.
            host.Bridge.ShowDispatched();
            host.Tap(1);

            Assert.Equal(new[] { L26 }, host.LayersPresenter.ShownLayers);
            // After the tap the announcement reports success and then its callback, in that order,
            // each tagged with its key.
            Assert.Equal(new[] { "shown " + L26, "success " + L26, "callback " + L26 }, host.Events);

            // Once removed, the layer is hidden, and a second tap adds nothing, so the count stays
            // at the three events above.
            host.Scheduler.Remove(announcement);
            host.Tap(1);

            Assert.Equal(new[] { L26 }, host.LayersPresenter.HiddenLayers);
            Assert.Equal(3, host.Events.Count);
        }

        [Fact]
        public void InvalidAndDuplicateAnnouncementsReportAWidgetErrorAndAnUnknownPipelineGivesNoLayers()
        {
            host.ActivateLayers();
            var noName = host.Announcement(L25);
            noName.WidgetVariantName = null;
            var noType = host.Announcement(L26);
            noType.WidgetVariantType = "";
            var duplicate = host.Announcement(L27);

            // Trace: the empty key, the missing variant name (L25), the empty variant type (L26)
            // and the second copy of the L27 announcement each report a WidgetError as soon as
            // they are made ready. Only the first L27 announcement is dispatched, and it is shown
            // after all of them when the bridge answers.
            Show(host.Announcement(""), noName, noType, duplicate, duplicate);

            Assert.Single(host.Bridge.Dispatched);
            Assert.Equal(new[] { "WidgetError ", "WidgetError " + L25, "WidgetError " + L26, "WidgetError " + L27, "shown " + L27 }, host.Events);

            // A fresh host with a pipeline the configuration lacks still gets its layers created,
            // but as an empty array rather than none, since Assert.Empty would throw on null.
            var unknown = new TestHost();
            unknown.ActivateLayers("Unknown");
            Assert.Empty(unknown.LayersPresenter.Layers);
        }

        [Fact]
        public void ADismissalClosesTheModalAndReportsOnlyTheFirstOccupiedLayer()
        {
            host.ActivateLayers();
            Show(host.Announcement(L26), host.Announcement(L27));

            // With L26 and L27 both shown, the dismiss notification makes the mediator dispatch
            // one more intent. It reports DismissedModal only for L26, the lowest occupied layer,
            // and nothing for L27.
            host.Bus.SendNotification(StringTable.GetString23(), null, null);

            Assert.Equal(StringTable.GetString24(), host.Bridge.Dispatched.Last().Name);
            Assert.Equal(new[] { "shown " + L26, "shown " + L27, "DismissedModal " + L26 }, host.Events);
        }

        [Fact]
        public void ContentFollowsTheAnnouncementsVisibilityUntilItIsRemoved()
        {
            host.ActivateLayers();
            var announcement = host.Announcement(L25);
            // The provider starts hidden, so the layer is shown with its content hidden instead of
            // through ShowLayer.
            var visibility = new VisibilityInformationProvider(L25, false);
            announcement.Model.VisibilityInformationProvider = visibility;
            Show(announcement);

            // Becoming visible shows the content once and becoming hidden hides it once. After
            // removal the mediator no longer follows the provider, so the last SetVisible(true)
            // adds nothing.
            visibility.SetVisible(true);
            visibility.SetVisible(false);
            host.Scheduler.Remove(announcement);
            visibility.SetVisible(true);

            Assert.Equal(new[] { L25 }, host.LayersPresenter.LayersShownWithHiddenContent);
            Assert.Empty(host.LayersPresenter.ShownLayers);
            Assert.Equal(new[] { L25 }, host.LayersPresenter.ContentShown);
            Assert.Equal(new[] { L25 }, host.LayersPresenter.ContentHidden);
        }

        [Fact]
        public void FocusSetsTheBackgroundTapOnlyOnTheMaskedLayer()
        {
            host.ActivateLayers();
            var lower = host.Announcement(L26, backgroundTap: true);
            var masked = host.Announcement(L27, backgroundTap: true);
            Show(lower, masked);

            // Focusing L26, which is not the last layer shown, leaves the background tap never
            // set, hence null. Focusing L27, the layer shown last, sets it from that announcement.
            host.Scheduler.Focus(lower);
            Assert.Null(host.LayersPresenter.BackgroundTapEnabled);

            host.Scheduler.Focus(masked);
            Assert.True(host.LayersPresenter.BackgroundTapEnabled);
        }

        [Fact]
        public void DeactivationRemovesTheHandlerAndDisposesTheShownAnnouncements()
        {
            var mediator = host.ActivateLayers();
            Show(host.Announcement(L25));

            // Deactivation clears the scheduler's handler, which the stub clears only when it is
            // the handler that was set. The later tap reports nothing, so no shown announcement
            // reacts any more.
            mediator.Deactivate();
            host.Tap(1);

            Assert.Null(host.Scheduler.Handler);
            Assert.Equal(new[] { "shown " + L25 }, host.Events);
        }
    }
}
