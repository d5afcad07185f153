/// <summary>
/// One entry of the credits list: a person and what they did.
/// </summary>
public class Credits
{
	public string fullName;
	public string involvement;
}
