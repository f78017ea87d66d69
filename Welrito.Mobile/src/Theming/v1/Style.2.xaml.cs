/*
 * Fills a resource dictionary in code with colors, per-platform font families and sizes,
 * converters, control templates and styles. Keyed base styles are built first so that derived
 * styles and unkeyed ones (applied by target type) can reference them through BasedOn.
 */
using System;
using Welrito.Mobile.Converter;
using Welrito.Mobile.CustomControls.IconFontControls.Controls;
using Welrito.Mobile.Effects;
using Welrito.Mobile.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FormsStyle = Xamarin.Forms.Style;

namespace Welrito.Mobile.Theming.v1
{
    [ObsoleteAttribute("StyleV1")]
    public partial class Style : ResourceDictionary
    {
        public Style()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            var secondaryDark = Color.FromRgb(22, 24, 35);
            var mainDark = Color.FromRgb(14, 15, 26);
            var accent = Color.FromRgb(255, 35, 102);
            var white = Color.FromRgb(255, 255, 255);

            Add("SecondaryDark", secondaryDark);
            Add("MainDark", mainDark);
            Add("Accent", accent);
            Add("Pink", Color.FromRgb(253, 81, 217));
            Add("Cerise", Color.FromRgb(233, 44, 129));
            Add("Aqua", Color.FromRgb(86, 178, 186));
            Add("Blue", Color.FromRgb(11, 120, 227));
            Add("Yellow", Color.FromRgb(250, 206, 21));
            Add("MediumPurple", Color.FromRgb(141, 77, 232));
            Add("RoyalBlue", Color.FromRgb(104, 89, 234));
            Add("Lime", Color.FromRgb(126, 211, 33));
            Add("White", white);
            Add("Gray", Color.FromRgb(58, 58, 67));
            Add("LightGray", Color.FromRgb(95, 96, 103));
            Add("Black", Color.FromRgb(0, 0, 0));
            Add("Red", Color.FromRgb(255, 0, 0));
            Add("DarkerGreen", Color.FromRgb(0, 128, 0));
            Add("DarkerGreenLowOpacity", Color.FromRgba(0, 128, 0, 16));
            Add("RedLowOpacity", Color.FromRgba(255, 0, 0, 7));
            Add("YellowMediumOpacity", Color.FromRgba(255, 255, 0, 127));
            Add("Orange", Color.FromRgb(255, 165, 0));

            var heeboLight = ForPlatforms("Fonts/Heebo-Light.ttf#Heebo-Light", "Heebo-Light");
            Add("Heebo-Light", heeboLight);
            Add("Heebo-Black", ForPlatforms("Fonts/Heebo-Black.ttf#Heebo-Black", "Heebo-Black"));
            Add("Heebo-Bold", ForPlatforms("Fonts/Heebo-Bold.ttf#Heebo-Bold", "Heebo-Bold"));
            Add("Heebo-ExtraBold", ForPlatforms("Fonts/Heebo-ExtraBold.ttf#Heebo-ExtraBold", "Heebo-ExtraBold"));
            var heeboMedium = ForPlatforms("Fonts/Heebo-Medium.ttf#Heebo-Medium", "Heebo-Medium");
            Add("Heebo-Medium", heeboMedium);
            var heeboRegular = ForPlatforms("Fonts/Heebo-Regular.ttf#Heebo-Regular", "Heebo-Regular");
            Add("Heebo-Regular", heeboRegular);
            Add("Heebo-Thin", ForPlatforms("Fonts/Heebo-Thin.ttf#Heebo-Thin", "Heebo-Thin"));
            var instruments = ForPlatforms("Fonts/Flaticon.ttf#Flaticon", "Instruments");
            Add("Instruments", instruments);

            var fontSizeHero = ForPlatforms(58d, 58d);
            Add("FontSizeHero", fontSizeHero);
            var fontSizeH1 = ForPlatforms(40d, 40d);
            Add("FontSizeH1", fontSizeH1);
            var fontSizeH2 = ForPlatforms(28d, 28d);
            Add("FontSizeH2", fontSizeH2);
            var fontSizeSubHeadingRegular = ForPlatforms(18d, 18d);
            Add("FontSizeSubHeadingRegular", fontSizeSubHeadingRegular);
            var fontSizeSubHeadingLight = ForPlatforms(18d, 18d);
            Add("FontSizeSubHeadingLight", fontSizeSubHeadingLight);
            var fontSizeBody = ForPlatforms(16d, 16d);
            Add("FontSizeBody", fontSizeBody);
            var fontSizeCaptionMedium = ForPlatforms(18d, 18d);
            Add("FontSizeCaptionMedium", fontSizeCaptionMedium);
            var fontSizeCaptionLight = ForPlatforms(14d, 14d);
            Add("FontSizeCaptionLight", fontSizeCaptionLight);
            Add("FontSizeButton", ForPlatforms(18d, 18d));

