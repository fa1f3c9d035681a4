using System.Collections.Generic;
using System.Linq;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Efa.Views.Geometry;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Companion.Template.Page;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Views.Lines
{
    /// <summary>One stop of a line's stop sequence, with the vehicles on the line.</summary>
    public abstract class LinesStopSequenceView : Grid
    {
        protected Odv _odv;
        protected List<Vehicle> _vehicles;
        /// <summary>The vehicle at this stop, or null.</summary>
        protected Vehicle _vehicle;
        private Line _line;
        private List<Odv> _stops;

        public void Init(Line line, List<Odv> stops, int index, List<Vehicle> vehicles)
        {
            _line = line;
            _stops = stops;
            _odv = stops[index];
            _vehicles = vehicles;
            _vehicle = vehicles.FirstOrDefault(v => v.StopId == _odv.Id);
        }

        public abstract Grid GetGridView();

        /// <summary>The line through the row and the stop's dot; the line ends at the dot on the first and last stop.</summary>
        protected View GetDrawing(Odv odv, int height)
        {
            var drawing = new EvletroGeometry { WidthRequest = 50, HeightRequest = height };
            var color = (Color)Application.Current.Resources["DrawingMOTDefaultPrimaryColor"];
            double top = odv == _stops[0] ? 8 : 0;
            double bottom = odv == _stops[_stops.Count - 1] ? 8 : height;
            drawing.AddGeometry(new EvletroLine(drawing, 25, top, 25, bottom, 4, color));
            drawing.AddGeometry(new EvletroCircle(drawing, 25, 8, 6, color));
            return drawing;
        }

        protected View GetTransitionView(List<int> mots)
        {
            var layout = new StackLayout { Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.Start };
            foreach (int mot in mots)
            {
                layout.Children.Add(new Image { Source = ImageHelper.GetImageSource("mot_" + mot, true), HeightRequest = 20, WidthRequest = 20 });
            }
            return layout;
        }

        /// <summary>The modes served at the stop other than the line's own.</summary>
        protected List<int> GetTransitionMots(Odv odv)
        {
            return odv.AvailableMotsOfAssignedStops.Where(mot => mot != _line.MotTypeOrCode).ToList();
        }

        protected bool IsFirstOrLast(Odv odv)
        {
            return odv == _stops[0] || odv == _stops[_stops.Count - 1];
        }

        /// <summary>A tap opens the stop's departures.</summary>
        protected GestureRecognizer GetDescriptionGestureRecognizer(Odv odv)
        {
            return new TapGestureRecognizer { Command = new Command(() => Navigation.PushAsync(new DeparturesPage(odv.Name))) };
        }
    }
}
