namespace Mars.Common.Tools
{
    using System;

    /// <summary>
    /// Runs an action once when disposed.
    /// </summary>
    public class Disposable : IDisposable
    {
        private Action onDispose;

        public Disposable(Action onDispose)
        {
            this.onDispose = onDispose;
        }

        public void Dispose()
        {
            var action = this.onDispose;
            this.onDispose = null;
            action?.Invoke();
        }
    }
}
