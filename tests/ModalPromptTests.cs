/*
 * Checks ModalPromptManager, taken from a TestHost, which builds a Modal through a fluent builder
 * and shows it as one dialog intent on the host's bridge. The dialog rides in the intent under
 * INTENT_MODALPROMPT_PROPERTIES. When the bridge answers the intent, it stores a promise under the
 * key these tests read, INTENT_MODAL_PROMPTPROMISE, and runs the intent's completion action.
 * Whether that promise is resolved shows how the manager treats a cancellation token. The
 * manager's OnShow and OnHide events are driven by notifications sent on the host's bus.
 */
using System;
using System.Collections.Generic;
using Ace.Announcements.Completion;
using Ace.Announcements.Modals.ModalPrompt;
using Ace.Announcements.Modals.Values;
using Ace.Announcements.Visibility;
using Ace.Tasking.Cancellation;
using Ace.Variants.Lifetime;
using RespinBridge;
using Xunit;

namespace Ace.Announcements.Modals.Tests
{
    public class ModalPromptTests
    {
        private readonly TestHost host = new TestHost();
        private readonly ModalPromptManager manager;

        public ModalPromptTests()
        {
            manager = host.CreatePromptManager();
        }

        /// <summary>
        /// Asserts that exactly one intent was dispatched and that it is the dialog intent.
        /// </summary>
        private RespinDialog ShownDialog()
        {
            var intent = Assert.Single(host.Bridge.Dispatched);
            Assert.Equal(ModalPromptManagerValueObject.MODAL_INTENT, intent.Name);
            return (RespinDialog)intent.Properties[ModalPromptManagerValueObject.INTENT_MODALPROMPT_PROPERTIES];
        }

        /// <summary>
        /// The promise only exists once the bridge has answered, and the stub adds it only to an
        /// intent that has a CompletionAction. Reading it without a throw therefore shows that the
        /// manager set one.
        /// </summary>
        private RespinPromiseAction<RespinDialogResult> ShownPromise()
        {
            host.Bridge.ShowDispatched();
            return (RespinPromiseAction<RespinDialogResult>)host.Bridge.Dispatched[0].Properties[ModalPromptManagerValueObject.INTENT_MODAL_PROMPTPROMISE];
        }

        [Fact]
        public void BuildsAModalAndShowsItAsOneDialogIntent()
        {
            Action install = () => { };
            AnnouncementCompletionDelegate success = r => { }, error = r => { };
            var inner = new VariantLifetimeManagerConfiguration { Name = "Inner", Type = "Widget" };
            var footer = new VariantLifetimeManagerConfiguration { Name = "Footer", Type = "Widget" };
            var innerProperties = new Dictionary<string, object> { ["a"] = 1 };
            var footerProperties = new Dictionary<string, object> { ["b"] = 2 };
            var visibility = new VisibilityInformationProvider("v", true);
            // Every builder option is set, so each one can be matched to its dialog field below.
            var builder = manager.GetModalBuilder()
                .WithTitle("Title").WithMessage("Message").WithName("Name").WithTheme("Theme")
                .WithInnerWidget(inner, "innerClass").WithInnerWidgetProperties(innerProperties)
                .WithFooterWidget(footer, "footerClass").WithFooterWidgetProperties(footerProperties)
                .ShowClose().EnableBackgroundTap().OverridePriority(ModalAnnouncementsPrioritiesValueObject.Critical)
                .WithSuccessHandler(success).WithErrorHandler(error).WithVisibilityManager(visibility)
                .WithButton("Later", "secondary").WithCallbackButton("Install", "primary", install);
            Modal modal = builder.Build();

            // Each Build call gives a new ModalId, even from the same builder.
            Assert.NotEqual(modal.ModalId, builder.Build().ModalId);
            // The visibility manager stays on the Modal; the dialog has no field for it.
            Assert.Same(visibility, modal.VisibilityInformationProvider);

            manager.ShowModal(modal);

            var dialog = ShownDialog();
            Assert.Equal(modal.ModalId, dialog.Id);
            Assert.Equal(("Theme", "Name", "Title", "Message"), (dialog.Theme, dialog.Name, dialog.Title, dialog.Message));
            Assert.Equal(2, dialog.Buttons.Length);
            // WithButton leaves the callback null, while WithCallbackButton carries the given
            // action. The buttons keep the order in which they were added.
            Assert.Equal(("Later", "secondary", (Action)null), (dialog.Buttons[0].Text, dialog.Buttons[0].Type, dialog.Buttons[0].ButtonTappedCallback));
            Assert.Equal(("Install", "primary", install), (dialog.Buttons[1].Text, dialog.Buttons[1].Type, dialog.Buttons[1].ButtonTappedCallback));
            // The Critical priority value reaches the dialog as the string "Critical".
            Assert.Equal((success, error, "Critical"), (dialog.SuccessHandler, dialog.ErrorHandler, dialog.OverridePriority));
            Assert.True(dialog.ShowClose && dialog.BackgroundTapEnabled);
            Assert.Equal((inner, "innerClass", innerProperties), (dialog.InnerWidgetModel, dialog.InnerWidgetClass, dialog.InnerWidgetProperties));
            Assert.Equal((footer, "footerClass", footerProperties), (dialog.FooterWidgetModel, dialog.FooterWidgetClass, dialog.FooterWidgetProperties));
        }

