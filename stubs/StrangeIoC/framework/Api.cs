// Stand-in for StrangeIoC's framework.api: the list contract that src/strange/framework/impl/SemiBinding.cs
// implements, and the instance provider used by pools.
using System;

namespace strange.framework.api
{
    /// <summary>How many values a SemiBinding holds.</summary>
    public enum BindingConstraintType
    {
        ONE,
        MANY,
        POOL,
    }

    public interface IManagedList
    {
        IManagedList Add(object value);
        IManagedList Add(object[] list);
        IManagedList Remove(object value);
        IManagedList Remove(object[] list);
        object value { get; }
    }

    public interface ISemiBinding : IManagedList
    {
        Enum constraint { get; set; }
        bool uniqueValues { get; set; }
    }

    /// <summary>Creates instances on request (a pool's source of new items).</summary>
    public interface IInstanceProvider
    {
        T GetInstance<T>();
        object GetInstance(Type key);
    }
}
