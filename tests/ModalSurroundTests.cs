/*
 * Checks the modal surround widget. Its configuration reads a customisation model, and action
 * properties can override its values. Its mediator, once initialised, sets up the presenter and
 * adds content variants to its DisposableContainer. It then sends a request or dismiss
 * notification, whose body is the widget id and whose type is the modal key, on activation,
 * deactivation, visibility changes and matching dismiss requests. host.Bus.Sent records every
 * notification on the bus, including those the tests send themselves.
 */
using System.Collections.Generic;
using System.Linq;
using Ace.Announcements.Modals.Widget;
using Ace.Announcements.Visibility;
using Ace.Resources;
using Ace.Variants.Builders;
using Xunit;

namespace Ace.Announcements.Modals.Tests
{
    public class ModalSurroundTests
    {
        private readonly TestHost host = new TestHost();

        private static ModalSurroundWidgetCustomisationModel Model()
        {
            return new ModalSurroundWidgetCustomisationModel { Title = "Title", ViewName = "View", WidgetVariantName = "Content", WidgetVariantType = "Widget", ShowDismissButton = true };
        }

        private static ModalSurroundWidgetConfiguration Configure(ModalSurroundWidgetCustomisationModel model, Dictionary<string, object> actionProperties = null)
        {
            var configuration = new ModalSurroundWidgetConfiguration("Parent");
            // By default the action properties give only the modal key, "key", so the other values
            // come from the model.
            configuration.Initialise(model, actionProperties ?? new Dictionary<string, object> { [StringTable.GetString33()] = "key" });
            return configuration;
        }

        private ModalSurroundWidgetMediator Initialise(ModalSurroundWidgetConfiguration configuration, ModalSurroundWidgetPresenter presenter)
        {
            var mediator = new ModalSurroundWidgetMediator();
            mediator.Initialise("Surround", configuration, presenter, host.Bus);
            return mediator;
        }

        private string LastSent()
        {
            var notification = host.Bus.Sent.LastOrDefault();
            return notification == null ? null : $"{notification.Name} {notification.Body} {notification.Type}";
        }

        [Fact]
        public void TheConfigurationTakesTheModelsValuesEachOverriddenByItsActionProperty()
        {
            var model = new ModalSurroundWidgetCustomisationModel { Title = "Title", ViewName = "View", HideTitle = true, HideTitleBar = true, WidgetVariantName = "Content", WidgetVariantType = "Widget" };
            // With no action properties every value comes from the model. ShowDismissButton stays
            // false because the model leaves it unset, and ModalKey stays null.
            var fromModel = Configure(model, new Dictionary<string, object>());
            Assert.Equal(("Title", "View", false, true, true, "Content", "Widget", (string)null),
                (fromModel.Title, fromModel.ViewName, fromModel.ShowDismissButton, fromModel.HideTitle, fromModel.HideTitleBar, fromModel.WidgetVariantName, fromModel.WidgetVariantType, fromModel.ModalKey));

            // Values under the action property keys replace the model's dismiss flag, view name
            // and title, and the first key gives ModalKey.
            var overridden = Configure(model, new Dictionary<string, object>
            {
                [StringTable.GetString33()] = "key", [StringTable.GetString34()] = true, [StringTable.GetString35()] = "OtherView", [StringTable.GetString36()] = "OtherTitle",
            });
            Assert.Equal(("OtherTitle", "OtherView", true, "key"), (overridden.Title, overridden.ViewName, overridden.ShowDismissButton, overridden.ModalKey));

            // With a null model everything is null or false. ModalKey also stays null, even though
            // Configure still passes the key action property.
            var defaults = Configure(null);
            Assert.Equal(((string)null, (string)null, false, (string)null), (defaults.Title, defaults.ViewName, defaults.ShowDismissButton, defaults.ModalKey));
        }

