/// <summary>
/// Two kinds of flying animation: coin and diamond.
/// </summary>
public enum FlyingAnimationType
{
	COIN,
	DIAMOND
}
