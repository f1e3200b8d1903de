/*
 * Holds a grid as a list of row lists.
 */
using System;
using System.Collections.Generic;

namespace com.nova.core.utils
{
	public class Matrix<T>
	{
		private List<List<T>> _m;
		
		public Matrix() {}
		
		public Matrix (List<List<T>> m) 
		{
			// A null grid is rejected with ArgumentException; the parameterless constructor leaves
			// the grid null.
			if (m == null) {
				throw new ArgumentException();
			}
			_m = m;
		}
		
		public List<List<object>> ReverseToMatrix(List<List<object>> reverse)
		{
			return null;
		}
		
	}
}
