// Stands in for Rg.Plugins.Popup.Services.PopupNavigation: the one popup stack of the app. A pushed
// popup is parented to the application (so resources resolve), appears and animates in; a removed
// one animates out, disappears and is unparented.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        private static readonly Lazy<IPopupNavigation> LazyInstance = new Lazy<IPopupNavigation>(() => new PopupNavigationImpl());

        public static IPopupNavigation Instance => LazyInstance.Value;
    }

    internal class PopupNavigationImpl : IPopupNavigation
    {
        private readonly List<PopupPage> _popupStack = new List<PopupPage>();
        private readonly object _lock = new object();

        /// <summary>
        /// Popped is the only event this stub raises; the library's service also raises Pushing,
        /// Pushed and Popping around each change of the stack.
        /// </summary>
        public event EventHandler<PopupNavigationEventArgs> Popped;

        public IReadOnlyList<PopupPage> PopupStack
        {
            get
            {
                lock (_lock)
                {
                    return _popupStack.ToList();
                }
            }
        }

        public async Task PushAsync(PopupPage page, bool animate = true)
        {
            lock (_lock)
            {
                if (_popupStack.Contains(page))
                {
                    throw new InvalidOperationException("The page has already been pushed to the popup stack.");
                }

                _popupStack.Add(page);
            }

            page.Parent = Application.Current;
            page.PreparingAnimation(animate);
            page.SendAppearing();
            await page.AppearingAnimation(animate);
        }

        public Task PopAsync(bool animate = true)
        {
            PopupPage page;
            lock (_lock)
            {
                page = _popupStack.LastOrDefault();
            }

            if (page == null)
            {
                throw new IndexOutOfRangeException("There is no popup page in the popup stack.");
            }

            return RemovePageAsync(page, animate);
        }

        public async Task PopAllAsync(bool animate = true)
        {
            foreach (var page in PopupStack.Reverse())
            {
                await RemovePageAsync(page, animate);
            }
        }

        public async Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }

            lock (_lock)
            {
                if (!_popupStack.Contains(page))
                {
                    throw new InvalidOperationException("The page is not in the popup stack.");
                }
            }

            await page.DisappearingAnimation(animate);
            page.SendDisappearing();

            lock (_lock)
            {
                _popupStack.Remove(page);
            }

            page.DisposingAnimation(animate);
            page.Parent = null;
            Popped?.Invoke(this, new PopupNavigationEventArgs(page, animate));
        }
    }
}
