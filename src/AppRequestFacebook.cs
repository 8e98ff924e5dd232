/*
 * Shapes of an app request list: each item has its id, the sending app's id and the sender's id
 * and name.
 */
using System.Collections.Generic;

public class AppRequestFacebook
{
	public class App
	{
		public string id;
	}

	public class User
	{
		public string id;
		public string name;
	}

	public class Item
	{
		public string id;
		public App application;
		public User from;
	}

	public List<Item> data;
}
