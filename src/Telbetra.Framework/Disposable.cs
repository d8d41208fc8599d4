using System;

namespace Telbetra.Framework
{
    /// <summary>
    /// Base of a class that frees its resources once, from <see cref="Dispose"/> or from the finalizer.
    /// </summary>
    public abstract class Disposable : IDisposable
    {
        private Boolean m_IsDisposed;

        ~Disposable()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(Boolean disposing)
        {
            if (this.m_IsDisposed)
                return;

            // OnDispose still sees a live object, so it may read its members through CheckDispose.
            try
            {
                this.OnDispose(disposing);
            }
            finally
            {
                this.m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Throws <see cref="ObjectDisposedException"/> once the object is disposed.
        /// </summary>
        protected void CheckDispose()
        {
            if (this.m_IsDisposed)
                throw new ObjectDisposedException(this.GetType().FullName);
        }

        /// <summary>
        /// Frees the resources; called once, with <c>true</c> from <see cref="Dispose"/> or <c>false</c> from the finalizer.
        /// </summary>
        protected abstract void OnDispose(Boolean disposing);
    }
}
