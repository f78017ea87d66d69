/*
 * Fits the ask-teacher form to the screen: whenever a screen size is allocated, it shrinks the
 * editor to the page height and gives all three containers one shared padding.
 */
using System;
using System.Collections.Generic;
using Welrito.Mobile.Enums;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;
using NLog;

namespace Welrito.Mobile.Views.ContactTeacher
{
    public partial class AskTeacherPage : PrismPageWithNavigationHeaderBase
    {
        private readonly IReadOnlyList<Layout> _containers;
        
        public AskTeacherPage() : base(LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();

            // Built after InitializeComponent, because that call creates the named containers.
            _containers = new [] {ChooseCategoryContainer, MessageContainer, EmailContainer};
        }

        protected override void OnScreenSizeAllocated(DeviceScreenSize screenSize)
        {
            // hack: it seems, that that (for whatever reason) the rows are smaller by 50
            if (Height <= Editor.HeightRequest + 50)
            {
                // Example: Height 120 with HeightRequest 100 gives 70; the editor never goes below
                // 50.
                Editor.HeightRequest = Math.Max(50, Height - 50);
            }
            
            var padding = new Thickness(30, 15);
            // ReSharper disable once ConvertIfStatementToSwitchStatement
            if (screenSize == DeviceScreenSize.Small)
            {
                // Only small screens get the 80 bottom padding.
                padding = new Thickness(30, 15, 30, 80);
            }

            foreach (var container in _containers)
            {
                container.Padding = padding;
            }
        }
    }
}
