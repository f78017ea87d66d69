// Stand-in for the Firebase core binding: the default app, created once for the process.
using Android.Content;

namespace Firebase
{
    public class FirebaseApp : Java.Lang.Object
    {
        private static FirebaseApp _instance;

        private FirebaseApp(Context context)
        {
            ApplicationContext = context;
        }

        public static FirebaseApp Instance => _instance;

        public Context ApplicationContext { get; }

        public static FirebaseApp InitializeApp(Context context) => _instance ??= new FirebaseApp(context);
    }
}
