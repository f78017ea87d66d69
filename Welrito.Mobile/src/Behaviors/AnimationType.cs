/*
 * Animation kinds: none, fade, two flips, rotation, scaling up or down, shake.
 */
using Xamarin.Forms;

namespace Behaviors
{
        public enum AnimationType { None, Fade, FlipHorizontal, FlipVertical, Rotate, ScaleUp, ScaleDown, Shake }
}
