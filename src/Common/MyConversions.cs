/*
 * SQLite table row: one saved text with an auto-increment integer key.
 */
using SQLite;

namespace RenviTo.Common
{
    public class MyConversions
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Text { get; set; }
    }
}
