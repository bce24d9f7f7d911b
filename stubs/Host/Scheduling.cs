// Stand-in for the client framework's announcement pipeline: its configuration, its schedulers (which
// pass what the host makes ready, removes or focuses to their handler) and visibility providers (whose
// visibility the host sets).
using System;
using System.Collections.Generic;

namespace Ace.Announcements.Scheduling
{
    public interface IAnnouncementSchedulerHandler
    {
        void OnAnnouncementReady(IAnnouncement announcement);
        void OnAnnouncementRemoved(IAnnouncement announcement);
        void OnAnnouncementFocused(IAnnouncement announcement);
    }

    public interface IAnnouncementScheduler
    {
        void SetHandler(IAnnouncementSchedulerHandler handler);
        void RemoveHandler(IAnnouncementSchedulerHandler handler);
    }

    public interface IAnnouncementSchedulerRegistry
    {
        IAnnouncementScheduler GetPipelineScheduler(string pipelineType);
    }

    public class AnnouncementScheduler : IAnnouncementScheduler
    {
        public IAnnouncementSchedulerHandler Handler { get; private set; }

        public void SetHandler(IAnnouncementSchedulerHandler handler)
        {
            Handler = handler;
        }

        public void RemoveHandler(IAnnouncementSchedulerHandler handler)
        {
            if (Handler == handler)
            {
                Handler = null;
            }
        }

        public void MakeReady(IAnnouncement announcement)
        {
            Handler?.OnAnnouncementReady(announcement);
        }

        public void Remove(IAnnouncement announcement)
        {
            Handler?.OnAnnouncementRemoved(announcement);
        }

        public void Focus(IAnnouncement announcement)
        {
            Handler?.OnAnnouncementFocused(announcement);
        }
    }

    public class AnnouncementSchedulerRegistry : IAnnouncementSchedulerRegistry
    {
        public Dictionary<string, AnnouncementScheduler> Schedulers { get; } = new Dictionary<string, AnnouncementScheduler>();

        public IAnnouncementScheduler GetPipelineScheduler(string pipelineType)
        {
            return Schedulers.GetValueOrDefault(pipelineType);
        }
    }
}

namespace Ace.Announcements.Configuration
{
    public class AnnouncementPipelineConfiguration
    {
        public string PriorityType { get; set; }
    }

    public class AnnouncementPriorityConfiguration
    {
        /// <summary>Rank by priority name.</summary>
        public Dictionary<string, int> Priorities { get; } = new Dictionary<string, int>();
    }

    public interface IAnnouncementConfigurationProxy
    {
        AnnouncementPipelineConfiguration GetPipeline(string pipelineType);
        AnnouncementPriorityConfiguration GetPriority(string priorityType);
    }

    public class AnnouncementConfigurationProxy : IAnnouncementConfigurationProxy
    {
        public Dictionary<string, AnnouncementPipelineConfiguration> Pipelines { get; } = new Dictionary<string, AnnouncementPipelineConfiguration>();
        public Dictionary<string, AnnouncementPriorityConfiguration> PriorityTypes { get; } = new Dictionary<string, AnnouncementPriorityConfiguration>();

        public AnnouncementPipelineConfiguration GetPipeline(string pipelineType)
        {
            return Pipelines.GetValueOrDefault(pipelineType);
        }

        public AnnouncementPriorityConfiguration GetPriority(string priorityType)
        {
            return PriorityTypes.GetValueOrDefault(priorityType);
        }
    }
}

namespace Ace.Announcements.Visibility
{
    public interface IVisibilityInformationProvider
    {
        bool IsVisible { get; }
        void SubscribeToVisibilityChanges(Action<string, bool> handler);
        void UnsubscribeFromVisibilityChanges(Action<string, bool> handler);
    }

    /// <summary>Tells its subscribers its id and each visibility the host sets.</summary>
    public class VisibilityInformationProvider : IVisibilityInformationProvider
    {
        private readonly string id;
        private Action<string, bool> subscribers;

        public VisibilityInformationProvider(string id, bool isVisible)
        {
            this.id = id;
            IsVisible = isVisible;
        }

        public bool IsVisible { get; private set; }

        public void SetVisible(bool isVisible)
        {
            IsVisible = isVisible;
            subscribers?.Invoke(id, isVisible);
        }

        public void SubscribeToVisibilityChanges(Action<string, bool> handler)
        {
            subscribers += handler;
        }

        public void UnsubscribeFromVisibilityChanges(Action<string, bool> handler)
        {
            subscribers -= handler;
        }
    }
}
