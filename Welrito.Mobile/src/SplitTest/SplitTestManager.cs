/*
 * Assigns each device a stable split test branch. The branch is the enum value at the device id
 * modulo the number of values, so repeated calls on one device return the same branch as long as
 * the stored id stays the same.
 */
using System;
using Welrito.Common;
using Welrito.Mobile.MobileStorage;

namespace Welrito.Mobile.SplitTest
{
    public class SplitTestManager : ISplitTestManager
    {
        private readonly IMobileStorageFactory _mobileStorageFactory;

        public SplitTestManager(IMobileStorageFactory mobileStorageFactory) =>
            _mobileStorageFactory = mobileStorageFactory;

        public T GetSplitTestBranch<T>() where T : struct, Enum
        {
            return (T)GetSplitTestBranch(typeof(T));
        }

        public object GetSplitTestBranch(Type enumType)
        {
            NotNullUtil.CheckNonNull(enumType, nameof(enumType));
            if (!enumType.IsEnum)
            {
                throw new ArgumentException(enumType.Name + " is not an enum");
            }

            var enumValues = Enum.GetValues(enumType);
            if (enumValues.Length == 0)
            {
                throw new ArgumentException(enumType.Name + " must not be an empty enum");
            }

            var index = GetIndex(enumValues);
            return enumValues.GetValue(index);
        }

        public string GetBranchIdentifier<T>(T splitTestBranch) where T : struct, Enum
        {
            // For example, value B of an enum named Foo gives "Foo_B".
            return typeof(T).Name + "_" + splitTestBranch;
        }

        protected virtual int GetIndex(Array array)
        {
            var deviceId = _mobileStorageFactory.DeviceId;
            // Reads the 16 bytes of the id as a signed little-endian integer. The remainder keeps
            // the sign of that integer, and Abs maps it into 0 to Length-1; a remainder of -2 with
            // 3 values gives index 2.
            var bigInteger = new System.Numerics.BigInteger(deviceId.ToByteArray());
            var modulo = bigInteger % array.Length;
            var index = Math.Abs((int)modulo);
            return index;
        }
    }
}
