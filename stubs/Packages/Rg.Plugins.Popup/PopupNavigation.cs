// Stand-in for Rg.Plugins.Popup (not served by NuGet here): the static popup stack.
// Push/Pop only change the stack; the host shows the stack on top of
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

        public static Task PushAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
                return Task.FromException(new ArgumentNullException(nameof(page)));
            stack.Add(page);
            return Task.CompletedTask;
        }

        public static Task PopAsync(bool animate = true)
        {
            if (stack.Count == 0)
                return Task.FromException(new InvalidOperationException("There is no popup to pop."));
            stack.RemoveAt(stack.Count - 1);
            return Task.CompletedTask;
        }
    }
}
