// Stand-in for the client framework's notification bus: each notification sent reaches the observers
// registered for its name.
using System;
using System.Collections.Generic;

namespace Ace.Core.Notifications
{
    public interface INotification
    {
        string Name { get; }
        object Body { get; }
        string Type { get; }
    }

    public interface INotifier
    {
        void SendNotification(string name, object body, string type);
    }

    public interface INotificationObserver
    {
        void ObserveNotification(INotification notification);
    }

    public interface INotificationObserverRegistry
    {
        void Register(string name, INotificationObserver observer);
        void Unregister(string name, INotificationObserver observer);
    }

    public class Notification : INotification
    {
        public Notification(string name, object body, string type)
        {
            Name = name;
            Body = body;
            Type = type;
        }

        public string Name { get; }
        public object Body { get; }
        public string Type { get; }
    }

    public class NotificationBus : INotifier, INotificationObserverRegistry
    {
        private readonly Dictionary<string, List<INotificationObserver>> observers = new Dictionary<string, List<INotificationObserver>>();

        /// <summary>Every notification sent, in order, for the host to read.</summary>
        public List<INotification> Sent { get; } = new List<INotification>();

        public void Register(string name, INotificationObserver observer)
        {
            if (!observers.TryGetValue(name, out var list))
            {
                observers[name] = list = new List<INotificationObserver>();
            }
            list.Add(observer);
        }

        public void Unregister(string name, INotificationObserver observer)
        {
            if (observers.TryGetValue(name, out var list))
            {
                list.Remove(observer);
            }
        }

        public void SendNotification(string name, object body, string type)
        {
            var notification = new Notification(name, body, type);
            Sent.Add(notification);
            if (observers.TryGetValue(name, out var list))
            {
                foreach (var observer in list.ToArray())
                {
                    observer.ObserveNotification(notification);
                }
            }
        }
    }

    /// <summary>Handlers by notification name, registered on the bus as one observer; Clear drops them all.</summary>
    public class NotificationMap : INotificationObserver
    {
        private readonly INotificationObserverRegistry registry;
        private readonly Dictionary<string, Action<INotification>> handlers = new Dictionary<string, Action<INotification>>();

        public NotificationMap(INotificationObserverRegistry registry)
        {
            this.registry = registry;
        }

        public void Add(string name, Action<INotification> handler)
        {
            if (!handlers.ContainsKey(name))
            {
                registry.Register(name, this);
            }
            handlers[name] = handler;
        }

        public void ObserveNotification(INotification notification)
        {
            if (handlers.TryGetValue(notification.Name, out var handler))
            {
                handler(notification);
            }
        }

        public void Clear()
        {
            foreach (var name in handlers.Keys)
            {
                registry.Unregister(name, this);
            }
            handlers.Clear();
        }
    }
}