            var baseLabel = new FormsStyle(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.TextColorProperty, Value = white },
                    new Setter { Property = Label.FontSizeProperty, Value = (double)fontSizeBody },
                    new Setter { Property = Label.FontFamilyProperty, Value = (string)heeboRegular }
                }
            };
            Add("BaseLabel", baseLabel);

            Add(new FormsStyle(typeof(IconFontLabel))
            {
                Setters =
                {
                    new Setter { Property = Label.TextColorProperty, Value = white }
                }
            });

            Add(new FormsStyle(typeof(Label)) { BasedOn = baseLabel });

            Add("InstrumentLabel", new FormsStyle(typeof(Label))
            {
                BasedOn = baseLabel,
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = (string)instruments }
                }
            });

            Add("Hero", LabelStyle(baseLabel, fontSizeHero, heeboLight));
            Add("H1", LabelStyle(baseLabel, fontSizeH1, heeboLight));
            Add("H2", LabelStyle(baseLabel, fontSizeH2, heeboLight));
            Add("SubheadingRegular", LabelStyle(baseLabel, fontSizeSubHeadingRegular, heeboRegular));
            Add("SubheadingLight", LabelStyle(baseLabel, fontSizeSubHeadingLight, heeboLight));
            Add("Body", LabelStyle(baseLabel, fontSizeBody, heeboLight));
            Add("CaptionMedium", LabelStyle(baseLabel, fontSizeCaptionMedium, heeboMedium));
            var captionLight = LabelStyle(baseLabel, fontSizeCaptionLight, heeboRegular);
            Add("CaptionLight", captionLight);

            Add("CaptionLight60", new FormsStyle(typeof(Label))
            {
                BasedOn = captionLight,
                Setters =
                {
                    new Setter { Property = VisualElement.OpacityProperty, Value = 0.6 }
                }
            });

            var sliderBase = new FormsStyle(typeof(Slider))
            {
                Setters =
                {
                    new Setter { Property = SeekbarThumbEffect.LargeThumbProperty, Value = true }
                }
            };
            Add("SliderBase", sliderBase);
            Add(new FormsStyle(typeof(Slider)) { BasedOn = sliderBase });

            var pageBase = new FormsStyle(typeof(Page))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = mainDark }
                }
            };
            Add("PageBase", pageBase);
            Add(new FormsStyle(typeof(BasePage)) { BasedOn = pageBase });

            Add(new FormsStyle(typeof(NavigationPage))
            {
                BasedOn = pageBase,
                Setters =
                {
                    new Setter { Property = NavigationPage.BarBackgroundColorProperty, Value = secondaryDark },
                    new Setter { Property = NavigationPage.BarTextColorProperty, Value = white }
                }
            });

            var baseListView = new FormsStyle(typeof(ListView))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = mainDark }
                }
            };
            Add("BaseListView", baseListView);
            Add(new FormsStyle(typeof(ListView)) { BasedOn = baseListView });

            Add(new FormsStyle(typeof(ActivityIndicator))
            {
                Setters =
                {
                    new Setter { Property = ActivityIndicator.ColorProperty, Value = accent }
                }
            });

            Add("NullToBooleanConverter", new NullToBooleanConverter());
            Add("NotNullToBooleanConverter", new NotNullToBooleanConverter());
            Add("NotConverter", new NotConverter());

            Add("ViewWithErrorAndActivityHandling", new ControlTemplate(CreateViewWithErrorAndActivityHandling));
            Add("ViewWithHeader", new ControlTemplate(CreateViewWithHeader));
            Add("InstrumentRequiredView", new ControlTemplate(CreateInstrumentRequiredView));
        }

        private static OnPlatform<T> ForPlatforms<T>(T android, T ios)
        {
            return new OnPlatform<T> { Android = android, iOS = ios };
        }

        /// <summary>
        /// Casting the OnPlatform arguments picks the current platform's value once, when this
        /// style is built, not each time it is applied.
        /// </summary>
        private static FormsStyle LabelStyle(FormsStyle basedOn, OnPlatform<double> fontSize, OnPlatform<string> fontFamily)
        {
            return new FormsStyle(typeof(Label))
            {
                BasedOn = basedOn,
                Setters =
                {
                    new Setter { Property = Label.FontSizeProperty, Value = (double)fontSize },
                    new Setter { Property = Label.FontFamilyProperty, Value = (string)fontFamily }
                }
            };
        }
    }
}
