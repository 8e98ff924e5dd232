/// <summary>
/// Treat kinds; the value is the N of the sprite "candyN".
/// </summary>
public enum CandyTypeTable
{
	CandyYellow,			// 黄
	CandyOrange,			// 橙
	CandyYellowMore,		// 大黄
	CandyOrangeMore = 11,	// sprites "candy11-1" to "candy11-3"
	CandyPower,				// 增益
	CandyRed,				// 红
	CandyBlue,				// 蓝
	CandyGreen,				// 绿
	CandyBad1,				// 减益
	CandyBad2,				// 减益
}
