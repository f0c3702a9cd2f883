// Stand-in for the host framework's FrameworkServices (CyvaVio.CommonOffice.Core.Composition):
// what Add and AddLazy were given serves its type first, every other type comes from the wrapped host's services.
using System;
using System.Collections.Generic;
using CyvaVio.CommonOffice.Interfaces;

namespace CyvaVio.CommonOffice.Core.Composition
{
    public class FrameworkServices : IFrameworkServices
    {
        private readonly IFrameworkServices _inner;
        private readonly Dictionary<Type, Lazy<object>> _added = new Dictionary<Type, Lazy<object>>();

        public FrameworkServices(IFrameworkServices inner)
        {
            _inner = inner;
        }

        public void Add<T>(T instance)
        {
            _added[typeof(T)] = new Lazy<object>(() => instance);
        }

        public void AddLazy<T>(Func<IFrameworkServices, T> create)
        {
            _added[typeof(T)] = new Lazy<object>(() => create(this));
        }

        public T GetInstance<T>()
        {
            return _added.TryGetValue(typeof(T), out var added) ? (T)added.Value : _inner.GetInstance<T>();
        }
    }
}
