/*
 * Declares the source of a SQLite.Net connection; implementers decide how it is opened.
 */
using SQLite.Net;
using SQLiteNetExtensions.Extensions;

namespace Welrito.Mobile
{
    public interface ISQLite
    {
        SQLiteConnection GetConnection();
    }
}
