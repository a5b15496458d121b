using System;

namespace SQLite4Unity3d
{
    [Flags]
    public enum CreateFlags
    {
        None = 0,
        ImplicitPK = 1, // create a primary key for field named 'Id' (or 'id' in sqlite3)
        ImplicitIndex = 1 << 1, // create an index for fields ending in 'Id' (or 'id' in sqlite3)
        AllImplicit = ImplicitPK | ImplicitIndex,
        /// <summary>
        /// AutoIncPK, value 4, is outside AllImplicit, so it must be combined explicitly.
        /// </summary>
        AutoIncPK = 1 << 2      // force PK field to be auto inc
    }
}
