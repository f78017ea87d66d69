// Stand-in for Sharpnado.Shadows (namespace Sharpnado.Shades, XAML http://sharpnado.com): the
// Shadows view, its Shade entries and the markup extensions our XAML and code use. Shadows are
// drawn by a platform renderer, which this machine lacks; the view lays out its content as a
// ContentView and keeps the shades it is given.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XmlnsDefinition("http://sharpnado.com", "Sharpnado.Shades")]

namespace Sharpnado.Shades
{
    public static class Initializer
    {
        /// <summary>
        /// Sets up the platform renderers and their logging. With no renderer here, there is
        /// nothing to set up.
        /// </summary>
        public static void Initialize(bool loggerEnable, bool debugLogEnable)
        {
        }
    }

    public class Shade
    {
        public Color Color { get; set; } = Color.Black;
        public Point Offset { get; set; }
        public double BlurRadius { get; set; }
        public double Opacity { get; set; } = 1;
    }

    public class Shadows : ContentView
    {
        public static readonly BindableProperty ShadesProperty = BindableProperty.Create(
            nameof(Shades), typeof(IEnumerable<Shade>), typeof(Shadows), Enumerable.Empty<Shade>());

        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(
            nameof(CornerRadius), typeof(int), typeof(Shadows), 0);

        public IEnumerable<Shade> Shades
        {
            get => (IEnumerable<Shade>)GetValue(ShadesProperty);
            set => SetValue(ShadesProperty, value);
        }

        public int CornerRadius
        {
            get => (int)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }
    }

    /// <summary>
    /// One shade as a fixed list: {shades:SingleShade ...}.
    /// </summary>
    public class SingleShadeExtension : IMarkupExtension<ReadOnlyCollection<Shade>>
    {
        public Color Color { get; set; } = Color.Black;
        public Point Offset { get; set; }
        public double BlurRadius { get; set; }
        public double Opacity { get; set; } = 1;

        public ReadOnlyCollection<Shade> ProvideValue(System.IServiceProvider serviceProvider) =>
            new ReadOnlyCollection<Shade>(new[]
            {
                new Shade { Color = Color, Offset = Offset, BlurRadius = BlurRadius, Opacity = Opacity }
            });

        object IMarkupExtension.ProvideValue(System.IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    /// <summary>
    /// The shades written inside it, as a fixed list (XAML: ImmutableShades or
    /// ImmutableShadesExtension).
    /// </summary>
    [ContentProperty(nameof(Shades))]
    public class ImmutableShadesExtension : IMarkupExtension<ReadOnlyCollection<Shade>>
    {
        public List<Shade> Shades { get; } = new List<Shade>();

        public ReadOnlyCollection<Shade> ProvideValue(System.IServiceProvider serviceProvider) =>
            new ReadOnlyCollection<Shade>(Shades.ToList());

        object IMarkupExtension.ProvideValue(System.IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}
