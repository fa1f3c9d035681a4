/*
 * Lays out one row of a departure list in one of two modes chosen by the ViewType string: a
 * default departure row, or a one-line "more" row with an arrow image and a label. InitLayout
 * first clears the root grid and defines its rows and columns for the mode, and InitContent then
 * places children into those cells, so the two must agree on the grid shape. Nearly every
 * displayed value is a binding to a property name on the binding context. GetLineView also reads
 * that context directly as a DepartureViewModel to decide whether to add a platform row. App
 * configuration decides which time is shown and whether a delay label appears under it.
 */
namespace SyveRio.Views
{
    using System;
    using Com.Evletro.Common.Efa.Commands;
    using Com.Evletro.Common.Extensions;
    using Com.Evletro.Common.Efa.Responses;
    using Com.Evletro.Common.Efa.Views;
    using Com.Evletro.Common.Util;
    using Com.Evletro.Common.Util.Helpers;
    using Com.Evletro.Common.Views;
    using Com.Evletro.Companion.Efa.Views.Departures;
    using Com.Evletro.Companion.ViewModels.Departures;
    using SkiaSharp;
    using Xamarin.Forms;

    public class RalsatoDepartureView : DepartureView
    {
        public RalsatoDepartureView() : base()
        {
        }

        protected override void InitLayout()
        {
            // Clearing children, rows and columns first means the grid starts empty each time this
            // runs, so definitions from an earlier call are not added on top of these.
            _rootGrid.Children.Clear();
            _rootGrid.RowDefinitions.Clear();
            _rootGrid.ColumnDefinitions.Clear();
            // A height request of -1 leaves the height unset, so the row sizes to its content; the
            // more view below overrides this with a fixed 40.
            HeightRequest = -1;
            _rootGrid.HeightRequest = -1;
            _rootGrid.HorizontalOptions = LayoutOptions.Fill;
            _rootGrid.VerticalOptions = LayoutOptions.Fill;
            _rootGrid.RowSpacing = 0;
            _rootGrid.Padding = new Thickness(0, 5, 0, 5);

            // ViewType is compared with the enum name as a string; a value matching neither
            // DEFAULT nor MORE_VIEW leaves the grid with no rows or columns.
            if (ViewType.Equals(DepartureViewType.DEFAULT.ToString()))
            {
                // time/minute
                _rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70, GridUnitType.Absolute) });
                // Service/Platform
                _rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // Info/Realtime
                _rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70, GridUnitType.Absolute) });

                // main
                _rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                // hint
                _rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            }
            // IF next departure
            else if (ViewType.Equals(DepartureViewType.MORE_VIEW.ToString()))
            {
                // The view, the grid and its single row are all fixed at 40, so the more row keeps
                // one height regardless of its label.
                HeightRequest = 40;
                _rootGrid.HeightRequest = 40;
                // arrow / label
                _rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40, GridUnitType.Absolute) });
                _rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }
        }

        /// <summary>
        /// Relies on the grid that InitLayout defined. In the default mode, row 0 holds the date
        /// warning and row 1 holds the time, the line and the relative time in columns 0, 1 and 2.
        /// </summary>
        protected override void InitContent()
        {
            if (ViewType.Equals(DepartureViewType.DEFAULT.ToString()))
            {
                // The date warning spans columns 0 to 2 in row 0 (right edge 3 is exclusive), so it
                // covers the full width above the departure row.
                _rootGrid.Children.Add(GetDateWarningView(), 0, 3, 0, 1);
                // Children.Add(view, left, top) places the time in column 0 and the relative time
                // in column 2, both in row 1.
                _rootGrid.Children.Add(GetTimeView(), 0, 1);
                _rootGrid.Children.Add(GetInTimeView(), 2, 1);
                var lineView = GetLineView();
                // The line view is passed to AddAddInfo and AddMCInfo before it is added to the
                // root grid, so whatever they add is already inside it when it is placed in column
                // 1.
                AddAddInfo(lineView);
                AddMCInfo(lineView);

                _rootGrid.Children.Add(lineView, 1, 1);
            }
            // IF next departure
            else if (ViewType.Equals(DepartureViewType.MORE_VIEW.ToString()))
            {
                // The horizontal stack puts the arrow image to the left of the bound more label,
                // both inside the single 40-high row.
                var stackLayout = new StackLayout { Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.FillAndExpand };
                stackLayout.SetAutomationProperties("DepartureResultPage.View.DepartureView.StackLayout.MoreView");
                var image = new Image
                {
                    HeightRequest = 20,
                    WidthRequest = 20,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = EvletroThickness.Thickness(10, 0, 10, 0),
                    IsOpaque = true
                };
                // The image source and the label text come from the bound MoreViewArrowImageSource
                // and MoreViewLabel, so the view model controls what the arrow and the text show.
                image.SetBinding(Image.SourceProperty, "MoreViewArrowImageSource");
                stackLayout.Children.Add(image);
                var label = new Label
                {
                    VerticalOptions = LayoutOptions.Start,
                    Style = Application.Current.Resources["LabelMediumStyle"] as Style,
                    Margin = EvletroThickness.Thickness(0, 4, 0, 0),
                    LineBreakMode = LineBreakMode.WordWrap
                };
                label.SetBinding(Label.TextProperty, "MoreViewLabel");
                stackLayout.Children.Add(label);

                stackLayout.SetValue(Grid.RowProperty, 0);
                stackLayout.SetValue(Grid.ColumnProperty, 0);
                stackLayout.SetValue(Grid.ColumnSpanProperty, 3);
                _rootGrid.Children.Add(stackLayout);
            }
        }

        /// <summary>
        /// Wraps a new blinking realtime view whose visibility follows IsRealtimeViewVisible, so
        /// the icon and dot show only while the bound value is true.
        /// </summary>
        private Grid GetBlinkingRealtimeView()
        {
            var view = new RalsatoBlinkingRealtimeView();
            view.SetBinding(IsVisibleProperty, new Binding("IsRealtimeViewVisible"));
            return view;
        }

        /// <summary>
        /// Gives the right-aligned relative departure time for column 2, shown only while
        /// IsRelativeDepartureTimeVisible is true.
        /// </summary>
        private View GetInTimeView()
        {
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.Fill,
                HorizontalTextAlignment = TextAlignment.End,
                HeightRequest = 20,
                Style = Application.Current.Resources["LabelMediumStyle"] as Style,
                LineBreakMode = LineBreakMode.WordWrap,
                Margin = EvletroThickness.Thickness(5, 5, 10, 0),
            };

            label.SetBinding(IsVisibleProperty, "IsRelativeDepartureTimeVisible");
            label.SetBinding(Label.TextProperty, "RelativeDepartureTime");
            return label;
        }


        /// <summary>
        /// Builds the middle column as a one-column grid: the bound LineLayout content in row 0,
        /// the direction and optional platform in row 1, and the realtime indicator with its hint
        /// in row 2.
        /// </summary>
        protected override Grid GetLineView()
        {
            var lineView = new Grid { Margin = EvletroThickness.Thickness(5, 5, 5, 5) };

            lineView.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            lineView.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            lineView.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            lineView.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            lineView.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            lineView.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            // Line image
            var contentView = new ContentView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
            };
            contentView.SetBinding(ContentView.ContentProperty, "LineLayout");
            lineView.Children.Add(contentView, 0, 0);

            // direction and  platform layout
            var directionLayout = new Grid
            {
                Margin = EvletroThickness.Thickness(0, 0, 0, 4),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
            };
            directionLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            directionLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            var directionView = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                Style = Application.Current.Resources["LabelSmallStyle"] as Style
            };
            directionView.SetAutomationProperties("DepartureResultPage.View.DepartureView.Label.Direction");
            directionView.SetBinding(Label.TextProperty, "DirectionText");
            directionLayout.Children.Add(directionView, 0, 0);
            // Reads PlatformText once while building, so BindingContext must already be a
            // DepartureViewModel here, or the cast yields null and the property access throws. The
            // platform row is added only when that text is non-empty at this moment, and a later
            // change to the text does not add or remove it.
            if (!string.IsNullOrEmpty((BindingContext as DepartureViewModel).PlatformText))
            {
                directionLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                directionLayout.Children.Add(GetPlatformView(), 0, 1);
            }

            lineView.Children.Add(directionLayout, 0, 1);


            // The blinking indicator and the hint label sit side by side, each with its own
            // visibility binding, so either can be hidden on its own.
            var canceledStackLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            var canceledView = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                Style = Application.Current.Resources["LabelSmallStyle"] as Style,
                LineBreakMode = LineBreakMode.WordWrap
            };
            canceledView.SetAutomationProperties("DepartureResultPage.View.DepartureView.Label.CanceledHint");
            canceledView.SetBinding(Label.TextProperty, "RealtimeHintText");
            canceledView.SetBinding(Label.TextColorProperty, "RealtimeHintTextColor");
            canceledView.SetBinding(IsVisibleProperty, "IsRealtimeHintLayoutVisible");
            canceledStackLayout.Children.Add(GetBlinkingRealtimeView());
            canceledStackLayout.Children.Add(canceledView);

            lineView.Children.Add(canceledStackLayout, 0, 2);

            return lineView;
        }

        /// <summary>
        /// Gives a platform label whose text and color both follow the view model; GetLineView
        /// calls it only when PlatformText is non-empty.
        /// </summary>
        protected override View GetPlatformView()
        {
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Style = Application.Current.Resources["LabelSmallStyle"] as Style,
                LineBreakMode = LineBreakMode.WordWrap
            };
            label.SetAutomationProperties("DepartureResultPage.View.DepartureView.Label.Platform");
            label.SetBinding(Label.TextProperty, "PlatformText");
            label.SetBinding(Label.TextColorProperty, "PlatformLabelTextColor");

            return label;
        }

        /// <summary>
        /// Builds the time column as a vertical stack: the departure time label, plus a delay label
        /// under it when the configuration asks for one.
        /// </summary>
        protected override View GetTimeView()
        {
            var stackLayout = new StackLayout { Margin = EvletroThickness.Thickness(10, 5, 5, 5), VerticalOptions = LayoutOptions.FillAndExpand };
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.Fill,
                HorizontalTextAlignment = TextAlignment.Start,
                HeightRequest = 20,
                LineBreakMode = LineBreakMode.NoWrap,
                Style = Application.Current.Resources["LabelMediumStyle"] as Style
            };

            label.SetAutomationProperties("DepartureResultPage.View.DepartureView.Label.DepTime");
            label.SetBinding(Label.TextColorProperty, "DepTimeTextColor");

            // The configured time display type picks which time the label binds to. A type other
            // than RealtimeTime or PlannedTime leaves the text unbound, so only the color binding
            // applies.
            if (AppConfig.Instance.Departures_RealtimeDisplayConfig.TimeDisplayType.Equals(Config.TimeDisplayType.RealtimeTime))
            {
                label.SetBinding(Label.TextProperty, "RealtimeDepartureTime");
            }
            else if (AppConfig.Instance.Departures_RealtimeDisplayConfig.TimeDisplayType.Equals(Config.TimeDisplayType.PlannedTime))
            {
                label.SetBinding(Label.TextProperty, "PlannedDepartureTime");
            }

            stackLayout.Children.Add(label);

            // Configuration fixes whether the delay label exists when the view is built; once it
            // is present, IsDelayLabelVisible still hides or shows it for each departure.
            if (AppConfig.Instance.Departures_RealtimeDisplayConfig.ShowDelayBelowTime)
            {
                var labelDelay = new Label
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    HorizontalTextAlignment = TextAlignment.Start,
                    HeightRequest = 20,
                    Style = Application.Current.Resources["LabelMediumStyle"] as Style,
                    LineBreakMode = LineBreakMode.NoWrap
                };
                labelDelay.SetAutomationProperties("DepartureResultPage.View.DepartureView.Label.Delay");
                labelDelay.SetBinding(IsVisibleProperty, "IsDelayLabelVisible");
                labelDelay.SetBinding(Label.TextProperty, "DelayLabelText");
                labelDelay.SetBinding(Label.TextColorProperty, "DelayLabelTextColor");
                stackLayout.Children.Add(labelDelay);
            }

            return stackLayout;
        }
    }
}
