/*
 * Plain data holder for one Facebook friend: id, display name, score, avatar URL and an optional
 * avatar texture. Both filled constructors share ConstructBaseInfos, and the parameterless one
 * leaves every property at its default.
 */
using System;
using UnityEngine;

public class FBUserInfo
{
	public FBUserInfo()
	{

	}
	public FBUserInfo(string fbId, string userName, double score, string urlAvatar)
	{
		ConstructBaseInfos(fbId, userName, score, urlAvatar);
	}

	public FBUserInfo(string fbId, string userName, double score, string urlAvatar, Texture2D avatar)
	{
		ConstructBaseInfos(fbId, userName, score, urlAvatar);
		this.Avatar = avatar;
	}

	public String Id { get; set;}

	public string UserName { get; set;}

	public double Score { get; set;}

	public string UrlAvatar { get; set;}

	public Texture2D Avatar { get; set;}

	private void ConstructBaseInfos(string fbId, string userName, double score, string urlAvatar)
	{
		this.Id = fbId;
		this.UserName = userName;
		this.Score = score;
		this.UrlAvatar = urlAvatar;
	}
}
