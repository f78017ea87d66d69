namespace Welrito.Mobile.Views.Reference.SampleData
{
    /// <summary>
    /// One item of the reference touch-effect lists (image, title, description).
    /// </summary>
    public class SampleModel
    {
        public string ImageUrl { get; set; }
        public string Title { get; set; }
        public string LongDescription { get; set; }
    }
}
