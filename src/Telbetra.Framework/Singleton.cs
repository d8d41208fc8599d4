using System;

namespace Telbetra.Framework
{
    /// <summary>
    /// Base of a class with one lazily made instance.
    /// </summary>
    public abstract class Singleton<T> : SingletonBase<T, Lazy<T>>
        where T : class
    {
    }
}
