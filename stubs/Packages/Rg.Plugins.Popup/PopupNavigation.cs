// Stand-in for Rg.Plugins.Popup (not served by NuGet here): the static popup stack.
// Push/Pop only change the stack and raise StackChanged; the host shows the stack on top of
// the current page and sends Appearing/Disappearing itself.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        private static readonly List<PopupPage> stack = new List<PopupPage>();

        /// <summary>Open popups, the last one on top.</summary>
        public static IReadOnlyList<PopupPage> PopupStack => stack.AsReadOnly();

        /// <summary>Raised after a push or a pop; the sender is the page pushed or popped.</summary>
        public static event EventHandler StackChanged;

        public static Task PushAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
                return Task.FromException(new ArgumentNullException(nameof(page)));
            stack.Add(page);
            StackChanged?.Invoke(page, EventArgs.Empty);
            return Task.CompletedTask;
        }

        public static Task PopAsync(bool animate = true)
        {
            if (stack.Count == 0)
                return Task.FromException(new InvalidOperationException("There is no popup to pop."));
            var page = stack[stack.Count - 1];
            stack.RemoveAt(stack.Count - 1);
            StackChanged?.Invoke(page, EventArgs.Empty);
            return Task.CompletedTask;
        }
    }
}
