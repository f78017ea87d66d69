/*
 * Builds a list of count SampleModel items numbered from 1, all sharing one image, e.g. count 3
 * gives "Item 1" to "Item 3".
 */
using System.Collections.Generic;

namespace Welrito.Mobile.Views.Reference.SampleData
{
    /// <summary>
    /// Fills the reference touch-effect lists with numbered sample items.
    /// </summary>
    public static class SampleDataCreator
    {
        public static List<SampleModel> CreateSampleData(int count)
        {
            // Zero gives an empty list; a negative count makes the List constructor throw.
            var items = new List<SampleModel>(count);
            for (var i = 1; i <= count; i++)
            {
                items.Add(new SampleModel
                {
                    ImageUrl = "icon.png",
                    Title = $"Item {i}",
                    LongDescription = $"Sample item {i} of {count}, to try the touch effects while scrolling."
                });
            }
            return items;
        }
    }
}