        [Fact]
        public void TheSurroundFramesItsContentRequestsItOnActivationAndDismissesItOnDeactivation()
        {
            var presenter = new ModalSurroundWidgetPresenter();
            var mediator = Initialise(Configure(Model()), presenter);
            // The content container key is the widget id followed by a fixed suffix, and
            // initialisation alone creates it on the presenter.
            var container = "Surround" + StringTable.GetString37();
            Assert.Equal((container, "View", "Title", true), (presenter.Container, presenter.ViewName, presenter.Title, presenter.DismissButtonEnabled));
            var variants = mediator.DisposableContainer.Items.OfType<AsyncVariantLifetimeManager>().ToList();
            // Initialisation builds two content variants, both for the model's variant name and
            // type in that container.
            Assert.Equal(2, variants.Count(v => v.Model.VariantName == "Content" && v.Model.VariantType == "Widget" && v.Model.WidgetContainerKey == container));

            mediator.Activate();

            Assert.All(variants, v => Assert.True(v.IsActive && v.Lifetime.IsCreated));
            // With no visibility provider, the request goes out as soon as the mediator is
            // activated, e.g. name, "Surround", "key".
            Assert.Equal($"{StringTable.GetString39()} Surround key", LastSent());

            mediator.Deactivate();

            // Deactivation sends the dismiss notification and deactivates both variants.
            Assert.Equal($"{StringTable.GetString40()} Surround key", LastSent());
            Assert.All(variants, v => Assert.False(v.IsActive));
        }

        [Fact]
        public void HideTitleBarWinsOverHideTitleAndEitherLeavesTheTitleUnset()
        {
            var model = Model();
            model.HideTitleBar = model.HideTitle = true;
            var both = new ModalSurroundWidgetPresenter();
            // Each presenter records its settings at Initialise, so changing the model afterwards
            // does not change what the first presenter recorded.
            Initialise(Configure(model), both);
            model.HideTitleBar = false;
            var titleOnly = new ModalSurroundWidgetPresenter();
            Initialise(Configure(model), titleOnly);

            // When both flags are set, only the title bar is hidden. Either flag keeps SetTitle
            // from being called, so Title stays null.
            Assert.Equal((true, false, (string)null), (both.TitleBarHidden, both.TitleHidden, both.Title));
            Assert.Equal((false, true, (string)null), (titleOnly.TitleBarHidden, titleOnly.TitleHidden, titleOnly.Title));
        }

        [Fact]
        public void AHiddenProviderDefersTheRequestUntilVisibleAndDismissesWhenHiddenUntilDisposed()
        {
            var configuration = Configure(Model());
            var visibility = new VisibilityInformationProvider("news", false);
            configuration.AnnouncementVisibilityProvider = visibility;
            var mediator = Initialise(configuration, new ModalSurroundWidgetPresenter());

            // While the provider is hidden, activation sends nothing. The request waits until the
            // provider becomes visible, and hiding it again sends the dismissal.
            mediator.Activate();
            Assert.Null(LastSent());
            visibility.SetVisible(true);
            Assert.Equal($"{StringTable.GetString39()} Surround key", LastSent());
            visibility.SetVisible(false);
            Assert.Equal($"{StringTable.GetString40()} Surround key", LastSent());

            // Deactivation and the SetVisible(true) after it add one notification between them,
            // for three in all.
            mediator.Deactivate();
            visibility.SetVisible(true);
            Assert.Equal(3, host.Bus.Sent.Count);

            // Activating again while the provider is visible, then hiding it, adds two more, for
            // five.
            mediator.Activate();
            visibility.SetVisible(false);
            Assert.Equal(5, host.Bus.Sent.Count);

            // After disposal the mediator no longer follows the provider, so the count stays at
            // five.
            mediator.Dispose();
            visibility.SetVisible(true);
            Assert.Equal(5, host.Bus.Sent.Count);
        }

        [Fact]
        public void ADismissRequestWithThisModalKeyDismissesTheContent()
        {
            var presenter = new ModalSurroundWidgetPresenter();
            Initialise(Configure(Model()), presenter);

            // Sent holds only the test's own request, which shows both that initialisation sent
            // nothing and that a dismiss request with another key is ignored.
            host.Bus.SendNotification(StringTable.GetString38(), "other", null);
            Assert.Single(host.Bus.Sent);

            // A dismiss request with the modal's key makes the mediator send the dismissal, and
            // the presenter's title is left as it was.
            host.Bus.SendNotification(StringTable.GetString38(), "key", null);
            Assert.Equal($"{StringTable.GetString40()} Surround key", LastSent());
            Assert.Equal("Title", presenter.Title);
        }
    }
}
