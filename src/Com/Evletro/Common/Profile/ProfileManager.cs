/*
 * Holds the favourite points behind one static instance that the app sets through Init.
 * AddFavourite filters out duplicates, and subclasses persist through OnChanged.
 */
using System.Collections.Generic;
using Com.Evletro.Common.Efa.Basic;

namespace Com.Evletro.Common.Profile
{
    /// <summary>The user's profile: the favourite stops.</summary>
    public abstract class ProfileManager
    {
        public static ProfileManager Instance { get; private set; }

        public static void Init(ProfileManager profileManager)
        {
            Instance = profileManager;
        }

        public List<FavouriteOdv> Favourites { get; protected set; } = new List<FavouriteOdv>();

        /// <summary>Adds the point unless it is a favourite already.</summary>
        public void AddFavourite(FavouriteOdv odv)
        {
            // Duplicates are judged by EqualsIgnoreName (same Id, Type and PlateCode), so a
            // renamed copy is not added. OnChanged runs only when something was actually added.
            if (!Favourites.Exists(f => f.EqualsIgnoreName(odv)))
            {
                Favourites.Add(odv);
                OnChanged();
            }
        }

        protected abstract void OnChanged();
    }
}
