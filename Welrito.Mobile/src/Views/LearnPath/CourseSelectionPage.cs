/*
 * Builds the course-selection screen in code. After the page's binding context becomes the
 * course-selection view model, any change to its legacy-option flag or its course list rebuilds
 * the page content and header on the main thread. The content is a scrolling stack: a title, an
 * optional legacy card, then one tappable card per course, each wrapped in the same rounded frame.
 * Buttons and gesture recognizers reach the view model's commands through bindings by property
 * name rather than direct references.
 */
using System.Collections.Generic;
using Welrito.Mobile.CustomControls.Buttons.WithConfig;
using Welrito.Mobile.CustomControls.Buttons.WithConfig.Config;
using Welrito.Mobile.Effects;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Model.LearnPath;
using Welrito.Mobile.Resources;
using Welrito.Mobile.Theming;
using Welrito.Mobile.Views.Base;
using Syncfusion.SfChat.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;
using Binding = Xamarin.Forms.Binding;
using Frame = Xamarin.Forms.Frame;

namespace Welrito.Mobile.Views.LearnPath;

public class CourseSelectionPage : PrismPageWithNavigationHeaderBase
{
    public CourseSelectionPage() : base( NLog.LogManager.GetCurrentClassLogger() )
    {
    }
    
    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        
        // Only the course-selection view model is handled; a null or different context leaves the
        // page unchanged.
        if ( BindingContext is not ViewModels.LearnPath.CourseSelectionPageViewModel vm )
            return;

