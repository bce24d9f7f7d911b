// Stand-in for the client framework's lifetime types: a variant's lifetime manager, which records that
// its widget was created, and the container that disposes what a mediator built.
using System;
using System.Collections.Generic;

namespace Ace.Core.Lifetime
{
    public interface ILifetimeManager
    {
        void Create();
    }

    public class LifetimeManager : ILifetimeManager
    {
        public bool IsCreated { get; private set; }

        public void Create()
        {
            IsCreated = true;
        }
    }

    public class DisposableContainer : IDisposable
    {
        public List<IDisposable> Items { get; } = new List<IDisposable>();

        public void Add(IDisposable item)
        {
            Items.Add(item);
        }

        public void Dispose()
        {
            foreach (var item in Items)
            {
                item.Dispose();
            }
            Items.Clear();
        }
    }
}
