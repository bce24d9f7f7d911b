// Stand-in for the modal host and its intent bridge. The bridge keeps each intent it is handed; when the
// host's part calls ShowDispatched (the real host answers once a modal is on screen), it answers each as
// the modal host does: it runs the OnActivated of a RespinModal that the intent carries, and puts a
// promise into an intent with a CompletionAction, under the key it was given, then runs that action.
using System;
using System.Collections.Generic;
using Ace.ActionsIntents.Intents;
using Ace.Announcements.Completion;
using Ace.Variants.Lifetime;
using RespinBridge;

namespace RespinBridge
{
    public class RespinDialogButton
    {
        public string Text { get; set; }
        public string Type { get; set; }
        public Action ButtonTappedCallback { get; set; }
    }

    public class RespinDialog
    {
        public string Id { get; set; }
        public string Theme { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public RespinDialogButton[] Buttons { get; set; }
        public bool DisableTracking { get; set; }
        public AnnouncementCompletionDelegate SuccessHandler { get; set; }
        public AnnouncementCompletionDelegate ErrorHandler { get; set; }
        public string OverridePriority { get; set; }
        public bool ShowClose { get; set; }
        public bool BackgroundTapEnabled { get; set; }
        public VariantLifetimeManagerConfiguration InnerWidgetModel { get; set; }
        public Dictionary<string, object> InnerWidgetProperties { get; set; }
        public string InnerWidgetClass { get; set; }
        public VariantLifetimeManagerConfiguration FooterWidgetModel { get; set; }
        public Dictionary<string, object> FooterWidgetProperties { get; set; }
        public string FooterWidgetClass { get; set; }
    }

    public class RespinDialogResult
    {
    }

    public interface IRespinPromiseAction<T>
    {
        void Resolve();
    }

    public class RespinPromiseAction<T> : IRespinPromiseAction<T>
    {
        public bool IsResolved { get; private set; }

        public void Resolve()
        {
            IsResolved = true;
        }
    }
}

namespace Ace.Widgets.Respin
{
    public class RespinModal
    {
        public string Id { get; set; }
        public string OverridePriority { get; set; }
        public VariantLifetimeManagerConfiguration WidgetModel { get; set; }
        public Dictionary<string, object> WidgetProperties { get; set; }
        public bool BackgroundTapEnabled { get; set; }
        public AnnouncementCompletionDelegate SuccessHandler { get; set; }
        public AnnouncementCompletionDelegate ErrorHandler { get; set; }
        public Action OnActivated { get; set; }
    }

    public interface IRespinIntentBridgeFacade
    {
        void DispatchIntent(IntentModel intent);
    }

    public class RespinIntentBridge : IRespinIntentBridgeFacade
    {
        private readonly string promiseKey;
        private readonly List<IntentModel> unanswered = new List<IntentModel>();

        /// <param name="promiseKey">The property key under which the module reads a shown intent's promise.</param>
        public RespinIntentBridge(string promiseKey)
        {
            this.promiseKey = promiseKey;
        }

        /// <summary>Every intent handed over, in order.</summary>
        public List<IntentModel> Dispatched { get; } = new List<IntentModel>();

        public void DispatchIntent(IntentModel intent)
        {
            Dispatched.Add(intent);
            unanswered.Add(intent);
        }

        public void ShowDispatched()
        {
            var intents = unanswered.ToArray();
            unanswered.Clear();
            foreach (var intent in intents)
            {
                foreach (var value in intent.Properties.Values)
                {
                    (value as RespinModal)?.OnActivated?.Invoke();
                }
                if (intent.CompletionAction != null)
                {
                    intent.Properties[promiseKey] = new RespinPromiseAction<RespinDialogResult>();
                    intent.CompletionAction(intent);
                }
            }
        }
    }
}
