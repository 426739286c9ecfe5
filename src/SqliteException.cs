/*
 * An exception type that only passes a message to Exception.
 */
using System;

/// <summary>
/// DB関係で使われているExceptions
/// </summary>
public class SqliteException : Exception
{
    public SqliteException(string message) : base(message)
    {

    }
}
