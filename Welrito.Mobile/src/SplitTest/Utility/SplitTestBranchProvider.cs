/*
 * Picks a branch of a split-test enum for this device and keeps it. Both entry points check that
 * the type is a non-empty enum, then GetIndex reads an index stored in local storage or draws a
 * random one and stores it. Later calls therefore return the same branch.
 */
using System;
using Welrito.Common;
using Welrito.Mobile.MobileStorage;

namespace Welrito.Mobile.SplitTest.Utility
{
    public class SplitTestBranchProvider : ISplitTestBranchProvider
    {
        private readonly IMobileStorageFactory _mobileStorageFactory;
        private readonly Random _random = new Random();
        
        public SplitTestBranchProvider(IMobileStorageFactory mobileStorageFactory)
        {
            _mobileStorageFactory = mobileStorageFactory;
        }

        public T GetSplitTestBranch<T>() where T : struct, Enum
        {
            return (T) GetSplitTestBranch(typeof(T));
        }

        public object GetSplitTestBranch(Type enumType)
        {
            NotNullUtil.CheckNonNull(enumType, nameof(enumType));

            if (!enumType.IsEnum)
            {
                throw new ArgumentException($"{enumType.Name} is not an enum");
            }

            var array = Enum.GetValues(enumType);

            // An empty enum is rejected here because Random.Next(0) returns 0 and GetValue(0) on
            // an empty array would throw.
            if (array.Length == 0)
            {
                throw new ArgumentException($"{enumType.Name} must not be an empty enum");
            }

            var index = GetIndex(enumType, array);

            return array.GetValue(index);
        }

        /// <summary>
        /// Gives, for example, Color_Red for branch Red of an enum named Color.
        /// </summary>
        public string GetBranchIdentifier<T>(T splitTestBranch) where T : struct, Enum
        {
            return typeof(T).Name + "_" + splitTestBranch.ToString();
        }

        /// <summary>
        /// The key holds the member count, so an enum with 3 values uses splittest-Name-3. Adding a
        /// fourth value switches to splittest-Name-4 and draws a new index from 0 to 3, which
        /// leaves the old choice unused. An index this method stores under a key is below that
        /// key's count.
        /// </summary>
        protected virtual int GetIndex(Type enumType, Array array)
        {
            var localStorage = _mobileStorageFactory.LocalStorage;
            string key = $"splittest-{enumType.Name}-{array.Length}";
            
            if (!localStorage.TryGetInt(key, out int index))
            {
                index = _random.Next(array.Length);
                localStorage.SetInt(key, index);
            }

            return index;
        }
    }
}
