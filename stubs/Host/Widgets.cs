// Stand-in for the client framework's widget base classes. The host makes a configuration and
// initialises it, then initialises, activates, deactivates and disposes the widget's mediator.
using System;
using System.Collections.Generic;
using Ace.Core.Lifetime;
using Ace.Core.Notifications;
using Ace.Widgets.Configuration;

namespace Ace.Widgets.Configuration
{
    public abstract class WidgetConfiguration
    {
        protected string mediatorType;
        protected string presenterType;

        protected WidgetConfiguration(string parentName)
        {
            ParentName = parentName;
        }

        public string ParentName { get; }
        protected virtual string WidgetName => GetType().Name;
        public object CustomisationModel { get; private set; }
        public Dictionary<string, object> ActionProperties { get; private set; }

        /// <summary>The host's call, with the widget's customisation model and action properties.</summary>
        public void Initialise(object customisationModel, Dictionary<string, object> actionProperties)
        {
            CustomisationModel = customisationModel;
            ActionProperties = actionProperties ?? new Dictionary<string, object>();
            OnInitialise();
        }

        protected virtual void OnInitialise()
        {
        }
    }
}

namespace Ace.Widgets.Mediators
{
    public abstract class WidgetMediator : IDisposable
    {
        private NotificationBus bus;
        private NotificationMap notifications;

        protected object viewComponent;

        public string WidgetId { get; private set; }
        protected WidgetConfiguration ConfigurationData { get; private set; }
        public DisposableContainer DisposableContainer { get; } = new DisposableContainer();

        /// <summary>The host's call: hands the widget its id, configuration, presenter and bus.</summary>
        public void Initialise(string widgetId, WidgetConfiguration configuration, object presenter, NotificationBus bus)
        {
            WidgetId = widgetId;
            ConfigurationData = configuration;
            viewComponent = presenter;
            this.bus = bus;
            notifications = new NotificationMap(bus);
            SetNotificationMap();
            OnInitialise();
        }

        public void Activate()
        {
            OnActivate();
        }

        public void Deactivate()
        {
            OnDeactivate();
        }

        public virtual void Dispose()
        {
            notifications?.Clear();
            DisposableContainer.Dispose();
        }

        protected virtual void SetNotificationMap()
        {
        }

        protected virtual void OnInitialise()
        {
        }

        protected virtual void OnActivate()
        {
        }

        protected virtual void OnDeactivate()
        {
        }

        protected void AddNotification(string name, Action<INotification> handler)
        {
            notifications.Add(name, handler);
        }

        protected void SendNotification(string name, object body, string type)
        {
            bus.SendNotification(name, body, type);
        }
    }
}
