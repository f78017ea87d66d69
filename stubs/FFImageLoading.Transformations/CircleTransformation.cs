// Stand-in for FFImageLoading.Transformations' CircleTransformation (not served): marks an image to be
// cut to a circle by its renderer.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation
    {
    }
}
