namespace Mars.Common.Controls
{
    using System;

    /// <summary>
    /// A command button to add to the commands panel.
    /// </summary>
    public class ButtonInfo
    {
        public ButtonInfo(string caption, EventHandler handler, Action<CommandLink> configure)
        {
            this.Caption = caption;
            this.Handler = handler;
            this.Configure = configure;
        }

        public string Caption { get; private set; }

        public EventHandler Handler { get; private set; }

        public Action<CommandLink> Configure { get; private set; }
    }
}
