/*
 * Shapes of a score list: each item pairs a score with a user's id and name.
 */
using System.Collections.Generic;

public class DataFacebook
{
	public class User
	{
		public string id;
		public string name;
	}

	public class Item
	{
		public int score;
		public User user;
	}

	public List<Item> data;
}
