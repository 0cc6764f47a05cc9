/// <summary>
/// Pairs a name string with an unsigned value, both passed to the constructor.
/// </summary>
public class TRACKINGDEF
{
	public string name;
	public uint val;

	public TRACKINGDEF(string p_name, uint p_val)
	{
		name = p_name;
		val = p_val;
	}
}
