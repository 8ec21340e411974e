using System;
using System.Linq;
using System.Net.NetworkInformation;

/// <summary>
/// The local network adapter whose MAC address gives the machine code of the licence check.
/// </summary>
public class AdapterInfo
{
	public class Adapter
	{
		public string MacAddress;
		public string Name;
		public bool Physical;
	}

	/// <summary>
	/// The first adapter by name that has a hardware address, a physical one (Ethernet or wireless)
	/// before any other, so the choice is the same on every start.
	/// </summary>
	public Adapter LocalAdapter
	{
		get
		{
			NetworkInterface ni = NetworkInterface.GetAllNetworkInterfaces()
				.Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.GetPhysicalAddress().GetAddressBytes().Any(b => b != 0))
				.OrderBy(n => IsPhysical(n) ? 0 : 1).ThenBy(n => n.Name, StringComparer.Ordinal)
				.FirstOrDefault();
			if (ni == null)
				throw new InvalidOperationException("No network adapter with a hardware address was found.");
			Adapter ad = new Adapter();
			ad.MacAddress = string.Join(":", ni.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
			ad.Name = ni.Name;
			ad.Physical = IsPhysical(ni);
			return ad;
		}
	}

	private static bool IsPhysical(NetworkInterface ni)
	{
		return ni.NetworkInterfaceType == NetworkInterfaceType.Ethernet || ni.NetworkInterfaceType == NetworkInterfaceType.Wireless80211;
	}
}
