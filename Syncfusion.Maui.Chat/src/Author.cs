using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Author information in the chat.
    /// </summary>
    public class Author : BindableObject
    {
        /// <summary>
        /// Bindable property for <see cref="Name"/>.
        /// </summary>
        public static readonly BindableProperty NameProperty = BindableProperty.Create(nameof(Name), typeof(string), typeof(Author), string.Empty);

        /// <summary>
        /// Bindable property for <see cref="Avatar"/>.
        /// </summary>
        public static readonly BindableProperty AvatarProperty = BindableProperty.Create(nameof(Avatar), typeof(ImageSource), typeof(Author), null);

        /// <summary>
        /// Gets or sets the name of the <see cref="Author"/>.
        /// </summary>
        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        /// <summary>
        /// Gets or sets the avatar of the <see cref="Author"/>.
        /// </summary>
        public ImageSource Avatar
        {
            get { return (ImageSource)GetValue(AvatarProperty); }
            set { SetValue(AvatarProperty, value); }
        }
    }
}
