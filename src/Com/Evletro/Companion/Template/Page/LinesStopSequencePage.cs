/*
 * Shows a line's stops in order. The constructor sets the title and starts Load, which requests
 * the stop sequence by the line's id and adds one row per stop. Each row view gets the line, the
 * whole stop list, its own index and the vehicles, so it can draw its place in the sequence.
 */
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Efa.Commands;
using Com.Evletro.Companion.Efa.Views.Lines;
using Com.Evletro.Companion.Util;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Template.Page
{
    /// <summary>The stops of a line in order, with the vehicles on it.</summary>
    public class LinesStopSequencePage : ContentPage
    {
        public LinesStopSequencePage(Line line)
        {
            Title = line.Number + " " + line.Direction;
            Load(line);
        }

        private async void Load(Line line)
        {
            var response = await new StopSequenceRequest(line.Id).Execute();
            var layout = new StackLayout { Spacing = 0, Padding = new Thickness(0, 10) };
            for (int i = 0; i < response.Stops.Count; i++)
            {
                var stopView = CompanionAppConfig.Create<LinesStopSequenceView>();
                stopView.Init(line, response.Stops, i, response.Vehicles);
                layout.Children.Add(stopView.GetGridView());
            }
            // The page has no content until the response has arrived.
            Content = new ScrollView { Content = layout };
        }
    }
}
