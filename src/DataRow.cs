/*
 * A table row keyed by column name, whose indexer reads a missing column as null and adds it on
 * write. Indexing through a Dictionary reference uses the base indexer instead, which throws on a
 * missing key.
 */
using System.Collections.Generic;

public class DataRow : Dictionary<string, object>
{
    public object this[string column]
    {
        get
        {
            if (ContainsKey(column))
            {
                return base[column];
            }
            //もし無いカラム名を参照した場合はnullを返す
            return null;
        }
        set
        {
            if (ContainsKey(column))
            {
                base[column] = value;
            }
            else
            {
                Add(column, value);
            }
        }
    }
}
