/*
 * Hands out image addresses from a fixed list in round-robin order; the position is kept in a
 * static field that all callers share.
 */
namespace Welrito.Mobile.Helper
{
    public static class RandomImages
    {
        private static string[] images =
        {
            "http://www.alhudahomework.org/wp-content/uploads/2017/09/Beautiful-Wallpapers-Al25b.jpg",
            "https://media.cntraveler.com/photos/58d2b8cfbf12f06bcf42e607/master/w_775,c_limit/arashiyama-forest-kyoto-japan-GettyImages-528314677.jpg",
            "http://2.bp.blogspot.com/-RoQQ5fACBTI/U1t3hEO8w3I/AAAAAAAAL4k/4gSg7FiYGqg/s1600/beautiful-images-wallpapers-(1).jpg",
            "https://i.pinimg.com/736x/d8/5d/5b/d85d5b72a39505711386134c003f6a7c--beautiful-paintings-of-nature-beautiful-photos-of-nature.jpg",
            "https://i.pinimg.com/564x/4a/d2/df/4ad2dfd43346c27c74d9b8abafb2927c.jpg"
        };

        private static int currentIndex = 0;

        public static string Get()
        {
            // Wraps before indexing: after five calls currentIndex is 5, so the sixth call resets
            // it to 0 and returns the first entry.
            if (currentIndex == images.Length)
            {
                currentIndex = 0;
            }
            return images[currentIndex++];
        }
    }
}
