/*
 * Immutable pair of a title and a description for one FAQ entry, both set once in the constructor.
 */
namespace Welrito.Mobile.Model.TabbedPage.Subscriptions
{
    public class FaqModel
    {
        public string Title { get; }
        public string Description { get; }

        public FaqModel(
            string title,
            string description)
        {
            Title = title;
            Description = description;
        }
    }
}
