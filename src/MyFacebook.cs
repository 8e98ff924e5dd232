/// <summary>
/// Holds a Facebook user's id and name as two plain strings.
/// </summary>
public class MyFacebook
{
	public string id;
	public string name;
}
