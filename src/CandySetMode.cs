using System;

/// <summary>
/// One named spawn pattern, as kept in the stage data.
/// </summary>
[Serializable]
public class CandySetMode
{
	public string KeyName;
	public CandySetItem[] Datas;
}
