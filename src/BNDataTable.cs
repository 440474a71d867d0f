/*
 * A ScriptableObject table of records of type TRecord, looked up by a primary key field named in
 * the inspector. The key field is resolved by reflection on first lookup and cached in
 * primaryKeyInfo. GetRecord and GetRecordIndex scan the list linearly and return the first match.
 * GetRecords binary-searches and then gathers neighbouring equal keys, so it assumes the records
 * are sorted ascending by that key. Key values are compared as IComparable against the lookup
 * value, so the value must be the same type as the key field.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class BNDataTable<TRecord> : ScriptableObject
    where TRecord : class
{
    [SerializeField]
    private string primaryKeyName;

    /// <summary>
    /// Cached reflection handle for the field named by primaryKeyName; it stays null until the
    /// first search sets it.
    /// </summary>
    private FieldInfo primaryKeyInfo;

    [SerializeField]
    public List<TRecord> records = new List<TRecord>();

    /// <summary>
    /// Returns the index of a record whose key equals value, or the bitwise complement of the
    /// insertion point when there is none. Example with keys [1,3,3,7] and value 4: mid 1 (3&lt;4)
    /// gives low 2, mid 2 (3&lt;4) gives low 3, mid 3 (7&gt;4) gives high 2, and the result is ~3 =
    /// -4.
    /// </summary>
    private int BinarySearch(int index, int length, object value)
    {
        if (records == null)
        {
            throw new ArgumentNullException("array");
        }
        if (index < 0)
        {
            throw new ArgumentOutOfRangeException("index", "index is less than the lower bound of array.");
        }
        if (length < 0)
        {
            throw new ArgumentOutOfRangeException("length", "Value has to be >= 0.");
        }
        // Rejects ranges that run past the end; with 4 records, index 2 and length 3 fails because
        // 2 > 4-3.
        if (index > records.Count - length)
        {
            throw new ArgumentException("index and length do not specify a valid range in array.");
        }
        if (primaryKeyInfo == null)
        {
            primaryKeyInfo = typeof(TRecord).GetField(primaryKeyName);
        }
        int low = index;
        int high = index + length - 1;
        int comparison = 0;
        // Any exception from the cast or from CompareTo, such as comparing an int key with a long
        // value, is rethrown as InvalidOperationException.
        try
        {
            while (low <= high)
            {
                int mid = low + (high - low) / 2;
                comparison = ((IComparable)primaryKeyInfo.GetValue(records[mid])).CompareTo(value);
                if (comparison == 0)
                {
                    return mid;
                }
                if (comparison > 0)
                {
                    high = mid - 1;
                }
                else
                {
                    low = mid + 1;
                }
            }
        }
        catch (Exception ex)
        {
            throw new InvalidOperationException("Comparing threw an exception.", ex);
        }
        // On an empty range low equals index, so an empty table yields ~0 = -1.
        return ~low;
    }
    /// <summary>
    /// Linear search that returns the first index whose key equals value, or -1. The loop bound is
    /// i &lt; length, and every caller shown passes index 0 and the full count, so it scans the
    /// whole list.
    /// </summary>
    private int NormalSearch(int index, int length, object value)
    {
        if (records == null)
        {
            throw new ArgumentNullException("array");
        }
        if (index < 0)
        {
            throw new ArgumentOutOfRangeException("index", "index is less than the lower bound of array.");
        }
        if (length < 0)
        {
            throw new ArgumentOutOfRangeException("length", "Value has to be >= 0.");
        }
        if (index > records.Count - length)
        {
            throw new ArgumentException("index and length do not specify a valid range in array.");
        }
        if (primaryKeyInfo == null)
        {
            primaryKeyInfo = typeof(TRecord).GetField(primaryKeyName);
        }
        int comparison = 0;
        for (int i = index; i < length; i++)
        {
            comparison = ((IComparable)primaryKeyInfo.GetValue(records[i])).CompareTo(value);
            if (comparison == 0)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns null when no record has the key.
    /// </summary>
    public TRecord GetRecord(object value)
    {
        int found = NormalSearch(0, records.Count, value);
        if (found < 0)
        {
            return null;
        }
        return records[found];
    }
    public int GetRecordIndex(object value)
    {
        return NormalSearch(0, records.Count, value);
    }
    /// <summary>
    /// Returns every record with the given key, or null (not an empty list) when none match.
    /// BinarySearch has already resolved primaryKeyInfo before the two scans use it. Those scans
    /// walk outward from the found index while keys stay equal. With keys [1,3,3,7] and value 3,
    /// BinarySearch hits index 1, the downward scan stops at key 1, and the upward scan adds index
    /// 2.
    /// </summary>
    public List<TRecord> GetRecords(object value)
    {

        int found = BinarySearch(0, records.Count, value);
        if (found < 0)
        {
            return null;
        }
        List<TRecord> list = new List<TRecord>();
        // Records below the found index are added nearest first, so they appear in reverse table
        // order.
        for (int i = found - 1; i >= 0 && ((IComparable)primaryKeyInfo.GetValue(records[i])).CompareTo(value) == 0; i--)
        {
            list.Add(records[i]);
        }
        list.Add(records[found]);
        for (int i = found + 1; i < records.Count && ((IComparable)primaryKeyInfo.GetValue(records[i])).CompareTo(value) == 0; i++)
        {
            list.Add(records[i]);
        }
        return list;
    }
}