        // Build is not called directly here, so nothing is drawn until one of the two watched
        // properties raises a change notification after the context is set.
        vm.PropertyChanged += ( sender, args ) => 
        {
            switch ( args.PropertyName ) 
            {
                // A change to either property recreates the whole view; other property names are
                // ignored.
                case nameof( ViewModels.LearnPath.CourseSelectionPageViewModel.ShowLegacyOption ):
                case nameof( ViewModels.LearnPath.CourseSelectionPageViewModel.AvailableCourses ):
                    Build();
                    break;
            }
        };
    }

    private void Build() 
    {
        // Both values must be non-null before building, so an early notification for one property
        // does nothing until the other is also set; a null ShowLegacyOption counts as not yet
        // known.
        if ( BindingContext is not ViewModels.LearnPath.CourseSelectionPageViewModel vm
             || vm.AvailableCourses == null
             || vm.ShowLegacyOption == null )
            return;      
        
        // Change notifications may be raised off the UI thread, so all view creation and
        // assignment is posted to the main thread.
        MainThread.BeginInvokeOnMainThread( () =>
        {
            StackLayout stack = new StackLayout
            {
                Spacing = 20
            };
            
            stack.Children.Add( new Label
            {
                Text = ResxHelper.Localize( "CourseSelectionPageTitle" ),
                Style = Application.Current.Resources.GetResource<Style>( "FontStyleH1" ),
                Margin = new Thickness( left: 30d, top: 10, right: 30, bottom: 0 )
            } );
                    
            // When shown, the legacy card sits between the title and the course cards.
            if ( vm.ShowLegacyOption.Value )
                stack.Children.Add( CreateLegacyView() );
            
            // Cards appear in the order the view model enumerates its courses; an empty list
            // leaves only the title and the optional legacy card.
            foreach ( var course in vm.AvailableCourses ) 
            {
                stack.Children.Add( CreateLevelView( course ) );
            }

            // Each rebuild replaces the previous content tree entirely, so no earlier views are
            // reused.
            Content = new ScrollView()
            {
                Content = stack
            };
            
            // The header is rebuilt alongside the content on every call.
            Header = CreateHeader();
        } );
    }

    private static Layout CreateHeader() 
    {
        var backButton = new CustomButton 
        {
            HorizontalOptions = LayoutOptions.StartAndExpand,
            VerticalOptions = LayoutOptions.Center,
            Margin = new Thickness( left: 20, right: 20, top: 0, bottom: 0 ),
            ButtonConfig = new IconButtonConfiguration 
            {
                BasedOn = Application.Current.Resources.GetResource<ButtonConfiguration>( "DefaultIconButtonConfig" ),
                IconFontFamily = Application.Current.Resources.GetPlatformFontName("FontAwesomeSolid"),
                IconGlyph = Application.Current.Resources.GetResource<string>( "fa-chevron-left" )
            }
        };
        
        // The binding path is resolved against the button's binding context, so no view model
        // reference is needed here.
        backButton.SetBinding( CustomButton.CommandProperty, nameof( ViewModels.LearnPath.CourseSelectionPageViewModel.GoBackCommand ) );
        
        return backButton;
    }

    private static View CreateLegacyView() 
    {
        // The star column lets the text take the remaining width, while the auto column sizes to
        // the button.
        Grid legacyView = new Grid
        {
            ColumnSpacing = 20,
            ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition{ Width = GridLength.Star },
                new ColumnDefinition{ Width = GridLength.Auto },
            }
        };
        
        // The label joins the description with a purple "more info" span. The gesture recognizer
        // is attached to the whole label, so tapping either span fires the command.
        Label infoLabel = new Label
        {
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center,
            FormattedText = new FormattedString
            {
                Spans = 
                {
                    new Span
                    {
                        Text = ResxHelper.Localize( "CourseSelectionPageLegacyDescription" )
                    },
                    new Span
                    {
                        Text = ResxHelper.Localize( "CourseSelectionPageLegacyMoreInfo" ),
                        TextColor = ColorLoader.ColorPurple.FormsColor
                    }
                }
            }
        };

        CustomGestureRecognizer infoGestureRecognizer = new CustomGestureRecognizer();
        infoGestureRecognizer.SetBinding( CustomGestureRecognizer.CommandProperty, nameof( ViewModels.LearnPath.CourseSelectionPageViewModel.MoreInfoCommand ) );
            
        infoLabel.GestureRecognizers.Add( infoGestureRecognizer );

        CustomButton button = new CustomButton
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.Center,
            ButtonConfig = new OutlinedButtonConfiguration
            {
                Text = ResxHelper.Localize( "CourseSelectionPageLegacyContinueBtn" ),
                BasedOn = Application.Current.Resources.GetResource<ButtonConfiguration>( "DefaultSmallOutlinedButtonConfig" )
            }
        };

        // This button sets no CommandParameter, so the shared selection command receives none,
        // unlike course cards, which pass their CourseModel.
        button.SetBinding( CustomButton.CommandProperty, nameof( ViewModels.LearnPath.CourseSelectionPageViewModel.OnCourseSelectedCommand ) );

        // The arguments are column then row: the text goes in the star column and the button in
        // the auto column.
        legacyView.Children.Add( infoLabel, 0, 0 );
        legacyView.Children.Add( button, 1, 0 );

        return CreateContainerView( legacyView );
    }

    private static View CreateLevelView( CourseModel course ) 
    {
        var color = course.Color;
        var level = course.LevelNumber;
        var headline = course.Headline;
        var description = course.Description;
        
        // The circle shows the level number when present and otherwise the icon; see
        // CreateCircleView.
        var circleView = CreateCircleView( color, level, course.IconGlyph );

        var arrow = new Image
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            Source = new FontImageSource
            {
                FontFamily = Application.Current.Resources.GetPlatformFontName( "FontAwesomeRegular" ),
                Glyph = Application.Current.Resources.GetResource<string>( "fa-chevron-right" ),
                Size = 18,
                Color = ColorLoader.ColorPigeonPostGray.FormsColor
            }
        };

        // The fixed 18-unit last column matches the 18-point chevron glyph, and the auto first
        // column fits the 80-unit circle.
        Grid container = new Grid
        {
            ColumnSpacing = 20,
            ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = GridLength.Auto },
                new ColumnDefinition { Width = GridLength.Star },
                new ColumnDefinition { Width = 18 }
            }
        };

        container.Children.Add( circleView, 0, 0 );
        container.Children.Add( new StackLayout
        {
            Children =
            {
                new Label
                {
                    Text = headline,
                    Style = Application.Current.Resources.GetResource<Style>( "FontStyleH2" ),
                    VerticalTextAlignment = TextAlignment.Center
                },
                new Label
                {
                    Text = description,
                    Style = Application.Current.Resources.GetResource<Style>( "FontStyleMicro" ),
                    TextColor = ColorLoader.ColorSlateGray.FormsColor,
                    VerticalTextAlignment = TextAlignment.Center
                }
            },
            Margin = new Thickness( left: 10, top: 0, right: 0, bottom: 0 ),
            VerticalOptions = LayoutOptions.Center
        }, 1, 0 );
        container.Children.Add( arrow, 2, 0 );

        // The course itself is the command parameter, so the selection command learns which card
        // was tapped.
        CustomGestureRecognizer gestureRecognizer = new CustomGestureRecognizer
        {
            CommandParameter = course
        };
        
        gestureRecognizer.SetBinding( CustomGestureRecognizer.CommandProperty, nameof( ViewModels.LearnPath.CourseSelectionPageViewModel.OnCourseSelectedCommand ) );

        var containerView = CreateContainerView( container );
        // The recognizer is placed on the frame rather than the inner grid, so a tap anywhere on
        // the card, padding included, selects the course.
        containerView.GestureRecognizers.Add( gestureRecognizer );

        return containerView;
    }

    /// <summary>
    /// The ring and its label stack share one 80x80 grid cell, so the text or icon is centered
    /// inside the circle.
    /// </summary>
    private static View CreateCircleView( Color color, int? level, string iconGlyph ) 
    {
        var layout = new Grid
        {
            HeightRequest = 80,
            WidthRequest = 80,
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center
        };

        var circle = new Ellipse
        {
            Stroke = new SolidColorBrush( color ),
            StrokeThickness = 5,
            HeightRequest = 80,
            WidthRequest = 80,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };

        var elements = new List<View>();
        // With a level such as 3, the ring shows a large "3" above the localized level caption.
        // With no level, a non-blank icon glyph is shown instead. With neither, the ring stays
        // empty.
        if ( level != null ) 
        {
            elements.Add( new Label
            {
                Text = level.ToString(),
                TextColor = color,
                FontSize = 24,
                FontFamily = Application.Current.Resources.GetPlatformFontName( "Lato-Black" ),
                HorizontalTextAlignment = TextAlignment.Center
            } );
            
            elements.Add( new Label
            {
                Text = ResxHelper.Localize( "CourseSelectionPageLevelLabel" ),
                TextColor = color,
                FontFamily = Application.Current.Resources.GetPlatformFontName( "Lato-Bold" ),
                HorizontalTextAlignment = TextAlignment.Center
            } );
        }
        else if ( !string.IsNullOrWhiteSpace( iconGlyph ) ) 
        {
            elements.Add( new Image
            {
                Source = new FontImageSource
                {
                    FontFamily = Application.Current.Resources.GetPlatformFontName( "FontAwesomeSolid" ),
                    Size = Application.Current.Resources.GetResource<double>( "FontSizeLarge" ),
                    Color = color,
                    Glyph = iconGlyph
                },
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            } );
        }

        // The negative spacing pulls the number and its caption 5 units closer, so they overlap
        // slightly and read as one block.
        var stackLayout = new StackLayout
        {
            WidthRequest = 80,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            Spacing = -5,
        };

        foreach ( var element in elements )
            stackLayout.Children.Add( element );

        // The circle is added first so the stack is drawn on top of it.
        layout.Children.Add( circle );
        layout.Children.Add( stackLayout );

        return layout;
    }

    private static ContentView CreateContainerView( View content ) 
    {
        // The frame gives every card the same rounded, gray-bordered white box. Its 30-unit
        // horizontal margin matches the title's left and right margins.
        var containerView = new Frame
        {
            CornerRadius = 10,
            Margin = new Thickness( 30, 0 ),
            Background = Brush.White,
            Padding = new Thickness( 20, 10 ),
            HasShadow = false,
            BorderColor = ColorLoader.ColorPigeonPostGray.FormsColor,
            Content = content
        };

        return containerView;
    }
}
