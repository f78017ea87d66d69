using Prism;
using Prism.AppModel;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.Interfaces.UI;
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls.CustomTabs
{
    /// <summary>
    /// One tab of a CustomTabPage: the item shown in the tab bar and the content shown when the tab
    /// is selected. The page places both; the tab view itself is not drawn. Its view model (wired
    /// by the page) is handed to the tab item, and the active state is passed on to the content and
    /// to an active-aware view model.
    /// </summary>
    public class CustomTabView : View
    {
        public static readonly BindableProperty TabViewItemProperty = BindableProperty.Create(
            nameof(TabViewItem), typeof(View), typeof(CustomTabView), null, propertyChanged: OnTabViewItemChanged);

        public static readonly BindableProperty TabViewContentProperty = BindableProperty.Create(
            nameof(TabViewContent), typeof(View), typeof(CustomTabView));

        public static readonly BindableProperty IsActiveProperty = BindableProperty.Create(
            nameof(IsActive), typeof(bool), typeof(CustomTabView), false, propertyChanged: OnIsActiveChanged);

        public View TabViewItem
        {
            get => (View) GetValue(TabViewItemProperty);
            set => SetValue(TabViewItemProperty, value);
        }

        public View TabViewContent
        {
            get => (View) GetValue(TabViewContentProperty);
            set => SetValue(TabViewContentProperty, value);
        }

        public bool IsActive
        {
            get => (bool) GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }

        /// <summary>
        /// The page passes the app's resume and sleep on to the selected tab's content.
        /// </summary>
        public void OnResume()
        {
            if (TabViewContent is IApplicationLifecycleAware lifecycleAwareContent)
            {
                lifecycleAwareContent.OnResume();
            }
        }

        public void OnSleep()
        {
            if (TabViewContent is IApplicationLifecycleAware lifecycleAwareContent)
            {
                lifecycleAwareContent.OnSleep();
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (TabViewItem != null)
            {
                TabViewItem.BindingContext = BindingContext;
            }
        }

        private static void OnTabViewItemChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var tabView = (CustomTabView) bindable;
            if (newValue is View item && tabView.BindingContext != null)
            {
                item.BindingContext = tabView.BindingContext;
            }
        }

        private static void OnIsActiveChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var tabView = (CustomTabView) bindable;
            var isActive = (bool) newValue;
            if (tabView.TabViewContent is ILazyViewLifecycleAware lifecycleAwareContent)
            {
                lifecycleAwareContent.SendOnAppearingOrDisappearing(isActive);
            }

            if (tabView.BindingContext is IActiveAware activeAwareViewModel)
            {
                activeAwareViewModel.IsActive = isActive;
            }
        }
    }
}
