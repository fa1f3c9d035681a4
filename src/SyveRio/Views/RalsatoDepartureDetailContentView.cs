/*
 * Overrides the stop label of a departure detail view so that a comma-separated stop name can be
 * shown with mixed styling. GetStopLabel takes the base label and splits the current full name on
 * commas. For two or three parts, GetLocationFullName builds spans into the shared
 * _formattedString field, which is then assigned as the label's formatted text.
 */
namespace SyveRio.Views
{
    using System;
    using Com.Evletro.Common.Efa.Basic;
    using Com.Evletro.Common.Extensions;
    using Com.Evletro.Common.Util;
    using Com.Evletro.Common.Views;
    using Com.Evletro.Companion.Efa.Views.Departures;
    using Com.Evletro.Companion.ViewModels.Departures;
    using Xamarin.Forms;

    public class RalsatoDepartureDetailContentView : DepartureDetailContentView
    {
        /// <summary>
        /// Rebuilt on each call to GetLocationFullName; GetStopLabel must call that method before
        /// reading this field.
        /// </summary>
        private FormattedString _formattedString = new FormattedString();
        public RalsatoDepartureDetailContentView(Departure departure) : base(departure)
        {
        }

        protected override View GetStopLabel()
        {
            Label stopLabel = (Label)base.GetStopLabel();
            // Names of two or three comma parts get formatted spans; any other name is shown as
            // plain text.
            if (_currentOdv.FullName.Split(',').Length >=2 && _currentOdv.FullName.Split(',').Length <= 3)
            {
                var locationFullName = _currentOdv.FullName.Split(',');
                // This call must come before the assignment below, because the method replaces
                // _formattedString with a new object and the label must get the freshly built
                // spans.
                GetLocationFullName(locationFullName);
                stopLabel.FormattedText = _formattedString;
            }
            else
            {
                stopLabel.Text = _currentOdv.FullName;
            }


            return stopLabel;
        }

        private void GetLocationFullName(string[] locationFullName)
        {
            _formattedString = new FormattedString();
            // Only two or three parts are styled; GetStopLabel passes no other name here.
            if (locationFullName.Length == 2)
            {
                // Example: "Central, Town" splits into "Central" and " Town", giving bold black
                // "Central, " and then gray " Town"; Split leaves the space after each comma in
                // place.
                for(int i =0;i <= locationFullName.Length -1; i++)
                {
                    if (i == 0)
                    {
                        _formattedString.Spans.Add(new Span { Text = locationFullName[i]+", ", ForegroundColor = Color.Black, FontAttributes = FontAttributes.Bold });
                    }
                    else if (i == 1)
                    {
                        _formattedString.Spans.Add(new Span { Text = locationFullName[i], ForegroundColor = Color.Gray });
                    }
                   
                }
            }
            else if (locationFullName.Length == 3)
            {
                // With three parts the first is bold black, the middle is plain black and only the
                // last is gray; a comma and a space are re-added after each of the first two
                // parts.
                for (int i = 0; i <= locationFullName.Length - 1; i++)
                {
                    if (i == 0)
                    {
                        _formattedString.Spans.Add(new Span { Text = locationFullName[i]+", ", ForegroundColor = Color.Black,FontAttributes = FontAttributes.Bold });
                    }
                    else if(i ==1)
                    {
                        _formattedString.Spans.Add(new Span { Text = locationFullName[i] + ", ", ForegroundColor = Color.Black });
                    }else if (i == 2)
                    {
                        _formattedString.Spans.Add(new Span { Text = locationFullName[i], ForegroundColor = Color.Gray });
                    }
                }
            }

        }
    }
}
