/*
 * Prism pub-sub event that hands subscribers the newly selected CourseModel.
 */
using Prism.Events;
using Welrito.Mobile.Model.LearnPath;

namespace Welrito.Mobile.ViewModels._Helper.CourseSelectionManager
{
    public class CourseSelectionChangedEvent : PubSubEvent<CourseModel>
    {
    }
}
