namespace Mars.Common.Tools
{
    /// <summary>
    /// Event data of one value.
    /// </summary>
    public class EventArgs<T> : System.EventArgs
    {
        public EventArgs(T data)
        {
            this.Data = data;
        }

        public T Data { get; private set; }
    }
}
