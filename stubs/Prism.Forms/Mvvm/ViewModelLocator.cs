// Stands in for Prism.Mvvm.ViewModelLocator (Prism.Forms 7.2). AutowirePartialView makes a view a
// partial view of a page: it gets its own view model (whose navigation service is the page's), and
// navigation hands the page's lifecycle calls on to that view model.
using System.Collections.Generic;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowirePartialViewProperty =
            BindableProperty.CreateAttached("AutowirePartialView", typeof(Page), typeof(ViewModelLocator), null, propertyChanged: OnAutowirePartialViewChanged);

        internal static readonly BindableProperty PartialViewsProperty =
            BindableProperty.CreateAttached("PrismPartialViews", typeof(List<BindableObject>), typeof(ViewModelLocator), null);

        public static Page GetAutowirePartialView(BindableObject view)
        {
            return (Page)view.GetValue(AutowirePartialViewProperty);
        }

        public static void SetAutowirePartialView(BindableObject view, Page page)
        {
            view.SetValue(AutowirePartialViewProperty, page);
        }

        /// <summary>The partial views of a page, in the order they were set.</summary>
        internal static IReadOnlyList<BindableObject> GetPartialViews(Page page)
        {
            return (List<BindableObject>)page.GetValue(PartialViewsProperty) ?? new List<BindableObject>();
        }

        /// <summary>Gives a page its view model (registered or by convention), as navigation does for each new page.</summary>
        internal static void AutowirePage(Page page)
        {
            ViewModelLocationProvider.AutoWireViewModelChanged(page, Bind);
        }

        private static void OnAutowirePartialViewChanged(BindableObject view, object oldValue, object newValue)
        {
            if (oldValue is Page oldPage)
            {
                ((List<BindableObject>)oldPage.GetValue(PartialViewsProperty))?.Remove(view);
            }

            if (newValue is Page page)
            {
                var partialViews = (List<BindableObject>)page.GetValue(PartialViewsProperty);
                if (partialViews == null)
                {
                    partialViews = new List<BindableObject>();
                    page.SetValue(PartialViewsProperty, partialViews);
                }

                partialViews.Add(view);
                ViewModelLocationProvider.AutoWireViewModelChanged(view, Bind);
            }
        }

        private static void Bind(object view, object viewModel)
        {
            if (view is BindableObject bindable)
            {
                bindable.BindingContext = viewModel;
            }
        }
    }
}
