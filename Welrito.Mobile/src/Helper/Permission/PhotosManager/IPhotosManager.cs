namespace Welrito.Mobile.Helper.Permission.PhotosManager
{
    /// <summary>
    /// The picked photo comes back as SKBitmapWithInfo rather than as a path or stream.
    /// </summary>
    public interface IPhotosManager
    {
        /// <summary>
        /// Open the Gallery and search and return the Photo again from the Gallery.
        /// </summary>
        Task<SKBitmapWithInfo> PickPhotoAsync();
    }
}
