// Stand-in for the client framework's widget variants. A built variant becomes ready when it is first
// activated (the real builder loads it in the background), and then hands its lifetime manager on.
using System;
using System.Collections.Generic;
using Ace.Core.Lifetime;
using Ace.Variants;
using Ace.Variants.Lifetime;
using Ace.Widgets.Variants;

namespace Ace.Variants
{
    public delegate void VariantBuildCompleteDelegate(object content, ILifetimeManager lifetimeManager);
}

namespace Ace.Variants.Lifetime
{
    public class VariantLifetimeManagerConfiguration
    {
        public string Name { get; set; }
        public string Type { get; set; }
    }

    public interface IAsyncVariantLifetimeManager
    {
        VariantBuildCompleteDelegate OnManagerAvailable { get; set; }
        void Activate();
        void Deactivate();
    }
}

namespace Ace.Widgets.Variants
{
    public class WidgetVariantBuildModel
    {
        public string OperationId { get; set; }
        public string VariantType { get; set; }
        public string VariantName { get; set; }
        public Dictionary<string, object> WidgetProperties { get; set; }
        public string WidgetContainerKey { get; set; }
        public string ParentName { get; set; }
    }
}

namespace Ace.Variants.Builders
{
    public class WidgetVariantLifetimeManagerBuilder
    {
        private readonly DisposableContainer container;

        public WidgetVariantLifetimeManagerBuilder(DisposableContainer container)
        {
            this.container = container;
        }

        /// <summary>The variant is kept in the container, which disposes it with its mediator.</summary>
        public IAsyncVariantLifetimeManager BuildAsync(WidgetVariantBuildModel model)
        {
            var variant = new AsyncVariantLifetimeManager(model);
            container.Add(variant);
            return variant;
        }
    }

    public class AsyncVariantLifetimeManager : IAsyncVariantLifetimeManager, IDisposable
    {
        public AsyncVariantLifetimeManager(WidgetVariantBuildModel model)
        {
            Model = model;
        }

        public WidgetVariantBuildModel Model { get; }
        public LifetimeManager Lifetime { get; private set; }
        public bool IsActive { get; private set; }
        public VariantBuildCompleteDelegate OnManagerAvailable { get; set; }

        public void Activate()
        {
            IsActive = true;
            if (Lifetime == null)
            {
                Lifetime = new LifetimeManager();
                OnManagerAvailable?.Invoke(Model, Lifetime);
            }
        }

        public void Deactivate()
        {
            IsActive = false;
        }

        public void Dispose()
        {
            IsActive = false;
        }
    }
}
