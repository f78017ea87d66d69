/*
 * Hides a content view at construction and, once its Index is set, slides it up from below into
 * place while fading it in; higher indexes start lower and move longer, so a column of wrappers
 * arrives in a staggered cascade.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Onboarding.GatherUserInfoViews
{
    public class InstrumentGroupAnimationWrapper : ContentView
    {
        /// <summary>
        /// The default of -1 means the change callback runs only when a different index is
        /// assigned.
        /// </summary>
        public static readonly BindableProperty IndexProperty = BindableProperty.Create(
            nameof(Index),
            typeof(int),
            typeof(InstrumentGroupAnimationWrapper),
            defaultValue: -1,
            defaultBindingMode: BindingMode.OneTime,
            validateValue: null,
            propertyChanged: IndexPropertySet);

        public int Index
        {
            get => (int) GetValue(IndexProperty);
            set => SetValue(IndexProperty, value);
        }

        public InstrumentGroupAnimationWrapper()
        {
            // Kept invisible until the animation starts.
            Opacity = 0;
        }

        private static void IndexPropertySet(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is InstrumentGroupAnimationWrapper instrumentGroupAnimationWrapper
                && newValue is int index)
            {
                instrumentGroupAnimationWrapper.AnimateAppearing(index);
            }
        }

        private void AnimateAppearing(int index)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await Task.Delay(250);
                    // For index 2 this gives 300 + 4 × 50 = 500 units below, moving over 500 + 200
                    // = 700 ms.
                    TranslationY = 300 + Math.Pow(index, 2) * 50;
                    Opacity = 1;
                    await this.TranslateTo(0, 0, (uint) (500 + index * 100), Easing.CubicOut);
                }
                finally
                {
                    // Leaves the view visible and at rest even if the translation fails.
                    Opacity = 1;
                    TranslationY = 0;
                }
            });
        }
    }
}
