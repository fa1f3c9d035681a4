/*
 * Builds the section header cell of a departure list as a two-row grid. The top row holds the stop
 * name with its plate code on the left and the distance on the right. The bottom row holds a
 * one-unit separator line across both columns. Both labels bind to paths under Header, so the
 * cell's binding context must expose a Header object with PointNameWithPlateCode and DistanceText.
 */
using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.Views;
using Com.Evletro.Companion.Efa.Views.Departures;
using Xamarin.Forms;

namespace SyveRio.Views
{
    public class RalsatoDepartureHeaderViewCell : DepartureHeaderViewCell
    {
        protected override void InitHeaderView()
        {
            Grid content = new Grid
            {
                Margin = EvletroThickness.Thickness(0),
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            if (Device.RuntimePlatform == Device.iOS)
            {
                content.Padding = new Thickness(0, 10, 0, 0);
            }
            else
            {
                content.Padding = new Thickness(0, 8, 0, 0);
            }

            // Row 0 takes all height left after the fixed 13-unit row 1 that holds the separator.
            content.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            content.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(13, GridUnitType.Absolute) });

            // Width left after column spacing is split 4:1, e.g. 300 units give 240 to the name
            // and 60 to the distance.
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // Tail truncation keeps a long stop name on one line inside column 0 instead of
            // running into the distance column.
            Label destinationLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = EvletroThickness.Thickness(12, 0, 0, 0),
                Style = Application.Current.Resources["LabelLargeStyle"] as Style
            };
            destinationLabel.SetAutomationProperties("DepartureHeaderViewCell.Label.PointName");
            // The path reaches through Header, so a context without a Header property leaves the
            // label empty rather than failing.
            destinationLabel.SetBinding(Label.TextProperty, "Header.PointNameWithPlateCode");
            content.Children.Add(destinationLabel);

            Label distanceLabel = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Style = Application.Current.Resources["LabelMediumStyle"] as Style,
                Margin = EvletroThickness.Thickness(0, 0, 15, 0)
            };
            distanceLabel.SetAutomationProperties("DepartureHeaderViewCell.Label.DistanceText");
            // Column 1 is the narrow right column; End aligns the distance to its right edge, and
            // the margin keeps it 15 units from the cell edge.
            distanceLabel.SetValue(Grid.ColumnProperty, 1);
            distanceLabel.SetBinding(Label.TextProperty, "Header.DistanceText");
            content.Children.Add(distanceLabel);

            // A top margin of 12 plus a height of 1 fill the 13-unit row exactly, so the line
            // lands at the bottom of the cell.
            Grid separatorLineLayout = new Grid
            {
                BackgroundColor = Color.FromHex("#ffeeeeee"),
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = EvletroThickness.Thickness(0, 12, 0, 0)
            };
            // Row 1 with a span of 2 stretches the separator under both labels across the full
            // width.
            separatorLineLayout.SetValue(Grid.RowProperty, 1);
            separatorLineLayout.SetValue(Grid.ColumnSpanProperty, 2);
            content.Children.Add(separatorLineLayout);

            // Assigning View makes the grid the cell's visible content; everything built above
            // shows only after this.
            View = content;
        }
    }
}
