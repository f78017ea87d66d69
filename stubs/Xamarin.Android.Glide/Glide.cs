// Stand-in for the Glide binding (Bumptech.Glide): loading an image into a view records the
// image's uri on the view; nothing is fetched or decoded.
using Android.Content;
using Android.Widget;

namespace Bumptech.Glide
{
    public static class Glide
    {
        public static RequestManager With(Context context) => new RequestManager(context);

        public static RequestManager With(Android.Views.View view) => new RequestManager(view?.Context);
    }

    public class RequestManager : Java.Lang.Object
    {
        internal RequestManager(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public RequestBuilder Load(string model) => new RequestBuilder(model);
    }

    public class RequestBuilder : Java.Lang.Object
    {
        internal RequestBuilder(string model)
        {
            Model = model;
        }

        public string Model { get; }

        public ImageView Into(ImageView view)
        {
            view.ImageUri = Model;
            return view;
        }
    }
}
