/*
 * Builds the grid row for one stop in a line's stop sequence. The row has a drawing column, a
 * stretching label column and an auto-sized transitions column, with an optional narrow vehicle
 * column in front. GetGridView creates the columns and moves every index right when that vehicle
 * column is inserted. It adds the drawing only once the row has a measured height, then adds the
 * label and any transitions. The label shows the stop name, the plate code if there is one, the
 * place, and icons for the modes of assigned stops.
 */
using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.Util;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Common.Views;
using Com.Evletro.Companion.Efa.Views.Lines;
using Com.Evletro.Companion.Efa.Views.Point;
using System.Collections.Generic;
using Xamarin.Forms;

namespace SyveRio.Views
{
    public class RalsatoLinesStopSequenceView : LinesStopSequenceView
    {
        /// <summary>
        /// Replaced on every GetLocationName call, so it holds only the most recently built name
        /// label.
        /// </summary>
        private Label _locationName;

        public override Grid GetGridView()
        {
            // Column indices for the drawing and the label/transitions. They start at 0, 1 and 2
            // and all move up by one when the vehicle column is inserted.
            int gridColumn = 0;
            int odvIndex = 0;

            int labelIndex = gridColumn + 1;
            int transitionIndex = labelIndex + 1;

            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Default layout: a fixed 50-wide drawing column, a star label column that takes the
            // remaining width, and an auto transitions column.
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            if(AppConfig.Instance.LinesStopSequencePage_VelocSupport && _vehicles != null && _vehicles.Count > 0)
            {
                // Inserting at index 0 pushes the three existing columns right, so each index is
                // increased below to match. For example, the label moves from column 1 to 2.
                ColumnDefinitions.Insert(0, new ColumnDefinition{ Width = new GridLength(30) });

                gridColumn++;
                odvIndex++;

                labelIndex++;
                transitionIndex++;

                if (_vehicle != null)
                {
                    // Added without a position, so the view falls into the grid's default cell
                    // (row 0, column 0), which is the inserted 30-wide column.
                    Children.Add(GetTransitionView(new List<int> { _vehicle.Mot }));
                }
            }

            // The drawing needs the measured row height, so it is added after layout. Each further
            // size change replaces the earlier drawing in the cell.
            View drawing = null;
            SizeChanged += (o, e) =>
            {
                // Truncates the fractional height, so a height of 63.7 becomes 63.
                int height = (int)Height;
                if (drawing != null)
                {
                    Children.Remove(drawing);
                }
                drawing = GetDrawing(_odv, height);
                Children.Add(drawing, odvIndex, 0);
            };

            Children.Add(GetLabelView(), labelIndex, 0);

            // The transitions cell is filled only when at least one mode is returned.
            List<int> motsMatchingTransitions = GetTransitionMots(_odv);
            if(motsMatchingTransitions.Count > 0)
            {
                View transitionsView = GetTransitionView(motsMatchingTransitions);
                if(!IsFirstOrLast(_odv))
				{
                    // Middle stops get an extra top and left offset of 4. First and last stops
                    // keep no margin.
                    transitionsView.Margin = EvletroThickness.Thickness(4, 4, 0, 0);
                }
                Children.Add(transitionsView, transitionIndex, 0);
            }

            return this;
        }

        private View GetLabelView()
        {
            var layout = new StackLayout { Orientation = StackOrientation.Horizontal };
            layout.GestureRecognizers.Add(GetDescriptionGestureRecognizer(_odv));
            if (IsFirstOrLast(_odv))
            {
                // First and last stops get no top offset. Middle stops use -6 to pull the label
                // upward. Both use a bottom padding of 16.
                layout.Padding = new Thickness(0, 0, 0, 16);
            }
            else
            {
                layout.Padding = new Thickness(0, -6, 0, 16);
            }

            layout.Children.Add(GetLocationName());

			// Icons are built only when the list is non-null and non-empty.
			if(_odv.AvailableMotsOfAssignedStops != null && _odv.AvailableMotsOfAssignedStops.Count > 0)
            {
                StackLayout assignedStops = new StackLayout { Orientation = StackOrientation.Horizontal };
                assignedStops.HorizontalOptions = LayoutOptions.End;
                assignedStops.VerticalOptions = LayoutOptions.Start;

                foreach (var mot in _odv.AvailableMotsOfAssignedStops)
                {
                    // The resource name is "mot_" followed by the value. For example, 4 gives
                    // "mot_4".
                    Image image = new Image { Source = ImageHelper.GetImageSource("mot_" + mot, true) };
                    image.HeightRequest = 20;
                    image.WidthRequest = 20;
                    image.VerticalOptions = LayoutOptions.Center;
                    
                    assignedStops.Children.Add(image);
                }
                if (!IsFirstOrLast(_odv))
                {
                    assignedStops.Margin = EvletroThickness.Thickness(4, 4, 0, 0);
                }
                layout.Children.Add(assignedStops);
            }

            return layout;
        }

        private View GetLocationName()
        {
            // The as cast leaves Style null if the resource is not a Style.
            _locationName = new Label { Style = Application.Current.Resources["LabelSmallStyle"] as Style };
            _locationName.VerticalOptions = LayoutOptions.Start;
            _locationName.SetAutomationProperties("LinesStopSequencePage.PassedStops.Label.PointName");

            _locationName.FormattedText = GetLocationFullName();

            return _locationName;
        }

        private FormattedString GetLocationFullName()
        {
            FormattedString text = new FormattedString();
            text.Spans.Add(new Span { Text = _odv.Name, ForegroundColor = Color.Black, FontAttributes = FontAttributes.Bold, FontSize = (double)Application.Current.Resources["FontSizeSmall"] });
            // With a plate code the text reads "Name, Code, Place". Without one it reads "Name,
            // Place".
            if (_odv.PlateCode != null)
            {
                text.Spans.Add(new Span { Text = ", " + _odv.PlateCode + ", ", ForegroundColor = Color.Black, FontSize = (double)Application.Current.Resources["FontSizeSmall"] });
            }
            else
            {
                text.Spans.Add(new Span { Text = ", ", ForegroundColor = Color.Black, FontSize = (double)Application.Current.Resources["FontSizeSmall"] });
            }
            // The place name is grey, which sets it apart from the bold black stop name.
            text.Spans.Add(new Span { Text = _odv.PlaceName, ForegroundColor = Color.Gray, FontSize = (double)Application.Current.Resources["FontSizeSmall"] });

            return text;
        }
    }
}
