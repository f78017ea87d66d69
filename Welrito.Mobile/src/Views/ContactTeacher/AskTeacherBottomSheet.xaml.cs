/*
 * Bottom sheet that sizes its content row to fit. The safe-area handler pads the content and works
 * out how much height remains for it. Each content size change then picks the row height: it
 * switches the second root row to fill the remaining space when the content reaches that height,
 * and to size to the content otherwise.
 */
using CommunityToolkit.Maui.Extensions;
using CommunityToolkit.Maui.Views;
using Microsoft.Extensions.Logging;
using Welrito.Common.Services;
using Welrito.Mobile.Enums;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.ExpressionEvaluator;
using Welrito.Mobile.Helpers;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.ContactTeacher;

namespace Welrito.Mobile.Views.ContactTeacher;

public partial class AskTeacherBottomSheet : Welrito.Mobile.Views.Base.BlankBottomAutoHeightPageBase
{

    protected override void OnScreenSizeAllocated(DeviceScreenSize screenSize)
    {
    }

    public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
    {
        base.OnSafeAreaInsetsSet(safeAreaInsets);
        
        // The bottom inset goes into the padding so content clears the home indicator area.
        ContentContainer.Padding = new Thickness(30, 0, 30, safeAreaInsets.Bottom);
        // Example: Height 800, vertical padding 20, header row 32, insets 47 and 34 give 667.
        _availableHeight = Height - Root.Padding.VerticalThickness - Root.RowDefinitions[0].Height.Value - safeAreaInsets.Top - safeAreaInsets.Bottom;
    }

    private void ContentContainerOnSizeChanged(object? sender, EventArgs e)
    {
        if (!ContentContainer.IsSizeAllocated(ref _previousContentWidth, ref _previousContentHeight))
            return;

        // Until the insets handler has produced a positive height, the rows are left unchanged.
        if (_availableHeight < 1)
            return;

        // A Star row confines tall content to the remaining height, while an Auto row lets a short
        // sheet shrink to its content.
        if (ContentContainer.Height >= _availableHeight)
        {
            Root.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition(new GridLength(32)),
                new RowDefinition(GridLength.Star),
            };
        }
        else
        {
            Root.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition(new GridLength(32)),
                new RowDefinition(GridLength.Auto),
            };
        }
    }
}
