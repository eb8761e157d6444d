/*
 * A loosely typed record of named values; SetValue overwrites or adds and returns the entity for
 * chaining, and GetValue casts back, so reading a stored int as float throws InvalidCastException.
 */
using System.Collections.Generic;

public class DBClassEntity
{
    private DBManagerBase owner;
    private Dictionary<string, object> data = new Dictionary<string, object>();

    public DBClassEntity(DBManagerBase manager)
    {
        owner = manager;
    }

    public DBClassEntity GetValue<T>(string key, out T refVar, T defValue = default(T))
    {
        refVar = data.ContainsKey(key) ? (T)data[key] : defValue;
        return this;
    }

    public DBClassEntity SetValue<T>(string key, T value)
    {
        if (data.ContainsKey(key))
        {
            data[key] = value;
        }
        else
        {
            data.Add(key, value);
        }

        return this;
    }
}
