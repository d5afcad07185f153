/// <summary>
/// Turns a name into the enum value of that name. An unknown name throws.
/// </summary>
public static class EnumHelper
{
	public static T ParseEnum<T>(string value)
	{
		return (T)System.Enum.Parse(typeof(T), value);
	}
}
