using System;
using System.Configuration;
using System.Data.Common;
using System.Web;

namespace Jade.Data
{
    /// <summary>
    /// Keeps one database session, an open ADO.NET connection, for the current HTTP request.
    /// </summary>
    public static class SessionManager
    {
        private const string ConnectionName = "Jade";

        private static readonly object ItemKey = new object();

        /// <summary>
        /// Opens a connection from the "Jade" connection string, with the provider its
        /// providerName names, and keeps it in the request's items.
        /// </summary>
        public static void BindSession()
        {
            var settings = ConfigurationManager.ConnectionStrings[ConnectionName];
            var connection = DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection();

            connection.ConnectionString = settings.ConnectionString;
            connection.Open();
            HttpContext.Current.Items[ItemKey] = connection;
        }

        /// <summary>
        /// Closes and drops the request's connection; does nothing where none was bound.
        /// </summary>
        public static void UnbindSession()
        {
            var connection = HttpContext.Current.Items[ItemKey] as DbConnection;

            if (connection == null)
            { return; }

            HttpContext.Current.Items.Remove(ItemKey);
            connection.Dispose();
        }
    }
}
