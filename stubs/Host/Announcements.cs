// Stand-in for the client framework's announcement types: the model and its context, the announcement
// and its layer, and the factory that makes the decorator the host registered for a model's kind.
using System;
using System.Collections.Generic;
using Ace.Announcements.Completion;
using Ace.Announcements.Decorators;
using Ace.Announcements.Model;
using Ace.Announcements.Visibility;
using Ace.Core.Notifications;
using Ace.Foundations.Decorations;

namespace Ace.Announcements
{
    public interface IAnnouncement
    {
        AnnouncementModel Model { get; }
    }
}

namespace Ace.Announcements.Completion
{
    public delegate void AnnouncementCompletionDelegate(object result);

    public class AnnouncementContext
    {
        public AnnouncementCompletionDelegate SuccessHandler { get; set; }
        public AnnouncementCompletionDelegate ErrorHandler { get; set; }

        public void ReportSuccess(object result)
        {
            SuccessHandler?.Invoke(result);
        }

        public void ReportError(object error)
        {
            ErrorHandler?.Invoke(error);
        }
    }
}

namespace Ace.Announcements.Model
{
    public class AnnouncementModel
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        /// <summary>The name of the announcement's kind.</summary>
        public string Name { get; set; }
        public string Priority { get; set; }
        public AnnouncementProperties Properties { get; } = new AnnouncementProperties();
        public AnnouncementContext AnnouncementContext { get; } = new AnnouncementContext();
        public Action OnAnnouncementShown { get; set; }
        public IVisibilityInformationProvider VisibilityInformationProvider { get; set; }
    }

    public class AnnouncementProperties : Dictionary<string, object>
    {
        public IDictionary<string, object> ToDictionary()
        {
            return new Dictionary<string, object>(this);
        }
    }

    public interface IAnnouncementFactory
    {
        AbstractAnnouncementDecorator CreateDecorator(AnnouncementModel model);
    }

    public class AnnouncementFactory : IAnnouncementFactory
    {
        private readonly Dictionary<string, Func<AbstractAnnouncementDecorator>> decorators = new Dictionary<string, Func<AbstractAnnouncementDecorator>>();

        public void RegisterDecorator(string kind, Func<AbstractAnnouncementDecorator> create)
        {
            decorators[kind] = create;
        }

        /// <summary>Null when no decorator is registered for the model's kind.</summary>
        public AbstractAnnouncementDecorator CreateDecorator(AnnouncementModel model)
        {
            if (model.Name == null || !decorators.TryGetValue(model.Name, out var create))
            {
                return null;
            }
            var decorator = create();
            decorator.Model = model;
            return decorator;
        }
    }
}

namespace Ace.Announcements.Widget
{
    public class AnnouncementLayer
    {
        public AnnouncementLayer(string priority, string name)
        {
            Priority = priority;
            Name = name;
        }

        public string Priority { get; }
        public string Name { get; }
    }

    public class WidgetVariantAnnouncement : IAnnouncement
    {
        public AnnouncementModel Model { get; set; }
        /// <summary>The priority key of the layer it shows on.</summary>
        public string Layer { get; set; }
        public string WidgetVariantName { get; set; }
        public string WidgetVariantType { get; set; }
    }
}

namespace Ace.Foundations.Decorations
{
    public interface IDecorator : IDisposable
    {
        void Initialise();
    }
}

namespace Ace.Announcements.Decorators
{
    public abstract class AbstractAnnouncementDecorator : IDecorator
    {
        private readonly NotificationMap notifications;

        protected AbstractAnnouncementDecorator(INotificationObserverRegistry notificationObserverRegistry)
        {
            notifications = new NotificationMap(notificationObserverRegistry);
        }

        public AnnouncementModel Model { get; set; }

        public abstract void Initialise();

        protected void AddNotification(string name, Action<INotification> handler)
        {
            notifications.Add(name, handler);
        }

        protected void ReportSuccess(object result)
        {
            Model.AnnouncementContext.ReportSuccess(result);
        }

        public virtual void Dispose()
        {
            notifications.Clear();
        }
    }
}
