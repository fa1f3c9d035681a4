/*
 * Builds a small row that pairs a fixed 40 by 40 notification image with a 10 by 10 blue dot whose
 * opacity flips on and off in a repeating animation. The constructor lays out a one-row grid of
 * two auto-sized columns and then fills it, with the image in column 0 and the dot in column 1.
 * The dot comes from a public static factory, so other views can get the same blinking dot without
 * this grid.
 */
namespace SyveRio.Views
{
    using Com.Evletro.Common.Efa.Views.Geometry;
    using Com.Evletro.Common.Util.Helpers;
    using Com.Evletro.Common.Views;
    using Xamarin.Forms;

    public class RalsatoBlinkingRealtimeView : Grid
    {
        public RalsatoBlinkingRealtimeView()
        {
            InitContent();
        }

        protected void InitContent()
        {
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            SetupRealtimeView();
        }

        private void SetupRealtimeView()
        {
            var realtimeImage = new Image
            {
                HeightRequest = 40,
                WidthRequest = 40,
                VerticalOptions = LayoutOptions.Center,
                Source = ImageHelper.GetImageSource("realtime_notify", false)
            };

            realtimeImage.SetValue(ColumnProperty, 0);
            realtimeImage.SetValue(RowProperty, 0);
            Children.Add(realtimeImage);

            var blinkingRealtimeDot = GetBlinkingRealtimeDot();
            blinkingRealtimeDot.SetValue(ColumnProperty, 1);
            blinkingRealtimeDot.SetValue(RowProperty, 0);
            Children.Add(blinkingRealtimeDot);
        }

        public static View GetBlinkingRealtimeDot()
        {
            var blinkingRealtimeDot = new EvletroGeometry
            {
                WidthRequest = 10,
                HeightRequest = 10,
                VerticalOptions = LayoutOptions.Center,
            };

            //Circle shape
            blinkingRealtimeDot.AddGeometry(
                new EvletroCircle(blinkingRealtimeDot, 5, 5, 5, Color.Blue));

            //Animation
            bool animate = true;
            // The callback runs on every 16 ms frame, but the captured animate flag lets only the
            // first frame of each 400 ms cycle flip the opacity. The repeat callback re-arms the
            // flag and returns true, so the cycle never ends. Opacity starts at 1, so the dot is
            // hidden for the first 400 ms, shown for the next 400 ms, and so on.
            blinkingRealtimeDot.Animate("blink", //animation name
                new Animation(    //animation to create
                val => { if (animate) {
                        blinkingRealtimeDot.Opacity = (blinkingRealtimeDot.Opacity == 1) ? 0 : 1;
                        animate = false;
                    }
                
                }, 0, 1), //value 0-->1
                16,//rate-> 16 ms between frame updates (60fps)
                400,//length-> 400 ms per cycle
                null, //no easing
                null, //no finished callback
                () => {
                    animate = true; return true; //repeat condition
                });

            return blinkingRealtimeDot;
        }
    }
}