        [Fact]
        public void ANullModalSendsNothingAndAModalWithNoButtonsKeepsThemNull()
        {
            // A null modal is ignored without a throw and dispatches nothing.
            manager.ShowModal(null);
            Assert.Empty(host.Bridge.Dispatched);

            manager.ShowModal(manager.GetModalBuilder().WithTitle("Title").Build());
            // A modal built with no buttons yields null Buttons, not an empty array.
            Assert.Null(ShownDialog().Buttons);
        }

        [Fact]
        public void CancellingTheTokenResolvesTheShownPromise()
        {
            var source = new CancellationTokenSource();
            manager.ShowModalWithCancellation(manager.GetModalBuilder().Build(), source.Token);
            var promise = ShownPromise();
            // The promise stays unresolved until the token is cancelled; the cancellation itself
            // then resolves it.
            Assert.False(promise.IsResolved);

            source.Cancel();

            Assert.True(promise.IsResolved);
        }

        [Fact]
        public void AnAlreadyCancelledTokenResolvesAtOnceAndPlainShowNever()
        {
            var source = new CancellationTokenSource();
            source.Cancel();
            manager.ShowModalWithCancellation(manager.GetModalBuilder().Build(), source.Token);
            // Registering on a token that is already cancelled runs the callback at once, so the
            // promise is resolved by the time the test first sees it.
            Assert.True(ShownPromise().IsResolved);

            var plain = new TestHost();
            // ShowModal with no token never resolves the promise, even after it is answered. The
            // modal comes from the other manager's builder and is accepted all the same.
            plain.CreatePromptManager().ShowModal(manager.GetModalBuilder().Build());
            plain.Bridge.ShowDispatched();
            Assert.False(((RespinPromiseAction<RespinDialogResult>)plain.Bridge.Dispatched[0].Properties[ModalPromptManagerValueObject.INTENT_MODAL_PROMPTPROMISE]).IsResolved);
        }

        [Fact]
        public void ShowAndHideNotificationsRaiseTheEventsWithTheWidgetId()
        {
            var seen = new List<string>();
            Action<string> onShow = id => seen.Add("show " + id);
            manager.OnShow += onShow;
            manager.OnHide += id => seen.Add("hide " + id);

            // Trace: show and hide with body "Prompt" add two entries. A show with an empty body
            // and the dialog intent's own notification add none, and the show sent after onShow is
            // removed adds none. That leaves exactly two entries.
            host.Bus.SendNotification(ModalPromptManagerValueObject.ON_SHOW_NOTIFICATION, "Prompt", null);
            host.Bus.SendNotification(ModalPromptManagerValueObject.ON_HIDE_NOTIFICATION, "Prompt", null);
            host.Bus.SendNotification(ModalPromptManagerValueObject.ON_SHOW_NOTIFICATION, "", null);
            host.Bus.SendNotification(ModalPromptManagerValueObject.MODAL_INTENT, "Prompt", null);
            manager.OnShow -= onShow;
            host.Bus.SendNotification(ModalPromptManagerValueObject.ON_SHOW_NOTIFICATION, "Prompt", null);

            Assert.Equal(new[] { "show Prompt", "hide Prompt" }, seen);
        }
    }
}
