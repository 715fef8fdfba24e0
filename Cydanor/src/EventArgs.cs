using System;

namespace Cydanor
{
    /// <summary>
    /// Event arguments carrying a single value, e.g. the new state in RadioButtonCtrl.CheckedChanged.
    /// </summary>
    public class EventArgs<T> : EventArgs
    {
        public EventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }
    }
}
