/*
 * Tests that the simple announcement result reporter decorator turns modal prompt notifications
 * into button-tapped notifications and announcement outcomes. Each test gets a fresh TestHost with
 * a two-button announcement on layer "layer" and its initialised decorator, drives it with
 * TestHost.Tap, and checks bus traffic and host events.
 */
using System;
using System.Linq;
using Ace.Announcements.Modals.Values;
using Xunit;

namespace Ace.Announcements.Modals.Tests
{
    public class SimpleAnnouncementResultReporterTests
    {
        private readonly TestHost host = new TestHost();
        private readonly SimpleAnnouncement announcement;

        public SimpleAnnouncementResultReporterTests()
        {
            announcement = host.Announcement("layer");
            host.Factory.CreateDecorator(announcement.Model).Initialise();
        }

        private string[] Tapped()
        {
            // Formats each button-tapped notification as body then type; for example, Tap(1)
            // yields "1 " followed by the model's Id.
            return host.Bus.Sent.Where(n => n.Name == ModalPromptAnnouncementValueObject.BUTTON_TAPPED_NOTIFICATION).Select(n => n.Body + " " + n.Type).ToArray();
        }

        [Fact]
        public void ATapReportsTheButtonThenSucceedsThenRunsItsCallback()
        {
            host.Tap(1);
            host.Tap(0);

            Assert.Equal(new[] { "1 " + announcement.Model.Id, "0 " + announcement.Model.Id }, Tapped());
            // Only button 1 has a callback, so tapping it logs success then callback, while button
            // 0 logs success alone.
            Assert.Equal(new object[] { "success layer", "callback layer", "success layer" }, host.Events);
        }

        [Fact]
        public void APromptOfAnotherAlertTypeIsIgnored()
        {
            host.Bus.SendNotification(ModalPromptAnnouncementValueObject.MODAL_PROMPT_NOTIFICATION, 1, "OtherAlert");

            Assert.Empty(Tapped());
            Assert.Empty(host.Events);
        }

        [Fact]
        public void AnIndexPastTheButtonsIsReportedThenThrows()
        {
            Assert.Throws<IndexOutOfRangeException>(() => host.Tap(2));

            // The tapped notification already went out before the throw, so exactly one is
            // recorded and no handler ran.
            Assert.Single(Tapped());
            Assert.Empty(host.Events);
        }
    }
}
