using System.Collections.Generic;

namespace Com.Evletro.Common.Efa.Basic
{
    /// <summary>
    /// A point of the journey planner: a stop, address or place. Type ("stop", ...) is also its
    /// icon name.
    /// </summary>
    public class Odv
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string FullName { get; set; }
        public string PlaceName { get; set; }
        public string PlateCode { get; set; }
        public string Type { get; set; } = "stop";
        public int MajorMot { get; set; } = -1;
        public int CorrespondingLineMotTypeOrCode { get; set; } = -1;
        public List<int> AvailableMotsOfAssignedStops { get; set; } = new List<int>();
        /// <summary>Distance from the user in metres, -1 when unknown.</summary>
        public int Distance { get; set; } = -1;

        public Odv Copy()
        {
            Odv copy = (Odv)MemberwiseClone();
            copy.AvailableMotsOfAssignedStops = new List<int>(AvailableMotsOfAssignedStops);
            return copy;
        }

        /// <summary>Same point, whatever name it is shown under.</summary>
        public bool EqualsIgnoreName(Odv other)
        {
            return other != null && Id == other.Id && Type == other.Type && PlateCode == other.PlateCode;
        }
    }

    public class FavouriteOdv : Odv
    {
        public string IconName { get; set; }
    }

    public class Line
    {
        public string Id { get; set; }
        public string Number { get; set; }
        public string Direction { get; set; }
        public int MotCode { get; set; } = -1;
        public int MotType { get; set; } = -1;
        /// <summary>The mode type where one is given, else the mode code.</summary>
        public int MotTypeOrCode => MotType != -1 ? MotType : MotCode;
    }

    /// <summary>A vehicle on a line and the stop it is at.</summary>
    public class Vehicle
    {
        public int Mot { get; set; }
        public string StopId { get; set; }
    }
}
