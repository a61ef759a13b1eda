/*
 * String value with an alias and an arbitrary sort object, comparable to other ISortValue
 * instances.
 */
using System;

namespace FileOrganiser.Data
{
    public interface ISortValue : IComparable<ISortValue>
    {
        string Value { get; set; }
        string Alias { get; set; }
        object Sort { get; set; }
    }
}
