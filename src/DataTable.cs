/*
 * Holds an ordered column list and rows built from value arrays matched to those columns by
 * position.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class DataTable
{
    public List<string> Columns { get; set; }

    public List<DataRow> Rows { get; set; }

    public DataTable()
    {
        Columns = new List<string>();
        Rows = new List<DataRow>();
    }

    /// <summary>
    /// 各行を配列で取得する
    /// </summary>
    /// <param name="row"></param>
    /// <returns></returns>
    public DataRow this[int row]
    {
        get
        {
            // An index outside Rows throws from List.
            return Rows[row];
        }
    }

    /// <summary>
    /// DataRowを追加
    /// </summary>
    /// <param name="values"></param>
    public void AddRow(object[] values)
    {
        // Values map to columns by position, so their count must equal Columns.Count.
        if (values.Length != Columns.Count)
        {
            throw new System.IndexOutOfRangeException("The number of values in the row must match the number of column");
        }

        DataRow dr = new DataRow();

        for (int i = 0; i < values.Length; i++)
        {
            // With Columns {"id","name"} and values {1,"a"}, the row holds id=1, name="a"; with
            // duplicate column names, the later value wins.
            dr[Columns[i]] = values[i];
        }

        Rows.Add(dr);
    }
}
