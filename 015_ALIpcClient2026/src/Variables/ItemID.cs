/*
 * Parses and formats element identifiers as text. A single item is written as "MetFileID:ID" or
 * "MetFileID:GUID", and an array joins items with single spaces. ItemIDArray owns a list of ItemID
 * and calls each item's FromStream/ToStream in turn. Both classes can also be built from ElementID
 * values, using ViewID.Value as the MetFileID.
 */
using ALIpcClient_2026.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace ALIpcClient_2026.Variables
{
    /// <summary>
    /// ID is set 2 ways. As pair (MetFileID, ID) or (MetFileID, GUID).
    /// Use only one of them not both
    /// </summary>
    [ComVisible(true)]
    public class ItemID
    {
        public int ID;
        public int MetFileID;
        public string GUID = string.Empty;

        public ItemID() { }
        public ItemID(int metFileID, int id)
        {
            this.MetFileID = metFileID;
            this.ID = id;
        }
        public ItemID(ElementID sourceArray)
        {
            this.MetFileID = sourceArray.ViewID.Value;
            this.ID = sourceArray.ID;
        }

        public bool FromStream(string from)
        {
            string[] buf = from.Split(':');
            // A token with no colon or with more than one colon returns false.
            if (buf.Length != 2) { return false; }
            // A non-numeric first part throws FormatException here; only the second part has a
            // fallback.
            MetFileID = int.Parse(buf[0]);
            try
            {
                // If the second part is not an integer it becomes the GUID and ID keeps its prior
                // value. For example, "15:abc" on a new ItemID gives MetFileID 15, ID 0, GUID
                // "abc".
                ID = int.Parse(buf[1]);
            }
            catch (System.FormatException) { GUID = buf[1]; }
            return true;
        }

        public string ToStream()
        {
            // A positive ID is written; otherwise the GUID is. For example, MetFileID 15 with ID
            // 3548 gives "15:3548".
            return MetFileID.ToString() + ":" + ((ID > 0) ? (ID).ToString() : GUID);
        }
    }

    /// <summary>
    /// An Array that contains values in the following format:
    /// [MetFileID:ID MetFileID:ID [...]]
    /// e.g: "15:3548 3:8745"
    /// </summary>
    [ComVisible(true)]
    public class ItemIDArray
    {
        public readonly List<ItemID> _list = new List<ItemID>();

        public ItemIDArray() { }
        public ItemIDArray(ElementID[] sourceArray)
        {
            if (sourceArray == null) { return; }
            foreach (ElementID item in sourceArray)
            {
                _list.Add(new ItemID(item));
            }
        }

        public bool FromStream(string from)
        {
            _list.Clear();
            // Without this check, Split would return one empty token, parsing would fail, and the
            // call would return false.
            if (from.Length == 0) { return true; }
            string[] buf = from.Split(' ');
            foreach (string item in buf)
            {
                ItemID it = new ItemID();
                if (it.FromStream(item))
                    _list.Add(it);
            }
            // Tokens that fail are dropped while the rest stay in the list. For example, "15:3548
            // bad" keeps one item but returns false.
            return _list.Count == buf.Length;
        }

        public string ToStream()
        {
            string ret = string.Empty;
            foreach (ItemID item in _list)
            {
                if (ret.Length > 0) { ret += " "; }
                ret += item.ToStream();
            }
            return ret;
        }

        public static ItemIDArray FromString(string str)
        {
            ItemIDArray ret = new ItemIDArray();
            // Any token that fails makes this throw, so no partly filled array is returned.
            if (!ret.FromStream(str))
                throw new ArgumentException("Cannot create ItemIDArray from string: '" + str + "'");
            return ret;
        }

        public static implicit operator ItemIDArray(ElementID[] sourceArray)
        {
            // A null array gives null here, whereas the constructor gives an empty list.
            if (sourceArray == null) { return null; }
            ItemIDArray ret = new ItemIDArray();
            foreach (ElementID item in sourceArray)
            {
                ret._list.Add(new ItemID(item));
            }
            return ret;
        }
    }
}
