/*
 * Stacks a caller-supplied Label above a Xamarin.Forms Slider and shifts the label sideways so it
 * follows the slider's value. Both views are added only after Label and Slider have both been
 * assigned. The label is repositioned on every value change and on every layout pass with a
 * positive size.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls.Slider
{
    public class SliderThumbLabel : StackLayout
    {
        /// <summary>
        /// Prevents adding children or subscribing twice; assigning a different Label or Slider
        /// later does not rebuild the view.
        /// </summary>
        private bool _viewWasBuilt;
        private Label _label;
        private Xamarin.Forms.Slider _slider;

        public Label Label
        {
            get => _label;
            set
            {
                _label = value;
                SetUpView();
            }
        }

        public Xamarin.Forms.Slider Slider
        {
            get => _slider;
            set
            {
                _slider = value;
                SetUpView();
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            if (width <= 0 || height <= 0)
            {
                return;
            }

            SetPositionOfLabel();
        }

        private void SetUpView()
        {
            if (Slider == null || Label == null)
            {
                return;
            }

            if (_viewWasBuilt)
            {
                return;
            }

            _viewWasBuilt = true;
            this.Slider.ValueChanged += SliderOnValueChanged;
            this.Children.Add(Label);
            this.Children.Add(Slider);
        }

        private void SliderOnValueChanged(object sender, ValueChangedEventArgs e)
        {
            SetPositionOfLabel();
        }

        private void SetPositionOfLabel()
        {
            // Skips the update until both views exist and have been laid out with a positive
            // width.
            if (this.Slider == null || Label == null || this.Slider.Width <= 0 || Label.Width <= 0)
            {
                return;
            }
            var max = Slider.Maximum - Slider.Minimum;
            var intervaloMin = Slider.Value - Slider.Minimum;
            double porcentajeValor;

            if (intervaloMin <= 0)
            {
                porcentajeValor = 0;
            }
            else
            {
                porcentajeValor = intervaloMin / max;
            }

            // The offset is the value's fraction of the range times the slider width less 29;
            // values at or below Minimum give 0. With a range of 0..10, a value of 5 and a width
            // of 229, the offset is 200 × 0.5 = 100.
            Label.TranslationX = (this.Slider.Width - 29) * porcentajeValor;
        }
    }
}
