/*
 * Plain data holders: a Facebook friend's name, id, avatar URL and loaded sprite, an in-game
 * message, and a server record of a player's requests, received and sent lives and boosters,
 * episodes, and per-level score and stars.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;

#pragma warning disable 0219

public class FacebookEntity
{
	public string FirstName;
	public string LastName;
	
	public string Id;
	public string ImageUrl;
	
	public Sprite Image;
	
	public bool isLoading;

	public bool isLoadingSR;
}

public class MessageEntity
{
	public int id;
	public string sid;
	
	public int item;
	public int type;
	
	public string text;
}

public class ServerEntity
{
	public string sid;
	public Petition petition;
	public Received received;
	public Sended sended;
	public List<int> episodes = new List<int>();
	/// <summary>
	/// One entry per completed level, holding that level's score and star count.
	/// </summary>
	public List<Level> levelsHistory = new List<Level>(); 

	public struct Level
	{
		public long scores;
		public int stars;
	}

	public struct Petition
	{
		public bool life;
		public bool episode;
	}
	
	public struct Received
	{
		public bool life;
		public List<int> boosters;
	}

	public struct Sended
	{
		public bool life;
		public List<int> boosters;
	}
}
