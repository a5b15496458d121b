/*
 * SQLite connection contract: typed table queries, inserts and updates that take an object with an
 * explicit Type, table creation controlled by CreateFlags, and deletes. Table and Close are the
 * only members that do not return an int.
 */
using System;
using System.Collections.Generic;

namespace SQLite4Unity3d
{
    public interface ISQLiteConnection
    {
        TableQuery<T> Table<T>() where T : new();
        int Insert(object obj, Type objType);
        int InsertAll(System.Collections.IEnumerable objects, Type objType);
        int InsertOrReplace(object obj, Type objType);
        int DropTable<T>();
        int CreateTable(Type ty, CreateFlags createFlags = CreateFlags.None);
        void Close();
        int Update(object obj, Type objType);
        int UpdateAll(System.Collections.IEnumerable objects);
        int Delete(object objectToDelete);
        int DeleteAll<T>();
    }
}
