/// <summary>
/// Treat kinds; the value is the N of the sprite "candyN". The scoring treats are numbered by their
/// points (point1, point2, point5).
/// </summary>
public enum CandyTypeTable
{
	CandyYellow = 1,		// 黄
	CandyOrange = 2,		// 橙
	CandyYellowMore = 5,	// 大黄
	CandyOrangeMore = 11,	// sprites "candy11-1" to "candy11-3"
	CandyPower,				// 增益
	CandyRed,				// 红
	CandyBlue,				// 蓝
	CandyGreen,				// 绿
	CandyBad1,				// 减益
	CandyBad2,				// 减益
}
