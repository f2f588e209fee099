using System;

namespace Telerik.WebControls
{
	public class GridException : Exception
	{
		public GridException(string message)
			: base(message)
		{
		}
	}

	public class GridBindingException : GridException
	{
		public GridBindingException(string message)
			: base(message)
		{
		}
	}

	public class GridNotSupportedException : GridException
	{
		public GridNotSupportedException(string message)
			: base(message)
		{
		}
	}

	/// <summary>
	/// Thrown when the data of a table view is asked for while it has no data source.
	/// </summary>
	public class NullEnumerableException : GridException
	{
		public NullEnumerableException()
			: base("The table view has no data source.")
		{
		}
	}
}
