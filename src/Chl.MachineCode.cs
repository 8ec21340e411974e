public partial class Chl
{
	/// <summary>
	/// Machine code of a MAC address: a fixed hash of its characters, so the same adapter gives the
	/// same positive number on every start and every runtime.
	/// </summary>
	private int GetHashCode(string str)
	{
		int hash = 0;
		foreach (char c in str.ToUpper())
		{
			hash = unchecked(hash * 31 + c);
		}
		return hash & 0x7fffffff;
	}
}
