// Stands in for the shared "Optional" helpers that AutoRest compiles into generated clients
// (Azure.Core keeps its own copy internal). Written from the calls the 013 models make.

#nullable disable

using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace Azure.Core
{
    /// <summary> Tells a value that was set, even to null, from one that was never set. </summary>
    internal static class Optional
    {
        public static bool IsCollectionDefined<T>(IEnumerable<T> collection)
        {
            return !(collection is ChangeTrackingList<T> changeTrackingList && changeTrackingList.IsUndefined);
        }

        public static bool IsDefined<T>(T? value) where T : struct
        {
            return value.HasValue;
        }

        public static bool IsDefined(object value)
        {
            return value != null;
        }

        public static bool IsDefined(string value)
        {
            return value != null;
        }

        public static bool IsDefined(JsonElement value)
        {
            return value.ValueKind != JsonValueKind.Undefined;
        }

        public static IList<T> ToList<T>(Optional<IList<T>> optional)
        {
            return optional.HasValue ? optional.Value : new ChangeTrackingList<T>();
        }

        public static T? ToNullable<T>(Optional<T> optional) where T : struct
        {
            return optional.HasValue ? optional.Value : default(T?);
        }

        public static T? ToNullable<T>(Optional<T?> optional) where T : struct
        {
            return optional.Value;
        }
    }

    /// <summary> A value read from JSON, with whether it was present at all. </summary>
    internal readonly struct Optional<T>
    {
        public Optional(T value) : this()
        {
            Value = value;
            HasValue = true;
        }

        public T Value { get; }
        public bool HasValue { get; }

        public static implicit operator Optional<T>(T value) => new Optional<T>(value);
        public static implicit operator T(Optional<T> optional) => optional.Value;
    }

    /// <summary>
    /// A list that stays "undefined" (so writers leave it out) until it is first changed.
    /// </summary>
    internal class ChangeTrackingList<T> : IList<T>, IReadOnlyList<T>
    {
        private IList<T> _innerList;

        public ChangeTrackingList()
        {
        }

        public bool IsUndefined => _innerList == null;

        public int Count => IsUndefined ? 0 : _innerList.Count;

        public bool IsReadOnly => false;

        public T this[int index]
        {
            get => IsUndefined ? throw new System.ArgumentOutOfRangeException(nameof(index)) : _innerList[index];
            set => EnsureList()[index] = value;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return IsUndefined ? ((IEnumerable<T>)System.Array.Empty<T>()).GetEnumerator() : _innerList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Add(T item) => EnsureList().Add(item);

        public void Clear() => EnsureList().Clear();

        public bool Contains(T item) => !IsUndefined && _innerList.Contains(item);

        public void CopyTo(T[] array, int arrayIndex)
        {
            if (!IsUndefined)
            {
                _innerList.CopyTo(array, arrayIndex);
            }
        }

        public bool Remove(T item) => !IsUndefined && EnsureList().Remove(item);

        public int IndexOf(T item) => IsUndefined ? -1 : _innerList.IndexOf(item);

        public void Insert(int index, T item) => EnsureList().Insert(index, item);

        public void RemoveAt(int index)
        {
            if (IsUndefined)
            {
                throw new System.ArgumentOutOfRangeException(nameof(index));
            }
            EnsureList().RemoveAt(index);
        }

        private IList<T> EnsureList()
        {
            return _innerList ??= new List<T>();
        }
    }
}
