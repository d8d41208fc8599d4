using System;
using System.Runtime.CompilerServices;

namespace Telbetra.Framework
{
    /// <summary>
    /// Holds the one instance of <typeparamref name="T"/>, made once by <see cref="Factory"/> on first use of <see cref="Instance"/>.
    /// </summary>
    public abstract class SingletonBase<T, TLazy>
        where T : class
        where TLazy : Lazy<T>
    {
        private static readonly TLazy s_Instance = (TLazy)Activator.CreateInstance(typeof(TLazy), new Func<T>(Create));

        /// <summary>
        /// Gets or sets the method that makes the instance; the class <typeparamref name="T"/> sets it in its static constructor.
        /// </summary>
        public static Func<Object[], T> Factory { get; set; }

        /// <summary>
        /// Gets the instance, made by <see cref="Factory"/> on first access.
        /// </summary>
        public static T Instance
        {
            get { return s_Instance.Value; }
        }

        private static T Create()
        {
            // Reading the inherited Instance does not start the static constructor of T, which sets Factory.
            RuntimeHelpers.RunClassConstructor(typeof(T).TypeHandle);
            return Factory(new Object[0]);
        }
    }
}
