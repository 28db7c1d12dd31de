// Stand-in for Zenject's factories: IFactory<...> and Factory<...>, whose Create builds a value through the container with the runtime parameters as extra arguments (own code, not Zenject's).
using System;

namespace Zenject
{
    public interface IFactory { }
    public interface IFactory<TParam1, TParam2, TValue> : IFactory { TValue Create(TParam1 param1, TParam2 param2); }

    /// <summary>Base of the factories bound with BindFactory / BindIFactory: the container hands it the binding that says how values are built.</summary>
    public abstract class FactoryBase
    {
        private DiContainer container;
        private BindInfo valueInfo;
        private Type valueType;

        internal void Setup(DiContainer owner, BindInfo info, Type value)
        {
            container = owner; valueInfo = info; valueType = value;
        }

        internal object CreateInternal(params TypeValuePair[] args)
        {
            if (container == null) throw new ZenjectException($"Factory '{GetType().Name}' was not bound with BindFactory, so it cannot create '{valueType?.Name}'.");
            return container.CreateFactoryValue(valueInfo, valueType, args);
        }
    }

    public class Factory<TValue> : FactoryBase
    {
        public virtual TValue Create() => (TValue)CreateInternal();
    }

    public class Factory<TParam1, TValue> : FactoryBase
    {
        public virtual TValue Create(TParam1 param) => (TValue)CreateInternal(new TypeValuePair(typeof(TParam1), param));
    }

    public class Factory<TParam1, TParam2, TValue> : FactoryBase, IFactory<TParam1, TParam2, TValue>
    {
        public virtual TValue Create(TParam1 param1, TParam2 param2) =>
            (TValue)CreateInternal(new TypeValuePair(typeof(TParam1), param1), new TypeValuePair(typeof(TParam2), param2));
    }
}
