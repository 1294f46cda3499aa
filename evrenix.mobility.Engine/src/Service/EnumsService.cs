/*
 * Connection and signal levels; each enum starts at None = 0, the default value.
 */
namespace service
{
	public enum EConnectionState
	{
		None = 0, Available, Connected
	}

	public enum ESignalStrength
	{
		None = 0,
		Poor,
		Average,
		Good,
		VeryGood,
		Excellent
	}
}
