/*
 * Stores room locations in the RoomLocations table and hands out room refs made of RoREF and a
 * five-digit number. NewRoomRef uses the number after the highest ref in the cache. When the cache
 * gives no usable number, it falls back to the table's highest ID plus one.
 */
using System;
using System.ComponentModel;
using System.Linq;
using DatabaseInterface;

namespace SelnoNor.Rooms
{
    public class RoomLocations : DatabaseModel<RoomLocation>
    {
        public RoomLocations(IDatabaseContext db) : base("RoomLocations", db) { }

        public string NewRoomRef()
        {
            int index = MaxRoomRefID();
            if (index < 1)
                using (var entries = DB.ExecuteSQL($"SELECT MAX(ID) as ID FROM {TableName}"))
                {
                    // MAX(ID) on an empty table reads as a value that does not parse, giving 1;
                    // otherwise the highest ID plus one is used.
                    if (!int.TryParse(entries.Rows[0]["ID"].ToString(), out index))
                        index = 1;
                    else index++;
                }

            return RoomRef(index);
        }

        /// <summary>
        /// Refs sort as text, which matches numeric order only while every ref keeps five digits.
        /// Example: a last ref of RoREF00041 gives 42, and an empty cache uses RoREF00000 and gives
        /// 1. TryParse overwrites the -1 start and sets 0 on failure.
        /// </summary>
        public int MaxRoomRefID()
        {
            var val = _data.OrderBy(x => x.RoomRef).LastOrDefault();
            int index = -1;
            if (int.TryParse((val?.RoomRef ?? "RoREF00000").Replace("RoREF", ""), out index))
                index++;

            return index;
        }

        public static string RoomRef(int id) => $"RoREF{id:00000}";

        /// <summary>
        /// Queries the table, not the cache. With no match it returns a new RoomLocation whose ID
        /// of -1 would make SetItem insert it.
        /// </summary>
        public RoomLocation GetItem(string roomRef) => DB.ExecuteSQL<RoomLocation>($"SELECT * FROM {TableName} WHERE RoomRef = \'{roomRef?.Replace("'", "''")}\'").FirstOrDefault() ?? new RoomLocation();

        public override int SetItem(RoomLocation value) => base.SetItem(value);

        protected override bool CreateTable() => base.CreateTable();
    }

    /// <summary>
    /// ID defaults to -1 so SetItem inserts a new room, and the Description attribute makes ID the
    /// table key.
    /// </summary>
    public class RoomLocation : IDataRow
    {
        public override string ToString() => RoomName;

        /// <summary> Primary key </summary>
        [Description("PRIMARY KEY")]
        [DisplayName("ID")]
        public int ID { get; set; } = -1;

        [DisplayName("Room Ref")]
        public string RoomRef { get; set; } = string.Empty;

        [DisplayName("Room Name")]
        public string RoomName { get; set; } = string.Empty;

        [DisplayName("Building")]
        public string Building { get; set; } = string.Empty;
        
        [DisplayName("Location")]
        public string Location { get; set; } = string.Empty;
    }
}
