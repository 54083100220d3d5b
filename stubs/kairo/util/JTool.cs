// Stand-in for the maker's framework (kairo.unity.util.JTool), written from its callers.
using System;

namespace kairo.unity.util
{
	public static class JTool
	{
		/**
		 * Java's new X[d0][d1]...: allocates one level of the jagged array type T per length given;
		 * deeper levels stay null and a length of 0 gives empty arrays.
		 */
		public static T MakeArray<T>(params int[] dims)
		{
			return (T)(object)Make(typeof(T), dims, 0);
		}

		private static Array Make(Type arrayType, int[] dims, int level)
		{
			if (!arrayType.IsArray)
			{
				throw new ArgumentException("more lengths than array levels in " + arrayType);
			}
			Type elem = arrayType.GetElementType();
			Array arr = Array.CreateInstance(elem, dims[level]);
			if (level + 1 < dims.Length)
			{
				for (int i = 0; i < arr.Length; i++)
				{
					arr.SetValue(Make(elem, dims, level + 1), i);
				}
			}
			return arr;
		}
	}
}
