using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The entries this machine keeps as favorites of the open data source.
    /// </summary>
    public static class FavoriteManager
    {
        /// <summary>
        /// The list of favorites is the list being shown.
        /// </summary>
        public static bool IsCurrent { get; set; }

        /// <summary>
        /// Favorites are kept for an open data source.
        /// </summary>
        public static bool AllowLocalFavorites
        {
            get { return ConnectionManager.IsReadyOrOffline; }
        }

        public static bool IsLocalFavorite(Connection connection)
        {
            return connection != null && OptionManager.Options.LocalFavorites.Contains(connection.ID);
        }
    }
}
